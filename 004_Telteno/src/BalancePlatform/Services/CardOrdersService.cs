using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The Card Orders API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface ICardOrdersService
    {
    }

    /// <summary>
    /// The Card Orders API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="CardOrdersService"/>; it has no operations yet.
    /// </summary>
    public class CardOrdersServiceEvents
    {
    }
}
