using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The SCA Device Management API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface ISCADeviceManagementService
    {
    }

    /// <summary>
    /// The SCA Device Management API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public sealed class SCADeviceManagementService : ISCADeviceManagementService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public SCADeviceManagementServiceEvents? Events { get; }

        public SCADeviceManagementService(HttpClient httpClient, SCADeviceManagementServiceEvents? sCADeviceManagementServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = sCADeviceManagementServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="SCADeviceManagementService"/>; it has no operations yet.
    /// </summary>
    public class SCADeviceManagementServiceEvents
    {
    }
}
