using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Client Key Company Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IClientKeyCompanyLevelService
    {
    }

    /// <summary>
    /// The Client Key Company Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public sealed class ClientKeyCompanyLevelService : IClientKeyCompanyLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public ClientKeyCompanyLevelServiceEvents? Events { get; }

        public ClientKeyCompanyLevelService(HttpClient httpClient, ClientKeyCompanyLevelServiceEvents? clientKeyCompanyLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = clientKeyCompanyLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="ClientKeyCompanyLevelService"/>; it has no operations yet.
    /// </summary>
    public class ClientKeyCompanyLevelServiceEvents
    {
    }
}
