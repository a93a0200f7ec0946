using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Terminal Settings Merchant Level API, registered by AddTerminalSettingsMerchantLevelService.
    /// </summary>
    public interface ITerminalSettingsMerchantLevelService
    {
    }

    /// <summary>
    /// The client of the Terminal Settings Merchant Level API, registered by AddTerminalSettingsMerchantLevelService.
    /// </summary>
    public sealed class TerminalSettingsMerchantLevelService : ITerminalSettingsMerchantLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public TerminalSettingsMerchantLevelServiceEvents? Events { get; }

        public TerminalSettingsMerchantLevelService(HttpClient httpClient, TerminalSettingsMerchantLevelServiceEvents? terminalSettingsMerchantLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = terminalSettingsMerchantLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="TerminalSettingsMerchantLevelService"/>.
    /// </summary>
    public class TerminalSettingsMerchantLevelServiceEvents
    {
    }
}
