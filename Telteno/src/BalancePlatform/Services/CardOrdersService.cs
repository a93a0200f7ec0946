using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the Card Orders API, registered by AddCardOrdersService.
    /// </summary>
    public interface ICardOrdersService
    {
    }

    /// <summary>
    /// The client of the Card Orders API, registered by AddCardOrdersService.
    /// </summary>
    public sealed class CardOrdersService : ICardOrdersService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public CardOrdersServiceEvents? Events { get; }

        public CardOrdersService(HttpClient httpClient, CardOrdersServiceEvents? cardOrdersServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = cardOrdersServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="CardOrdersService"/>.
    /// </summary>
    public class CardOrdersServiceEvents
    {
    }
}
