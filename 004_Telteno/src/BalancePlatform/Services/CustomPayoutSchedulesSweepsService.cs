using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The Custom Payout Schedules Sweeps API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface ICustomPayoutSchedulesSweepsService
    {
    }

    /// <summary>
    /// The Custom Payout Schedules Sweeps API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public sealed class CustomPayoutSchedulesSweepsService : ICustomPayoutSchedulesSweepsService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public CustomPayoutSchedulesSweepsServiceEvents? Events { get; }

        public CustomPayoutSchedulesSweepsService(HttpClient httpClient, CustomPayoutSchedulesSweepsServiceEvents? customPayoutSchedulesSweepsServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = customPayoutSchedulesSweepsServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="CustomPayoutSchedulesSweepsService"/>; it has no operations yet.
    /// </summary>
    public class CustomPayoutSchedulesSweepsServiceEvents
    {
    }
}
