using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The Platform API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IPlatformService
    {
    }

    /// <summary>
    /// The Platform API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="PlatformService"/>; it has no operations yet.
    /// </summary>
    public class PlatformServiceEvents
    {
    }
}
