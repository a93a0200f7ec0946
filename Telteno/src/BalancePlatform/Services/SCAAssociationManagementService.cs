using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the SCA Association Management API, registered by AddSCAAssociationManagementService.
    /// </summary>
    public interface ISCAAssociationManagementService
    {
    }

    /// <summary>
    /// The client of the SCA Association Management API, registered by AddSCAAssociationManagementService.
    /// </summary>
    public sealed class SCAAssociationManagementService : ISCAAssociationManagementService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public SCAAssociationManagementServiceEvents? Events { get; }

        public SCAAssociationManagementService(HttpClient httpClient, SCAAssociationManagementServiceEvents? sCAAssociationManagementServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = sCAAssociationManagementServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="SCAAssociationManagementService"/>.
    /// </summary>
    public class SCAAssociationManagementServiceEvents
    {
    }
}
