/*
 * Declares an async read of one grant account by id; request options default to null and the token
 * to none.
 */
using System.Threading;
using System.Threading.Tasks;
using Telteno.Capital.Client;
using Telteno.Core.Client;

namespace Telteno.Capital.Services
{
    /// <summary>
    /// Grant accounts: read a grant account.
    /// </summary>
    public interface IGrantAccountsService
    {
        Task<IGetGrantAccountInformationApiResponse> GetGrantAccountInformationAsync(string id, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);
    }
}
