using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.BalancePlatform.Models
{
    /// <summary>
    /// The authorised card users of a sweep; the rest of its JSON is kept whole.
    /// </summary>
    public class AuthorisedCardUsers
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
