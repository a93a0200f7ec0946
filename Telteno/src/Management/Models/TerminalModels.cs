using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Telteno.Management.Models
{
    /// <summary>
    /// The terminal models a merchant can order.
    /// </summary>
    public class TerminalModels
    {
        [JsonPropertyName("data")]
        public List<TerminalModel>? Data { get; set; }
    }
}
