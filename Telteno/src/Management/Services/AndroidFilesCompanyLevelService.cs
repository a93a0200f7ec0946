using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Android Files Company Level API, registered by AddAndroidFilesCompanyLevelService.
    /// </summary>
    public interface IAndroidFilesCompanyLevelService
    {
    }

    /// <summary>
    /// The client of the Android Files Company Level API, registered by AddAndroidFilesCompanyLevelService.
    /// </summary>
    public sealed class AndroidFilesCompanyLevelService : IAndroidFilesCompanyLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public AndroidFilesCompanyLevelServiceEvents? Events { get; }

        public AndroidFilesCompanyLevelService(HttpClient httpClient, AndroidFilesCompanyLevelServiceEvents? androidFilesCompanyLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = androidFilesCompanyLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="AndroidFilesCompanyLevelService"/>.
    /// </summary>
    public class AndroidFilesCompanyLevelServiceEvents
    {
    }
}
