using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.LegalEntityManagement.Models
{
    /// <summary>
    /// A transfer instrument of a legal entity; the rest of its JSON is kept whole.
    /// </summary>
    public class TransferInstrument
    {
        [JsonPropertyName("id")]
        public string? Id { get; set; }

        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
