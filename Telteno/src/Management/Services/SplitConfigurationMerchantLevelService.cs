using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Split Configuration Merchant Level API, registered by AddSplitConfigurationMerchantLevelService.
    /// </summary>
    public interface ISplitConfigurationMerchantLevelService
    {
    }

    /// <summary>
    /// The client of the Split Configuration Merchant Level API, registered by AddSplitConfigurationMerchantLevelService.
    /// </summary>
    public sealed class SplitConfigurationMerchantLevelService : ISplitConfigurationMerchantLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public SplitConfigurationMerchantLevelServiceEvents? Events { get; }

        public SplitConfigurationMerchantLevelService(HttpClient httpClient, SplitConfigurationMerchantLevelServiceEvents? splitConfigurationMerchantLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = splitConfigurationMerchantLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="SplitConfigurationMerchantLevelService"/>.
    /// </summary>
    public class SplitConfigurationMerchantLevelServiceEvents
    {
    }
}
