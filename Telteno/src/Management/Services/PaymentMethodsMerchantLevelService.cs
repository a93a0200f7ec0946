using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Payment Methods Merchant Level API, registered by AddPaymentMethodsMerchantLevelService.
    /// </summary>
    public interface IPaymentMethodsMerchantLevelService
    {
    }

    /// <summary>
    /// The client of the Payment Methods Merchant Level API, registered by AddPaymentMethodsMerchantLevelService.
    /// </summary>
    public sealed class PaymentMethodsMerchantLevelService : IPaymentMethodsMerchantLevelService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public PaymentMethodsMerchantLevelServiceEvents? Events { get; }

        public PaymentMethodsMerchantLevelService(HttpClient httpClient, PaymentMethodsMerchantLevelServiceEvents? paymentMethodsMerchantLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = paymentMethodsMerchantLevelServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="PaymentMethodsMerchantLevelService"/>.
    /// </summary>
    public class PaymentMethodsMerchantLevelServiceEvents
    {
    }
}
