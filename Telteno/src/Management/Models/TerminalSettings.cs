using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.Management.Models
{
    /// <summary>
    /// The settings of terminals; the rest of its JSON is kept whole.
    /// </summary>
    public class TerminalSettings
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
