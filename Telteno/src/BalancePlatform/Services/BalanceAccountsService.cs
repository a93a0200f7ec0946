using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the Balance Accounts API, registered by AddBalanceAccountsService.
    /// </summary>
    public interface IBalanceAccountsService
    {
    }

    /// <summary>
    /// The client of the Balance Accounts API, registered by AddBalanceAccountsService.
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
    /// Events of <see cref="BalanceAccountsService"/>.
    /// </summary>
    public class BalanceAccountsServiceEvents
    {
    }
}
