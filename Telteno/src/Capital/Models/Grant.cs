/*
 * Holds one grant read from JSON by System.Text.Json; each property takes its named field and
 * stays null when that field is absent.
 */
using System.Text.Json.Serialization;

namespace Telteno.Capital.Models
{
    /// <summary>
    /// A grant taken from an offer.
    /// </summary>
    public class Grant
    {
        [JsonPropertyName("id")]
        public string? Id { get; set; }

        [JsonPropertyName("grantAccountId")]
        public string? GrantAccountId { get; set; }

        [JsonPropertyName("grantOfferId")]
        public string? GrantOfferId { get; set; }

        /// <summary>
        /// Filled as a whole nested object; a missing counterparty field leaves it null.
        /// </summary>
        [JsonPropertyName("counterparty")]
        public Counterparty? Counterparty { get; set; }

        [JsonPropertyName("amount")]
        public Amount? Amount { get; set; }

        [JsonPropertyName("status")]
        public string? Status { get; set; }
    }
}
