using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Account Store Level API, registered by AddAccountStoreLevelService.
    /// </summary>
    public interface IAccountStoreLevelService
    {
    }

    /// <summary>
    /// The client of the Account Store Level API, registered by AddAccountStoreLevelService.
    /// </summary>
    public sealed class AccountStoreLevelService : IAccountStoreLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public AccountStoreLevelServiceEvents? Events { get; }

        public AccountStoreLevelService(HttpClient httpClient, AccountStoreLevelServiceEvents? accountStoreLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = accountStoreLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="AccountStoreLevelService"/>.
    /// </summary>
    public class AccountStoreLevelServiceEvents
    {
    }
}
