using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.Checkout.Models
{
    /// <summary>
    /// How the shopper is authenticated; its JSON is kept whole, so reading and writing it again loses nothing.
    /// </summary>
    public class AuthenticationData
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
