using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.Management.Models
{
    /// <summary>
    /// A terminal logo; the rest of its JSON is kept whole.
    /// </summary>
    public class Logo
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
