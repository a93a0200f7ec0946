/*
 * Bundles a payment's amount, card, merchant account and reference as nullable auto-properties
 * serialised under camel-case names; nothing here requires any of them to be set.
 */
using System.Text.Json.Serialization;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// A card payment to authorise.
    /// </summary>
    public class PaymentRequest
    {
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
