using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Telteno.Management.Models
{
    /// <summary>
    /// The billing entities of a merchant.
    /// </summary>
    public class BillingEntities
    {
        [JsonPropertyName("data")]
        public List<BillingEntity>? Data { get; set; }
    }
}
