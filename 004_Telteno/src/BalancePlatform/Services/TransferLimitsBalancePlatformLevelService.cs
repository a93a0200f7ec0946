using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The Transfer Limits Balance Platform Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface ITransferLimitsBalancePlatformLevelService
    {
    }

    /// <summary>
    /// The Transfer Limits Balance Platform Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="TransferLimitsBalancePlatformLevelService"/>; it has no operations yet.
    /// </summary>
    public class TransferLimitsBalancePlatformLevelServiceEvents
    {
    }
}
