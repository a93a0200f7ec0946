using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the API Credentials Company Level API, registered by AddAPICredentialsCompanyLevelService.
    /// </summary>
    public interface IAPICredentialsCompanyLevelService
    {
    }

    /// <summary>
    /// The client of the API Credentials Company Level API, registered by AddAPICredentialsCompanyLevelService.
    /// </summary>
    public sealed class APICredentialsCompanyLevelService : IAPICredentialsCompanyLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public APICredentialsCompanyLevelServiceEvents? Events { get; }

        public APICredentialsCompanyLevelService(HttpClient httpClient, APICredentialsCompanyLevelServiceEvents? aPICredentialsCompanyLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = aPICredentialsCompanyLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="APICredentialsCompanyLevelService"/>.
    /// </summary>
    public class APICredentialsCompanyLevelServiceEvents
    {
    }
}
