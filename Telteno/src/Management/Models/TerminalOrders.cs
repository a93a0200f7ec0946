using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Telteno.Management.Models
{
    /// <summary>
    /// The terminal orders of a merchant.
    /// </summary>
    public class TerminalOrders
    {
        [JsonPropertyName("data")]
        public List<TerminalOrder>? Data { get; set; }
    }
}
