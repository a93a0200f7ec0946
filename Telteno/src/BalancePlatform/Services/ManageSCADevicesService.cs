using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the Manage SCA Devices API, registered by AddManageSCADevicesService.
    /// </summary>
    public interface IManageSCADevicesService
    {
    }

    /// <summary>
    /// The client of the Manage SCA Devices API, registered by AddManageSCADevicesService.
    /// </summary>
    public sealed class ManageSCADevicesService : IManageSCADevicesService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public ManageSCADevicesServiceEvents? Events { get; }

        public ManageSCADevicesService(HttpClient httpClient, ManageSCADevicesServiceEvents? manageSCADevicesServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = manageSCADevicesServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="ManageSCADevicesService"/>.
    /// </summary>
    public class ManageSCADevicesServiceEvents
    {
    }
}
