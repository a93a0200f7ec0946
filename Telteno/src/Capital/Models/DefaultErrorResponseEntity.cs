/*
 * Holds a Capital API error body; System.Text.Json fills each property from its named JSON field,
 * leaving absent fields null.
 */
using System.Text.Json.Serialization;

namespace Telteno.Capital.Models
{
    /// <summary>
    /// An error body of the Capital API.
    /// </summary>
    public class DefaultErrorResponseEntity
    {
        [JsonPropertyName("type")]
        public string? Type { get; set; }

        [JsonPropertyName("title")]
        public string? Title { get; set; }

        /// <summary>
        /// Nullable, so a missing status reads as null, not 0.
        /// </summary>
        [JsonPropertyName("status")]
        public int? Status { get; set; }

        [JsonPropertyName("detail")]
        public string? Detail { get; set; }

        [JsonPropertyName("errorCode")]
        public string? ErrorCode { get; set; }
    }
}
