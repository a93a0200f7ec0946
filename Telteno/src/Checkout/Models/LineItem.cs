using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.Checkout.Models
{
    /// <summary>
    /// An item of the order; its JSON is kept whole, so reading and writing it again loses nothing.
    /// </summary>
    public class LineItem
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
