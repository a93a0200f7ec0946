using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Telteno.Transfers.Models
{
    /// <summary>
    /// The ids of the transfers to approve or cancel.
    /// </summary>
    public class TransferIds
    {
        [JsonPropertyName("transferIds")]
        public List<string>? Ids { get; set; }
    }
}
