using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The Direct Debit Mandates API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IDirectDebitMandatesService
    {
    }

    /// <summary>
    /// The Direct Debit Mandates API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="DirectDebitMandatesService"/>; it has no operations yet.
    /// </summary>
    public class DirectDebitMandatesServiceEvents
    {
    }
}
