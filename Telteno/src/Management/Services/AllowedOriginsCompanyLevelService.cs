using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Allowed Origins Company Level API, registered by AddAllowedOriginsCompanyLevelService.
    /// </summary>
    public interface IAllowedOriginsCompanyLevelService
    {
    }

    /// <summary>
    /// The client of the Allowed Origins Company Level API, registered by AddAllowedOriginsCompanyLevelService.
    /// </summary>
    public sealed class AllowedOriginsCompanyLevelService : IAllowedOriginsCompanyLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public AllowedOriginsCompanyLevelServiceEvents? Events { get; }

        public AllowedOriginsCompanyLevelService(HttpClient httpClient, AllowedOriginsCompanyLevelServiceEvents? allowedOriginsCompanyLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = allowedOriginsCompanyLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="AllowedOriginsCompanyLevelService"/>.
    /// </summary>
    public class AllowedOriginsCompanyLevelServiceEvents
    {
    }
}
