using System.Text.Json.Serialization;

namespace Telteno.Checkout.Models
{
    /// <summary>
    /// An amount in minor units of its currency.
    /// </summary>
    public class Amount
    {
        [JsonPropertyName("currency")]
        public string? Currency { get; set; }

        [JsonPropertyName("value")]
        public long Value { get; set; }
    }
}
