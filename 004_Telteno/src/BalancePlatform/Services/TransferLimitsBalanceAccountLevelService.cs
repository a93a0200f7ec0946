using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The Transfer Limits Balance Account Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface ITransferLimitsBalanceAccountLevelService
    {
    }

    /// <summary>
    /// The Transfer Limits Balance Account Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="TransferLimitsBalanceAccountLevelService"/>; it has no operations yet.
    /// </summary>
    public class TransferLimitsBalanceAccountLevelServiceEvents
    {
    }
}
