using System.Text.Json.Serialization;

namespace Telteno.Capital.Models
{
    /// <summary>
    /// The change to a disbursement.
    /// </summary>
    public class DisbursementInfoUpdate
    {
        [JsonPropertyName("amount")]
        public Amount? Amount { get; set; }
    }
}
