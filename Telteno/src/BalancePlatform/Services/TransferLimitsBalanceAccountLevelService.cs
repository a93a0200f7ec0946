using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the Transfer Limits Balance Account Level API, registered by AddTransferLimitsBalanceAccountLevelService.
    /// </summary>
    public interface ITransferLimitsBalanceAccountLevelService
    {
    }

    /// <summary>
    /// The client of the Transfer Limits Balance Account Level API, registered by AddTransferLimitsBalanceAccountLevelService.
    /// </summary>
    public sealed class TransferLimitsBalanceAccountLevelService : ITransferLimitsBalanceAccountLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public TransferLimitsBalanceAccountLevelServiceEvents? Events { get; }

        public TransferLimitsBalanceAccountLevelService(HttpClient httpClient, TransferLimitsBalanceAccountLevelServiceEvents? transferLimitsBalanceAccountLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = transferLimitsBalanceAccountLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="TransferLimitsBalanceAccountLevelService"/>.
    /// </summary>
    public class TransferLimitsBalanceAccountLevelServiceEvents
    {
    }
}
