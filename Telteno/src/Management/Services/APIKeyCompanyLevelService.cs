using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the API Key Company Level API, registered by AddAPIKeyCompanyLevelService.
    /// </summary>
    public interface IAPIKeyCompanyLevelService
    {
    }

    /// <summary>
    /// The client of the API Key Company Level API, registered by AddAPIKeyCompanyLevelService.
    /// </summary>
    public sealed class APIKeyCompanyLevelService : IAPIKeyCompanyLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public APIKeyCompanyLevelServiceEvents? Events { get; }

        public APIKeyCompanyLevelService(HttpClient httpClient, APIKeyCompanyLevelServiceEvents? aPIKeyCompanyLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = aPIKeyCompanyLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="APIKeyCompanyLevelService"/>.
    /// </summary>
    public class APIKeyCompanyLevelServiceEvents
    {
    }
}
