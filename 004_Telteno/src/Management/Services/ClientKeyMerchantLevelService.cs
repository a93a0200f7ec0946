using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Client Key Merchant Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IClientKeyMerchantLevelService
    {
    }

    /// <summary>
    /// The Client Key Merchant Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="ClientKeyMerchantLevelService"/>; it has no operations yet.
    /// </summary>
    public class ClientKeyMerchantLevelServiceEvents
    {
    }
}
