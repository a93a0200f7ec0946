using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Payout Settings Merchant Level API, registered by AddPayoutSettingsMerchantLevelService.
    /// </summary>
    public interface IPayoutSettingsMerchantLevelService
    {
    }

    /// <summary>
    /// The client of the Payout Settings Merchant Level API, registered by AddPayoutSettingsMerchantLevelService.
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
    /// Events of <see cref="PayoutSettingsMerchantLevelService"/>.
    /// </summary>
    public class PayoutSettingsMerchantLevelServiceEvents
    {
    }
}
