using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Terminals Terminal Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface ITerminalsTerminalLevelService
    {
    }

    /// <summary>
    /// The Terminals Terminal Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="TerminalsTerminalLevelService"/>; it has no operations yet.
    /// </summary>
    public class TerminalsTerminalLevelServiceEvents
    {
    }
}
