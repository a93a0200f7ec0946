using System.Text.Json.Serialization;

namespace Telteno.Capital.Models
{
    /// <summary>
    /// The account a grant is paid from; its balance is what the account owes.
    /// </summary>
    public class GrantAccount
    {
        [JsonPropertyName("id")]
        public string? Id { get; set; }

        [JsonPropertyName("balance")]
        public Amount? Balance { get; set; }
    }
}
