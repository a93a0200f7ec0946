using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the Account Holders API, registered by AddAccountHoldersService.
    /// </summary>
    public interface IAccountHoldersService
    {
    }

    /// <summary>
    /// The client of the Account Holders API, registered by AddAccountHoldersService.
    /// </summary>
    public sealed class AccountHoldersService : IAccountHoldersService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public AccountHoldersServiceEvents? Events { get; }

        public AccountHoldersService(HttpClient httpClient, AccountHoldersServiceEvents? accountHoldersServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = accountHoldersServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="AccountHoldersService"/>.
    /// </summary>
    public class AccountHoldersServiceEvents
    {
    }
}
