using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The API Key Company Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IAPIKeyCompanyLevelService
    {
    }

    /// <summary>
    /// The API Key Company Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="APIKeyCompanyLevelService"/>; it has no operations yet.
    /// </summary>
    public class APIKeyCompanyLevelServiceEvents
    {
    }
}
