using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Terminal Settings Merchant Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface ITerminalSettingsMerchantLevelService
    {
    }

    /// <summary>
    /// The Terminal Settings Merchant Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="TerminalSettingsMerchantLevelService"/>; it has no operations yet.
    /// </summary>
    public class TerminalSettingsMerchantLevelServiceEvents
    {
    }
}
