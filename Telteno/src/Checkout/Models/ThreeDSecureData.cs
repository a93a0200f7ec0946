using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.Checkout.Models
{
    /// <summary>
    /// 3-D Secure data from an outside MPI; its JSON is kept whole, so reading and writing it again loses nothing.
    /// </summary>
    public class ThreeDSecureData
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }
}
