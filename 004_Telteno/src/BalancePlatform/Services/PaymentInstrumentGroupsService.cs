using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The Payment Instrument Groups API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IPaymentInstrumentGroupsService
    {
    }

    /// <summary>
    /// The Payment Instrument Groups API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public sealed class PaymentInstrumentGroupsService : IPaymentInstrumentGroupsService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public PaymentInstrumentGroupsServiceEvents? Events { get; }

        public PaymentInstrumentGroupsService(HttpClient httpClient, PaymentInstrumentGroupsServiceEvents? paymentInstrumentGroupsServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = paymentInstrumentGroupsServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="PaymentInstrumentGroupsService"/>; it has no operations yet.
    /// </summary>
    public class PaymentInstrumentGroupsServiceEvents
    {
    }
}
