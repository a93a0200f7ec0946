using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Webhooks Merchant Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IWebhooksMerchantLevelService
    {
    }

    /// <summary>
    /// The Webhooks Merchant Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="WebhooksMerchantLevelService"/>; it has no operations yet.
    /// </summary>
    public class WebhooksMerchantLevelServiceEvents
    {
    }
}
