using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Account Company Level API, registered by AddAccountCompanyLevelService.
    /// </summary>
    public interface IAccountCompanyLevelService
    {
    }

    /// <summary>
    /// The client of the Account Company Level API, registered by AddAccountCompanyLevelService.
    /// </summary>
    public sealed class AccountCompanyLevelService : IAccountCompanyLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public AccountCompanyLevelServiceEvents? Events { get; }

        public AccountCompanyLevelService(HttpClient httpClient, AccountCompanyLevelServiceEvents? accountCompanyLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = accountCompanyLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="AccountCompanyLevelService"/>.
    /// </summary>
    public class AccountCompanyLevelServiceEvents
    {
    }
}
