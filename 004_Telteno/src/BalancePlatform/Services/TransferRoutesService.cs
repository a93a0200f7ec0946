using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The Transfer Routes API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface ITransferRoutesService
    {
    }

    /// <summary>
    /// The Transfer Routes API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public sealed class TransferRoutesService : ITransferRoutesService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public TransferRoutesServiceEvents? Events { get; }

        public TransferRoutesService(HttpClient httpClient, TransferRoutesServiceEvents? transferRoutesServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = transferRoutesServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="TransferRoutesService"/>; it has no operations yet.
    /// </summary>
    public class TransferRoutesServiceEvents
    {
    }
}
