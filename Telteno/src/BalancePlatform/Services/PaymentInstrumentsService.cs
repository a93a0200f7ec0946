using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the Payment Instruments API, registered by AddPaymentInstrumentsService.
    /// </summary>
    public interface IPaymentInstrumentsService
    {
    }

    /// <summary>
    /// The client of the Payment Instruments API, registered by AddPaymentInstrumentsService.
    /// </summary>
    public sealed class PaymentInstrumentsService : IPaymentInstrumentsService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public PaymentInstrumentsServiceEvents? Events { get; }

        public PaymentInstrumentsService(HttpClient httpClient, PaymentInstrumentsServiceEvents? paymentInstrumentsServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = paymentInstrumentsServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="PaymentInstrumentsService"/>.
    /// </summary>
    public class PaymentInstrumentsServiceEvents
    {
    }
}
