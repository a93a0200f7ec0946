using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the Transfer Routes API, registered by AddTransferRoutesService.
    /// </summary>
    public interface ITransferRoutesService
    {
    }

    /// <summary>
    /// The client of the Transfer Routes API, registered by AddTransferRoutesService.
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
    /// Events of <see cref="TransferRoutesService"/>.
    /// </summary>
    public class TransferRoutesServiceEvents
    {
    }
}
