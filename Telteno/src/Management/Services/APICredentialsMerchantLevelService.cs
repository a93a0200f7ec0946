using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the API Credentials Merchant Level API, registered by AddAPICredentialsMerchantLevelService.
    /// </summary>
    public interface IAPICredentialsMerchantLevelService
    {
    }

    /// <summary>
    /// The client of the API Credentials Merchant Level API, registered by AddAPICredentialsMerchantLevelService.
    /// </summary>
    public sealed class APICredentialsMerchantLevelService : IAPICredentialsMerchantLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public APICredentialsMerchantLevelServiceEvents? Events { get; }

        public APICredentialsMerchantLevelService(HttpClient httpClient, APICredentialsMerchantLevelServiceEvents? aPICredentialsMerchantLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = aPICredentialsMerchantLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="APICredentialsMerchantLevelService"/>.
    /// </summary>
    public class APICredentialsMerchantLevelServiceEvents
    {
    }
}
