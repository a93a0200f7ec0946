using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The client of the Manage Card PIN API, registered by AddManageCardPINService.
    /// </summary>
    public interface IManageCardPINService
    {
    }

    /// <summary>
    /// The client of the Manage Card PIN API, registered by AddManageCardPINService.
    /// </summary>
    public sealed class ManageCardPINService : IManageCardPINService, ITeltenoApiService
    {
        public HttpClient HttpClient { get; }

        public ManageCardPINServiceEvents? Events { get; }

        public ManageCardPINService(HttpClient httpClient, ManageCardPINServiceEvents? manageCardPINServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = manageCardPINServiceEvents;
        }
    }

    /// <summary>
    /// Events of <see cref="ManageCardPINService"/>.
    /// </summary>
    public class ManageCardPINServiceEvents
    {
    }
}
