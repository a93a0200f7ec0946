using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.BalancePlatform.Models
{
    /// <summary>
    /// The card of a payment instrument; its JSON is kept whole, so reading and writing it again loses nothing.
    /// </summary>
    public class CardInfo
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
