using System.Text.Json.Serialization;

namespace Telteno.Capital.Models
{
    /// <summary>
    /// The account holder a grant is paid to.
    /// </summary>
    public class Counterparty
    {
        [JsonPropertyName("accountHolderId")]
        public string? AccountHolderId { get; set; }
    }
}
