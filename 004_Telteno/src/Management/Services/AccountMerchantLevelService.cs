using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Account Merchant Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IAccountMerchantLevelService
    {
    }

    /// <summary>
    /// The Account Merchant Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="AccountMerchantLevelService"/>; it has no operations yet.
    /// </summary>
    public class AccountMerchantLevelServiceEvents
    {
    }
}
