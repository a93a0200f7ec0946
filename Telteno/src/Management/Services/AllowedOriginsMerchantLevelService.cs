using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Allowed Origins Merchant Level API, registered by AddAllowedOriginsMerchantLevelService.
    /// </summary>
    public interface IAllowedOriginsMerchantLevelService
    {
    }

    /// <summary>
    /// The client of the Allowed Origins Merchant Level API, registered by AddAllowedOriginsMerchantLevelService.
    /// </summary>
    public sealed class AllowedOriginsMerchantLevelService : IAllowedOriginsMerchantLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public AllowedOriginsMerchantLevelServiceEvents? Events { get; }

        public AllowedOriginsMerchantLevelService(HttpClient httpClient, AllowedOriginsMerchantLevelServiceEvents? allowedOriginsMerchantLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = allowedOriginsMerchantLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="AllowedOriginsMerchantLevelService"/>.
    /// </summary>
    public class AllowedOriginsMerchantLevelServiceEvents
    {
    }
}
