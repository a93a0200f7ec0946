using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Webhooks Merchant Level API, registered by AddWebhooksMerchantLevelService.
    /// </summary>
    public interface IWebhooksMerchantLevelService
    {
    }

    /// <summary>
    /// The client of the Webhooks Merchant Level API, registered by AddWebhooksMerchantLevelService.
    /// </summary>
    public sealed class WebhooksMerchantLevelService : IWebhooksMerchantLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public WebhooksMerchantLevelServiceEvents? Events { get; }

        public WebhooksMerchantLevelService(HttpClient httpClient, WebhooksMerchantLevelServiceEvents? webhooksMerchantLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = webhooksMerchantLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="WebhooksMerchantLevelService"/>.
    /// </summary>
    public class WebhooksMerchantLevelServiceEvents
    {
    }
}
