/*
 * Holds the outcome of an authorisation as it maps to JSON. Every member is a nullable string
 * bound to a fixed camelCase key, so a key missing from the body leaves its property null rather
 * than empty.
 */
using System.Text.Json.Serialization;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// The outcome of an authorisation.
    /// </summary>
    public class PaymentResult
    {
        [JsonPropertyName("pspReference")]
        public string? PspReference { get; set; }

        [JsonPropertyName("resultCode")]
        public string? ResultCode { get; set; }

        [JsonPropertyName("refusalReason")]
        public string? RefusalReason { get; set; }

        [JsonPropertyName("authCode")]
        public string? AuthCode { get; set; }

        [JsonPropertyName("md")]
        public string? Md { get; set; }
    }
}
