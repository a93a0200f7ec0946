using System.Text.Json.Serialization;

namespace Telteno.Payment.Models
{
    /// <summary>
    /// The 3-D Secure 2 result of a payment.
    /// </summary>
    public class ThreeDS2ResultResponse
    {
        [JsonPropertyName("pspReference")]
        public string? PspReference { get; set; }

        [JsonPropertyName("transStatus")]
        public string? TransStatus { get; set; }
    }
}
