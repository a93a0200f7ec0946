using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.LegalEntityManagement.Models
{
    /// <summary>
    /// A document of a legal entity; the rest of its JSON is kept whole.
    /// </summary>
    public class Document
    {
        [JsonPropertyName("id")]
        public string? Id { get; set; }

        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
