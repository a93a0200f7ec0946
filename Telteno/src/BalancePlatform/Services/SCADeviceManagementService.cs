using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the SCA Device Management API, registered by AddSCADeviceManagementService.
    /// </summary>
    public interface ISCADeviceManagementService
    {
    }

    /// <summary>
    /// The client of the SCA Device Management API, registered by AddSCADeviceManagementService.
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
    /// Events of <see cref="SCADeviceManagementService"/>.
    /// </summary>
    public class SCADeviceManagementServiceEvents
    {
    }
}
