using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the Custom Payout Schedules Sweeps API, registered by AddCustomPayoutSchedulesSweepsService.
    /// </summary>
    public interface ICustomPayoutSchedulesSweepsService
    {
    }

    /// <summary>
    /// The client of the Custom Payout Schedules Sweeps API, registered by AddCustomPayoutSchedulesSweepsService.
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
    /// Events of <see cref="CustomPayoutSchedulesSweepsService"/>.
    /// </summary>
    public class CustomPayoutSchedulesSweepsServiceEvents
    {
    }
}
