using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Account Store Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IAccountStoreLevelService
    {
    }

    /// <summary>
    /// The Account Store Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public sealed class AccountStoreLevelService : IAccountStoreLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public AccountStoreLevelServiceEvents? Events { get; }

        public AccountStoreLevelService(HttpClient httpClient, AccountStoreLevelServiceEvents? accountStoreLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = accountStoreLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="AccountStoreLevelService"/>; it has no operations yet.
    /// </summary>
    public class AccountStoreLevelServiceEvents
    {
    }
}
