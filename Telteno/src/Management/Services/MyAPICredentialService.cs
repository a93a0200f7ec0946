using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the My API Credential API, registered by AddMyAPICredentialService.
    /// </summary>
    public interface IMyAPICredentialService
    {
    }

    /// <summary>
    /// The client of the My API Credential API, registered by AddMyAPICredentialService.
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
    /// Events of <see cref="MyAPICredentialService"/>.
    /// </summary>
    public class MyAPICredentialServiceEvents
    {
    }
}
