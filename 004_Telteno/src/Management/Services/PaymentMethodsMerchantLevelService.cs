using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The Payment Methods Merchant Level API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IPaymentMethodsMerchantLevelService
    {
    }

    /// <summary>
    /// The Payment Methods Merchant Level API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="PaymentMethodsMerchantLevelService"/>; it has no operations yet.
    /// </summary>
    public class PaymentMethodsMerchantLevelServiceEvents
    {
    }
}
