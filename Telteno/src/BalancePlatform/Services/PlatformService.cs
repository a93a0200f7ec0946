using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the Platform API, registered by AddPlatformService.
    /// </summary>
    public interface IPlatformService
    {
    }

    /// <summary>
    /// The client of the Platform API, registered by AddPlatformService.
    /// </summary>
    public sealed class PlatformService : IPlatformService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public PlatformServiceEvents? Events { get; }

        public PlatformService(HttpClient httpClient, PlatformServiceEvents? platformServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = platformServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="PlatformService"/>.
    /// </summary>
    public class PlatformServiceEvents
    {
    }
}
