using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Telteno.Capital.Models
{
    /// <summary>
    /// The grant offers of an account holder.
    /// </summary>
    public class GrantOffers
    {
        [JsonPropertyName("grantOffers")]
        public List<GrantOffer>? GrantOfferList { get; set; }
    }
}
