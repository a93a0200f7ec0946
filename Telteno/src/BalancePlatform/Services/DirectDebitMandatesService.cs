using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the Direct Debit Mandates API, registered by AddDirectDebitMandatesService.
    /// </summary>
    public interface IDirectDebitMandatesService
    {
    }

    /// <summary>
    /// The client of the Direct Debit Mandates API, registered by AddDirectDebitMandatesService.
    /// </summary>
    public sealed class DirectDebitMandatesService : IDirectDebitMandatesService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public DirectDebitMandatesServiceEvents? Events { get; }

        public DirectDebitMandatesService(HttpClient httpClient, DirectDebitMandatesServiceEvents? directDebitMandatesServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = directDebitMandatesServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="DirectDebitMandatesService"/>.
    /// </summary>
    public class DirectDebitMandatesServiceEvents
    {
    }
}
