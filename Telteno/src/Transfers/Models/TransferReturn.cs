using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.Transfers.Models
{
    /// <summary>
    /// The return of a transfer; the rest of its JSON is kept whole.
    /// </summary>
    public class TransferReturn
    {
        [JsonPropertyName("id")]
        public string? Id { get; set; }

        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
