using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Users Merchant Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IUsersMerchantLevelService
    {
    }

    /// <summary>
    /// The Users Merchant Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public sealed class UsersMerchantLevelService : IUsersMerchantLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public UsersMerchantLevelServiceEvents? Events { get; }

        public UsersMerchantLevelService(HttpClient httpClient, UsersMerchantLevelServiceEvents? usersMerchantLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = usersMerchantLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="UsersMerchantLevelService"/>; it has no operations yet.
    /// </summary>
    public class UsersMerchantLevelServiceEvents
    {
    }
}
