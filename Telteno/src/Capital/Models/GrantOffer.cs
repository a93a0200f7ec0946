using System.Text.Json.Serialization;

namespace Telteno.Capital.Models
{
    /// <summary>
    /// A grant (capital package) offered to an account holder.
    /// </summary>
    public class GrantOffer
    {
        [JsonPropertyName("id")]
        public string? Id { get; set; }

        [JsonPropertyName("accountHolderId")]
        public string? AccountHolderId { get; set; }

        [JsonPropertyName("amount")]
        public Amount? Amount { get; set; }
    }
}
