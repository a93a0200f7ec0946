using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The Account Holders API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IAccountHoldersService
    {
    }

    /// <summary>
    /// The Account Holders API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="AccountHoldersService"/>; it has no operations yet.
    /// </summary>
    public class AccountHoldersServiceEvents
    {
    }
}
