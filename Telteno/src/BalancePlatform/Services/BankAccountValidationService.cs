using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the Bank Account Validation API, registered by AddBankAccountValidationService.
    /// </summary>
    public interface IBankAccountValidationService
    {
    }

    /// <summary>
    /// The client of the Bank Account Validation API, registered by AddBankAccountValidationService.
    /// </summary>
    public sealed class BankAccountValidationService : IBankAccountValidationService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public BankAccountValidationServiceEvents? Events { get; }

        public BankAccountValidationService(HttpClient httpClient, BankAccountValidationServiceEvents? bankAccountValidationServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = bankAccountValidationServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="BankAccountValidationService"/>.
    /// </summary>
    public class BankAccountValidationServiceEvents
    {
    }
}
