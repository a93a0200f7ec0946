using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Terminal Settings Terminal Level API, registered by AddTerminalSettingsTerminalLevelService.
    /// </summary>
    public interface ITerminalSettingsTerminalLevelService
    {
    }

    /// <summary>
    /// The client of the Terminal Settings Terminal Level API, registered by AddTerminalSettingsTerminalLevelService.
    /// </summary>
    public sealed class TerminalSettingsTerminalLevelService : ITerminalSettingsTerminalLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public TerminalSettingsTerminalLevelServiceEvents? Events { get; }

        public TerminalSettingsTerminalLevelService(HttpClient httpClient, TerminalSettingsTerminalLevelServiceEvents? terminalSettingsTerminalLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = terminalSettingsTerminalLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="TerminalSettingsTerminalLevelService"/>.
    /// </summary>
    public class TerminalSettingsTerminalLevelServiceEvents
    {
    }
}
