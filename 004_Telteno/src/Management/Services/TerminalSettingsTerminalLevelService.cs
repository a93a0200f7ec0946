using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Terminal Settings Terminal Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface ITerminalSettingsTerminalLevelService
    {
    }

    /// <summary>
    /// The Terminal Settings Terminal Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="TerminalSettingsTerminalLevelService"/>; it has no operations yet.
    /// </summary>
    public class TerminalSettingsTerminalLevelServiceEvents
    {
    }
}
