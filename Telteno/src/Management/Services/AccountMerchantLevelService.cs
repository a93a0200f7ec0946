using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Account Merchant Level API, registered by AddAccountMerchantLevelService.
    /// </summary>
    public interface IAccountMerchantLevelService
    {
    }

    /// <summary>
    /// The client of the Account Merchant Level API, registered by AddAccountMerchantLevelService.
    /// </summary>
    public sealed class AccountMerchantLevelService : IAccountMerchantLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public AccountMerchantLevelServiceEvents? Events { get; }

        public AccountMerchantLevelService(HttpClient httpClient, AccountMerchantLevelServiceEvents? accountMerchantLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = accountMerchantLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="AccountMerchantLevelService"/>.
    /// </summary>
    public class AccountMerchantLevelServiceEvents
    {
    }
}
