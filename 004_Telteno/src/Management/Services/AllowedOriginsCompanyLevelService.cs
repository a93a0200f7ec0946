using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Allowed Origins Company Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IAllowedOriginsCompanyLevelService
    {
    }

    /// <summary>
    /// The Allowed Origins Company Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="AllowedOriginsCompanyLevelService"/>; it has no operations yet.
    /// </summary>
    public class AllowedOriginsCompanyLevelServiceEvents
    {
    }
}
