using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// The Manage Card PIN API; registered for dependency injection, with no operations written yet.
    /// </summary>
    public interface IManageCardPINService
    {
    }

    /// <summary>
    /// The Manage Card PIN API; registered for dependency injection, with no operations written yet.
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
    /// Events of <see cref="ManageCardPINService"/>; it has no operations yet.
    /// </summary>
    public class ManageCardPINServiceEvents
    {
    }
}
