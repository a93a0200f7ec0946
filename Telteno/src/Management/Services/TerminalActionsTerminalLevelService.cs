using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Terminal Actions Terminal Level API, registered by AddTerminalActionsTerminalLevelService.
    /// </summary>
    public interface ITerminalActionsTerminalLevelService
    {
    }

    /// <summary>
    /// The client of the Terminal Actions Terminal Level API, registered by AddTerminalActionsTerminalLevelService.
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
    /// Events of <see cref="TerminalActionsTerminalLevelService"/>.
    /// </summary>
    public class TerminalActionsTerminalLevelServiceEvents
    {
    }
}
