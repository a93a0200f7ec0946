using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The Manage SCA Devices API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IManageSCADevicesService
    {
    }

    /// <summary>
    /// The Manage SCA Devices API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="ManageSCADevicesService"/>; it has no operations yet.
    /// </summary>
    public class ManageSCADevicesServiceEvents
    {
    }
}
