using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Account Company Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IAccountCompanyLevelService
    {
    }

    /// <summary>
    /// The Account Company Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public sealed class AccountCompanyLevelService : IAccountCompanyLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public AccountCompanyLevelServiceEvents? Events { get; }

        public AccountCompanyLevelService(HttpClient httpClient, AccountCompanyLevelServiceEvents? accountCompanyLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = accountCompanyLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="AccountCompanyLevelService"/>; it has no operations yet.
    /// </summary>
    public class AccountCompanyLevelServiceEvents
    {
    }
}
