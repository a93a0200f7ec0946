using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.Transfers.Models
{
    /// <summary>
    /// Lodging data of a purchase; its JSON is kept whole, so reading and writing it again loses nothing.
    /// </summary>
    public class Lodging
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
