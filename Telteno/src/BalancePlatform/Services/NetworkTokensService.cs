using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the Network Tokens API, registered by AddNetworkTokensService.
    /// </summary>
    public interface INetworkTokensService
    {
    }

    /// <summary>
    /// The client of the Network Tokens API, registered by AddNetworkTokensService.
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
    /// Events of <see cref="NetworkTokensService"/>.
    /// </summary>
    public class NetworkTokensServiceEvents
    {
    }
}
