using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Terminals Terminal Level API, registered by AddTerminalsTerminalLevelService.
    /// </summary>
    public interface ITerminalsTerminalLevelService
    {
    }

    /// <summary>
    /// The client of the Terminals Terminal Level API, registered by AddTerminalsTerminalLevelService.
    /// </summary>
    public sealed class TerminalsTerminalLevelService : ITerminalsTerminalLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public TerminalsTerminalLevelServiceEvents? Events { get; }

        public TerminalsTerminalLevelService(HttpClient httpClient, TerminalsTerminalLevelServiceEvents? terminalsTerminalLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = terminalsTerminalLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="TerminalsTerminalLevelService"/>.
    /// </summary>
    public class TerminalsTerminalLevelServiceEvents
    {
    }
}
