using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Users Company Level API, registered by AddUsersCompanyLevelService.
    /// </summary>
    public interface IUsersCompanyLevelService
    {
    }

    /// <summary>
    /// The client of the Users Company Level API, registered by AddUsersCompanyLevelService.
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
    /// Events of <see cref="UsersCompanyLevelService"/>.
    /// </summary>
    public class UsersCompanyLevelServiceEvents
    {
    }
}
