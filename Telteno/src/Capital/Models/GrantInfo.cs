using System.Text.Json.Serialization;

namespace Telteno.Capital.Models
{
    /// <summary>
    /// A request for a grant from an offer.
    /// </summary>
    public class GrantInfo
    {
        [JsonPropertyName("grantAccountId")]
        public string? GrantAccountId { get; set; }

        [JsonPropertyName("grantOfferId")]
        public string? GrantOfferId { get; set; }
    }
}
