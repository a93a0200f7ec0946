using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Allowed Origins Merchant Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IAllowedOriginsMerchantLevelService
    {
    }

    /// <summary>
    /// The Allowed Origins Merchant Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="AllowedOriginsMerchantLevelService"/>; it has no operations yet.
    /// </summary>
    public class AllowedOriginsMerchantLevelServiceEvents
    {
    }
}
