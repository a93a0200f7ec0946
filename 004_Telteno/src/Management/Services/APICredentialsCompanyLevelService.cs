using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The API Credentials Company Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IAPICredentialsCompanyLevelService
    {
    }

    /// <summary>
    /// The API Credentials Company Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="APICredentialsCompanyLevelService"/>; it has no operations yet.
    /// </summary>
    public class APICredentialsCompanyLevelServiceEvents
    {
    }
}
