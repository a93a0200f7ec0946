using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Terminal Settings Store Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface ITerminalSettingsStoreLevelService
    {
    }

    /// <summary>
    /// The Terminal Settings Store Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="TerminalSettingsStoreLevelService"/>; it has no operations yet.
    /// </summary>
    public class TerminalSettingsStoreLevelServiceEvents
    {
    }
}
