using System.Text.Json.Serialization;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// The 3-D Secure authentication result of a payment.
    /// </summary>
    public class AuthenticationResultResponse
    {
        [JsonPropertyName("pspReference")]
        public string? PspReference { get; set; }

        [JsonPropertyName("authenticationResult")]
        public string? AuthenticationResult { get; set; }
    }
}
