using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The SCA Association Management API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface ISCAAssociationManagementService
    {
    }

    /// <summary>
    /// The SCA Association Management API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="SCAAssociationManagementService"/>; it has no operations yet.
    /// </summary>
    public class SCAAssociationManagementServiceEvents
    {
    }
}
