using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the Managed Payout Schedules API, registered by AddManagedPayoutSchedulesService.
    /// </summary>
    public interface IManagedPayoutSchedulesService
    {
    }

    /// <summary>
    /// The client of the Managed Payout Schedules API, registered by AddManagedPayoutSchedulesService.
    /// </summary>
    public sealed class ManagedPayoutSchedulesService : IManagedPayoutSchedulesService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public ManagedPayoutSchedulesServiceEvents? Events { get; }

        public ManagedPayoutSchedulesService(HttpClient httpClient, ManagedPayoutSchedulesServiceEvents? managedPayoutSchedulesServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = managedPayoutSchedulesServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="ManagedPayoutSchedulesService"/>.
    /// </summary>
    public class ManagedPayoutSchedulesServiceEvents
    {
    }
}
