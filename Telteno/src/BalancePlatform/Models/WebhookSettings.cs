using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Telteno.BalancePlatform.Models
{
    /// <summary>
    /// The settings of a webhook.
    /// </summary>
    public class WebhookSettings
    {
        [JsonPropertyName("data")]
        public List<WebhookSetting>? Data { get; set; }
    }
}
