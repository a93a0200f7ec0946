using System.Text.Json.Serialization;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// Asks for the 3-D Secure 2 result of a payment.
    /// </summary>
    public class ThreeDS2ResultRequest
    {
        [JsonPropertyName("merchantAccount")]
        public string? MerchantAccount { get; set; }

        [JsonPropertyName("pspReference")]
        public string? PspReference { get; set; }
    }
}
