using System.Text.Json.Serialization;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// Completes a payment after the 3-D Secure redirect.
    /// </summary>
    public class PaymentRequest3d
    {
        [JsonPropertyName("merchantAccount")]
        public string? MerchantAccount { get; set; }

        [JsonPropertyName("md")]
        public string? Md { get; set; }

        [JsonPropertyName("paResponse")]
        public string? PaResponse { get; set; }
    }
}
