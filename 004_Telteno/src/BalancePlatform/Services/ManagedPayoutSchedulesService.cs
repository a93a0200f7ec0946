using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The Managed Payout Schedules API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IManagedPayoutSchedulesService
    {
    }

    /// <summary>
    /// The Managed Payout Schedules API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="ManagedPayoutSchedulesService"/>; it has no operations yet.
    /// </summary>
    public class ManagedPayoutSchedulesServiceEvents
    {
    }
}
