using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Telteno.Transfers.Models
{
    /// <summary>
    /// A list of transfers.
    /// </summary>
    public class TransferList
    {
        [JsonPropertyName("data")]
        public List<Transfer>? Data { get; set; }
    }
}
