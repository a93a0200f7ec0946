using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.BalancePlatform.Models
{
    /// <summary>
    /// The bank account of a payment instrument; its JSON is kept whole, so reading and writing it again loses nothing.
    /// </summary>
    public class BankAccountModel
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
