using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the Transfer Limits Balance Platform Level API, registered by AddTransferLimitsBalancePlatformLevelService.
    /// </summary>
    public interface ITransferLimitsBalancePlatformLevelService
    {
    }

    /// <summary>
    /// The client of the Transfer Limits Balance Platform Level API, registered by AddTransferLimitsBalancePlatformLevelService.
    /// </summary>
    public sealed class TransferLimitsBalancePlatformLevelService : ITransferLimitsBalancePlatformLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public TransferLimitsBalancePlatformLevelServiceEvents? Events { get; }

        public TransferLimitsBalancePlatformLevelService(HttpClient httpClient, TransferLimitsBalancePlatformLevelServiceEvents? transferLimitsBalancePlatformLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = transferLimitsBalancePlatformLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="TransferLimitsBalancePlatformLevelService"/>.
    /// </summary>
    public class TransferLimitsBalancePlatformLevelServiceEvents
    {
    }
}
