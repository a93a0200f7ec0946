using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the Payment Instrument Groups API, registered by AddPaymentInstrumentGroupsService.
    /// </summary>
    public interface IPaymentInstrumentGroupsService
    {
    }

    /// <summary>
    /// The client of the Payment Instrument Groups API, registered by AddPaymentInstrumentGroupsService.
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
    /// Events of <see cref="PaymentInstrumentGroupsService"/>.
    /// </summary>
    public class PaymentInstrumentGroupsServiceEvents
    {
    }
}
