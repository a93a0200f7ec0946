using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Client Key Merchant Level API, registered by AddClientKeyMerchantLevelService.
    /// </summary>
    public interface IClientKeyMerchantLevelService
    {
    }

    /// <summary>
    /// The client of the Client Key Merchant Level API, registered by AddClientKeyMerchantLevelService.
    /// </summary>
    public sealed class ClientKeyMerchantLevelService : IClientKeyMerchantLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public ClientKeyMerchantLevelServiceEvents? Events { get; }

        public ClientKeyMerchantLevelService(HttpClient httpClient, ClientKeyMerchantLevelServiceEvents? clientKeyMerchantLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = clientKeyMerchantLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="ClientKeyMerchantLevelService"/>.
    /// </summary>
    public class ClientKeyMerchantLevelServiceEvents
    {
    }
}
