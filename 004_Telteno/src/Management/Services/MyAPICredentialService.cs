using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The My API Credential API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IMyAPICredentialService
    {
    }

    /// <summary>
    /// The My API Credential API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public sealed class MyAPICredentialService : IMyAPICredentialService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public MyAPICredentialServiceEvents? Events { get; }

        public MyAPICredentialService(HttpClient httpClient, MyAPICredentialServiceEvents? myAPICredentialServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = myAPICredentialServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="MyAPICredentialService"/>; it has no operations yet.
    /// </summary>
    public class MyAPICredentialServiceEvents
    {
    }
}
