using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The Balance Accounts API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IBalanceAccountsService
    {
    }

    /// <summary>
    /// The Balance Accounts API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public sealed class BalanceAccountsService : IBalanceAccountsService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public BalanceAccountsServiceEvents? Events { get; }

        public BalanceAccountsService(HttpClient httpClient, BalanceAccountsServiceEvents? balanceAccountsServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = balanceAccountsServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="BalanceAccountsService"/>; it has no operations yet.
    /// </summary>
    public class BalanceAccountsServiceEvents
    {
    }
}
