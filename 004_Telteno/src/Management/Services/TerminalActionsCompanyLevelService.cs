using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Terminal Actions Company Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface ITerminalActionsCompanyLevelService
    {
    }

    /// <summary>
    /// The Terminal Actions Company Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public sealed class TerminalActionsCompanyLevelService : ITerminalActionsCompanyLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public TerminalActionsCompanyLevelServiceEvents? Events { get; }

        public TerminalActionsCompanyLevelService(HttpClient httpClient, TerminalActionsCompanyLevelServiceEvents? terminalActionsCompanyLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = terminalActionsCompanyLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="TerminalActionsCompanyLevelService"/>; it has no operations yet.
    /// </summary>
    public class TerminalActionsCompanyLevelServiceEvents
    {
    }
}
