using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The API Credentials Merchant Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IAPICredentialsMerchantLevelService
    {
    }

    /// <summary>
    /// The API Credentials Merchant Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="APICredentialsMerchantLevelService"/>; it has no operations yet.
    /// </summary>
    public class APICredentialsMerchantLevelServiceEvents
    {
    }
}
