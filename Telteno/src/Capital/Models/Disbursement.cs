/*
 * Holds one payout read from JSON by System.Text.Json; each property takes its named field and
 * stays null when that field is missing.
 */
using System.Text.Json.Serialization;

namespace Telteno.Capital.Models
{
    /// <summary>
    /// A payout of a grant.
    /// </summary>
    public class Disbursement
    {
        [JsonPropertyName("id")]
        public string? Id { get; set; }

        [JsonPropertyName("grantId")]
        public string? GrantId { get; set; }

        [JsonPropertyName("amount")]
        public Amount? Amount { get; set; }

        [JsonPropertyName("status")]
        public string? Status { get; set; }
    }
}
