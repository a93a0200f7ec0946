using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Users Merchant Level API, registered by AddUsersMerchantLevelService.
    /// </summary>
    public interface IUsersMerchantLevelService
    {
    }

    /// <summary>
    /// The client of the Users Merchant Level API, registered by AddUsersMerchantLevelService.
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
    /// Events of <see cref="UsersMerchantLevelService"/>.
    /// </summary>
    public class UsersMerchantLevelServiceEvents
    {
    }
}
