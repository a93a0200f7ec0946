using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// How chargebacks are booked on the platform; its JSON is kept whole, so reading and writing it again loses nothing.
    /// </summary>
    public class PlatformChargebackLogic
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
