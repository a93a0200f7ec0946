using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Users Company Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IUsersCompanyLevelService
    {
    }

    /// <summary>
    /// The Users Company Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public sealed class UsersCompanyLevelService : IUsersCompanyLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public UsersCompanyLevelServiceEvents? Events { get; }

        public UsersCompanyLevelService(HttpClient httpClient, UsersCompanyLevelServiceEvents? usersCompanyLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = usersCompanyLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="UsersCompanyLevelService"/>; it has no operations yet.
    /// </summary>
    public class UsersCompanyLevelServiceEvents
    {
    }
}
