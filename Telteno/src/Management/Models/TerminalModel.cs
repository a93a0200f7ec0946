using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.Management.Models
{
    /// <summary>
    /// A terminal model; the rest of its JSON is kept whole.
    /// </summary>
    public class TerminalModel
    {
        [JsonPropertyName("id")]
        public string? Id { get; set; }

        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
