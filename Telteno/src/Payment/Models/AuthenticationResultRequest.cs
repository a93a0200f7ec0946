using System.Text.Json.Serialization;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// Asks for the 3-D Secure authentication result of a payment.
    /// </summary>
    public class AuthenticationResultRequest
    {
        [JsonPropertyName("merchantAccount")]
        public string? MerchantAccount { get; set; }

        [JsonPropertyName("pspReference")]
        public string? PspReference { get; set; }
    }
}
