using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The API Key Merchant Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IAPIKeyMerchantLevelService
    {
    }

    /// <summary>
    /// The API Key Merchant Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public sealed class APIKeyMerchantLevelService : IAPIKeyMerchantLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public APIKeyMerchantLevelServiceEvents? Events { get; }

        public APIKeyMerchantLevelService(HttpClient httpClient, APIKeyMerchantLevelServiceEvents? aPIKeyMerchantLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = aPIKeyMerchantLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="APIKeyMerchantLevelService"/>; it has no operations yet.
    /// </summary>
    public class APIKeyMerchantLevelServiceEvents
    {
    }
}
