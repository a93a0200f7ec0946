using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Telteno.Management.Models
{
    /// <summary>
    /// The terminal products a merchant can order.
    /// </summary>
    public class TerminalProducts
    {
        [JsonPropertyName("data")]
        public List<TerminalProduct>? Data { get; set; }
    }
}
