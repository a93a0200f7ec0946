using System.Threading;
using System.Threading.Tasks;
using Telteno.Capital.Client;
using Telteno.Core.Client;

namespace Telteno.Capital.Services
{
    /// <summary>
    /// Grant offers: list an account holder's offers and read one.
    /// </summary>
    public interface IGrantOffersService
    {
        Task<IGetAllGrantOffersApiResponse> GetAllGrantOffersAsync(string accountHolderId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        Task<IGetGrantOfferApiResponse> GetGrantOfferAsync(string id, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);
    }
}
