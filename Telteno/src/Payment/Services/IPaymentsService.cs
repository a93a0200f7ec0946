/*
 * Declares the asynchronous calls of the payments service: a plain authorisation, two further
 * authorisation calls for the 3-D Secure flows, and two reads of authentication results. Each call
 * takes exactly one request model, then request options and a cancellation token. Both of these
 * default, so a call may pass the request alone, and each call returns its own response interface
 * type.
 */
using System.Threading;
using System.Threading.Tasks;
using Telteno.Core.Client;
using Telteno.Payment.Client;
using Telteno.Payment.Models;

namespace Telteno.Payment.Services
{
    /// <summary>
    /// Payments: authorise a payment, complete 3-D Secure and read its results.
    /// </summary>
    public interface IPaymentsService
    {
        Task<IAuthoriseApiResponse> AuthoriseAsync(PaymentRequest paymentRequest, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        Task<IAuthorise3dApiResponse> Authorise3dAsync(PaymentRequest3d paymentRequest3d, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        Task<IAuthorise3ds2ApiResponse> Authorise3ds2Async(PaymentRequest3ds2 paymentRequest3ds2, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        Task<IGetAuthenticationResultApiResponse> GetAuthenticationResultAsync(AuthenticationResultRequest authenticationResultRequest, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        Task<IRetrieve3ds2ResultApiResponse> Retrieve3ds2ResultAsync(ThreeDS2ResultRequest threeDS2ResultRequest, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);
    }
}
