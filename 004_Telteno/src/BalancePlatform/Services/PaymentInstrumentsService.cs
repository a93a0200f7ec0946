using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The Payment Instruments API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IPaymentInstrumentsService
    {
    }

    /// <summary>
    /// The Payment Instruments API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="PaymentInstrumentsService"/>; it has no operations yet.
    /// </summary>
    public class PaymentInstrumentsServiceEvents
    {
    }
}
