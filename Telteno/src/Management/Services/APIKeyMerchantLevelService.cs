using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the API Key Merchant Level API, registered by AddAPIKeyMerchantLevelService.
    /// </summary>
    public interface IAPIKeyMerchantLevelService
    {
    }

    /// <summary>
    /// The client of the API Key Merchant Level API, registered by AddAPIKeyMerchantLevelService.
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
    /// Events of <see cref="APIKeyMerchantLevelService"/>.
    /// </summary>
    public class APIKeyMerchantLevelServiceEvents
    {
    }
}
