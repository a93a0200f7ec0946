using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Telteno.Management.Models
{
    /// <summary>
    /// The shipping locations of a merchant.
    /// </summary>
    public class ShippingLocations
    {
        [JsonPropertyName("data")]
        public List<ShippingLocation>? Data { get; set; }
    }
}
