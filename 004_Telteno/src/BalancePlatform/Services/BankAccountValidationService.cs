using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The Bank Account Validation API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IBankAccountValidationService
    {
    }

    /// <summary>
    /// The Bank Account Validation API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="BankAccountValidationService"/>; it has no operations yet.
    /// </summary>
    public class BankAccountValidationServiceEvents
    {
    }
}
