using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Client Key Company Level API, registered by AddClientKeyCompanyLevelService.
    /// </summary>
    public interface IClientKeyCompanyLevelService
    {
    }

    /// <summary>
    /// The client of the Client Key Company Level API, registered by AddClientKeyCompanyLevelService.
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
    /// Events of <see cref="ClientKeyCompanyLevelService"/>.
    /// </summary>
    public class ClientKeyCompanyLevelServiceEvents
    {
    }
}
