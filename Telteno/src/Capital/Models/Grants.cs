using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Telteno.Capital.Models
{
    /// <summary>
    /// A list of grants.
    /// </summary>
    public class Grants
    {
        [JsonPropertyName("grants")]
        public List<Grant>? GrantList { get; set; }
    }
}
