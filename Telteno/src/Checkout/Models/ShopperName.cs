using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.Checkout.Models
{
    /// <summary>
    /// The shopper's name; its JSON is kept whole, so reading and writing it again loses nothing.
    /// </summary>
    public class ShopperName
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
