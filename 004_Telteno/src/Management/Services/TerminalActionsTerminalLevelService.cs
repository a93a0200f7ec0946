using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Terminal Actions Terminal Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface ITerminalActionsTerminalLevelService
    {
    }

    /// <summary>
    /// The Terminal Actions Terminal Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public sealed class TerminalActionsTerminalLevelService : ITerminalActionsTerminalLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public TerminalActionsTerminalLevelServiceEvents? Events { get; }

        public TerminalActionsTerminalLevelService(HttpClient httpClient, TerminalActionsTerminalLevelServiceEvents? terminalActionsTerminalLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = terminalActionsTerminalLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="TerminalActionsTerminalLevelService"/>; it has no operations yet.
    /// </summary>
    public class TerminalActionsTerminalLevelServiceEvents
    {
    }
}
