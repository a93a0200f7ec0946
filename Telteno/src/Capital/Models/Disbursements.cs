using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Telteno.Capital.Models
{
    /// <summary>
    /// The disbursements of a grant.
    /// </summary>
    public class Disbursements
    {
        [JsonPropertyName("disbursements")]
        public List<Disbursement>? DisbursementList { get; set; }
    }
}
