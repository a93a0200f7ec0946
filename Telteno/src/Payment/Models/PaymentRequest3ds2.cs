/*
 * Carries a card payment for 3-D Secure 2 as JSON, each property bound by its JsonPropertyName to
 * a request body field.
 */
using System.Text.Json.Serialization;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// A card payment to authorise with 3-D Secure 2.
    /// </summary>
    public class PaymentRequest3ds2
    {
        /// <summary>
        /// Value counts minor units of Currency.
        /// </summary>
        [JsonPropertyName("amount")]
        public Amount? Amount { get; set; }

        [JsonPropertyName("card")]
        public Card? Card { get; set; }

        [JsonPropertyName("merchantAccount")]
        public string? MerchantAccount { get; set; }

        [JsonPropertyName("reference")]
        public string? Reference { get; set; }
    }
}
