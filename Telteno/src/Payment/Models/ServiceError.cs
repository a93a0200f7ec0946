/*
 * Holds an error body of the Payment API as it maps to JSON. Status is the one numeric member and
 * is a nullable int, so a body without "status" reads as null instead of zero.
 */
using System.Text.Json.Serialization;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// An error body of the Payment API.
    /// </summary>
    public class ServiceError
    {
        [JsonPropertyName("status")]
        public int? Status { get; set; }

        [JsonPropertyName("errorCode")]
        public string? ErrorCode { get; set; }

        [JsonPropertyName("message")]
        public string? Message { get; set; }

        [JsonPropertyName("errorType")]
        public string? ErrorType { get; set; }

        [JsonPropertyName("pspReference")]
        public string? PspReference { get; set; }
    }
}
