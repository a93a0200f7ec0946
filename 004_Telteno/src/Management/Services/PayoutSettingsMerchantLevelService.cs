using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Payout Settings Merchant Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IPayoutSettingsMerchantLevelService
    {
    }

    /// <summary>
    /// The Payout Settings Merchant Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public sealed class PayoutSettingsMerchantLevelService : IPayoutSettingsMerchantLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public PayoutSettingsMerchantLevelServiceEvents? Events { get; }

        public PayoutSettingsMerchantLevelService(HttpClient httpClient, PayoutSettingsMerchantLevelServiceEvents? payoutSettingsMerchantLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = payoutSettingsMerchantLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="PayoutSettingsMerchantLevelService"/>; it has no operations yet.
    /// </summary>
    public class PayoutSettingsMerchantLevelServiceEvents
    {
    }
}
