/*
 * Holds a card's number, expiry month and year, CVC and holder name as nullable strings, each
 * mapped to a camel-case JSON field by its attribute; no value is checked here.
 */
using System.Text.Json.Serialization;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// The card details of a payment.
    /// </summary>
    public class Card
    {
        [JsonPropertyName("number")]
        public string? Number { get; set; }

        [JsonPropertyName("expiryMonth")]
        public string? ExpiryMonth { get; set; }

        [JsonPropertyName("expiryYear")]
        public string? ExpiryYear { get; set; }

        [JsonPropertyName("cvc")]
        public string? Cvc { get; set; }

        [JsonPropertyName("holderName")]
        public string? HolderName { get; set; }
    }
}
