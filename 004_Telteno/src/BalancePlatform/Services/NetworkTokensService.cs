using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The Network Tokens API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface INetworkTokensService
    {
    }

    /// <summary>
    /// The Network Tokens API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public sealed class NetworkTokensService : INetworkTokensService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public NetworkTokensServiceEvents? Events { get; }

        public NetworkTokensService(HttpClient httpClient, NetworkTokensServiceEvents? networkTokensServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = networkTokensServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="NetworkTokensService"/>; it has no operations yet.
    /// </summary>
    public class NetworkTokensServiceEvents
    {
    }
}
