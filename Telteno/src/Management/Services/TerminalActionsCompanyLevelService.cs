using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Terminal Actions Company Level API, registered by AddTerminalActionsCompanyLevelService.
    /// </summary>
    public interface ITerminalActionsCompanyLevelService
    {
    }

    /// <summary>
    /// The client of the Terminal Actions Company Level API, registered by AddTerminalActionsCompanyLevelService.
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
    /// Events of <see cref="TerminalActionsCompanyLevelService"/>.
    /// </summary>
    public class TerminalActionsCompanyLevelServiceEvents
    {
    }
}
