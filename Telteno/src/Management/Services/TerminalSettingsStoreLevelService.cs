using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Terminal Settings Store Level API, registered by AddTerminalSettingsStoreLevelService.
    /// </summary>
    public interface ITerminalSettingsStoreLevelService
    {
    }

    /// <summary>
    /// The client of the Terminal Settings Store Level API, registered by AddTerminalSettingsStoreLevelService.
    /// </summary>
    public sealed class TerminalSettingsStoreLevelService : ITerminalSettingsStoreLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public TerminalSettingsStoreLevelServiceEvents? Events { get; }

        public TerminalSettingsStoreLevelService(HttpClient httpClient, TerminalSettingsStoreLevelServiceEvents? terminalSettingsStoreLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = terminalSettingsStoreLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="TerminalSettingsStoreLevelService"/>.
    /// </summary>
    public class TerminalSettingsStoreLevelServiceEvents
    {
    }
}
