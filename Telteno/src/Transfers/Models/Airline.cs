using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.Transfers.Models
{
    /// <summary>
    /// Airline data of a purchase; its JSON is kept whole, so reading and writing it again loses nothing.
    /// </summary>
    public class Airline
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
