using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Webhooks Company Level API, registered by AddWebhooksCompanyLevelService.
    /// </summary>
    public interface IWebhooksCompanyLevelService
    {
    }

    /// <summary>
    /// The client of the Webhooks Company Level API, registered by AddWebhooksCompanyLevelService.
    /// </summary>
    public sealed class WebhooksCompanyLevelService : IWebhooksCompanyLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public WebhooksCompanyLevelServiceEvents? Events { get; }

        public WebhooksCompanyLevelService(HttpClient httpClient, WebhooksCompanyLevelServiceEvents? webhooksCompanyLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = webhooksCompanyLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="WebhooksCompanyLevelService"/>.
    /// </summary>
    public class WebhooksCompanyLevelServiceEvents
    {
    }
}
