using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Split Configuration Merchant Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface ISplitConfigurationMerchantLevelService
    {
    }

    /// <summary>
    /// The Split Configuration Merchant Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="SplitConfigurationMerchantLevelService"/>; it has no operations yet.
    /// </summary>
    public class SplitConfigurationMerchantLevelServiceEvents
    {
    }
}
