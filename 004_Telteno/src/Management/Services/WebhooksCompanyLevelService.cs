using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Webhooks Company Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IWebhooksCompanyLevelService
    {
    }

    /// <summary>
    /// The Webhooks Company Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="WebhooksCompanyLevelService"/>; it has no operations yet.
    /// </summary>
    public class WebhooksCompanyLevelServiceEvents
    {
    }
}
