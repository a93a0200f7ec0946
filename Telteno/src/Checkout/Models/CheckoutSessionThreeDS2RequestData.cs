using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.Checkout.Models
{
    /// <summary>
    /// The 3-D Secure 2 data of a session; its JSON is kept whole, so reading and writing it again loses nothing.
    /// </summary>
    public class CheckoutSessionThreeDS2RequestData
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
