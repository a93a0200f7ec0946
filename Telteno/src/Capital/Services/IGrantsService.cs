/*
 * Declares the async grant calls: requesting a grant, listing grants by counterparty account
 * holder, reading one grant or its disbursements, and updating a disbursement. Each call returns
 * its own response interface and takes optional request options and a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Telteno.Capital.Client;
using Telteno.Capital.Models;
using Telteno.Core.Client;

namespace Telteno.Capital.Services
{
    /// <summary>
    /// Grants: request a grant, read grants and their disbursements, update a disbursement.
    /// </summary>
    public interface IGrantsService
    {
        Task<IGetAllGrantDisbursementsApiResponse> GetAllGrantDisbursementsAsync(string grantId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        Task<IGetAllGrantsApiResponse> GetAllGrantsAsync(string counterpartyAccountHolderId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        Task<IGetGrantApiResponse> GetGrantAsync(string grantId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        Task<IGetGrantDisbursementApiResponse> GetGrantDisbursementAsync(string grantId, string disbursementId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// The grant body is nullable, so the signature allows a call with no GrantInfo.
        /// </summary>
        Task<IRequestGrantApiResponse> RequestGrantAsync(GrantInfo? grantInfo, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes both ids plus a nullable update body; the signature allows a null body.
        /// </summary>
        Task<IUpdateGrantDisbursementApiResponse> UpdateGrantDisbursementAsync(string grantId, string disbursementId, DisbursementInfoUpdate? disbursementInfoUpdate, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);
    }
}
