using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Android Files Company Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IAndroidFilesCompanyLevelService
    {
    }

    /// <summary>
    /// The Android Files Company Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="AndroidFilesCompanyLevelService"/>; it has no operations yet.
    /// </summary>
    public class AndroidFilesCompanyLevelServiceEvents
    {
    }
}
