using Telteno.Core.Client;
using Telteno.Payment.Models;

namespace Telteno.Payment.Client
{
    /// <summary>
    /// The response of Authorise.
    /// </summary>
    public interface IAuthoriseApiResponse : IApiResponse, IOk<PaymentResult>, IBadRequest<ServiceError>, IUnauthorized<ServiceError>, IForbidden<ServiceError>, IUnprocessableContent<ServiceError>, IInternalServerError<ServiceError>
    {
    }

    /// <summary>
    /// The response of Authorise3d.
    /// </summary>
    public interface IAuthorise3dApiResponse : IApiResponse, IOk<PaymentResult>, IBadRequest<ServiceError>, IUnauthorized<ServiceError>, IForbidden<ServiceError>, IUnprocessableContent<ServiceError>, IInternalServerError<ServiceError>
    {
    }

    /// <summary>
    /// The response of Authorise3ds2.
    /// </summary>
    public interface IAuthorise3ds2ApiResponse : IApiResponse, IOk<PaymentResult>, IBadRequest<ServiceError>, IUnauthorized<ServiceError>, IForbidden<ServiceError>, IUnprocessableContent<ServiceError>, IInternalServerError<ServiceError>
    {
    }

    /// <summary>
    /// The response of GetAuthenticationResult.
    /// </summary>
    public interface IGetAuthenticationResultApiResponse : IApiResponse, IOk<AuthenticationResultResponse>, IBadRequest<ServiceError>, IUnauthorized<ServiceError>, IForbidden<ServiceError>, IUnprocessableContent<ServiceError>, IInternalServerError<ServiceError>
    {
    }

    /// <summary>
    /// The response of Retrieve3ds2Result.
    /// </summary>
    public interface IRetrieve3ds2ResultApiResponse : IApiResponse, IOk<ThreeDS2ResultResponse>, IBadRequest<ServiceError>, IUnauthorized<ServiceError>, IForbidden<ServiceError>, IUnprocessableContent<ServiceError>, IInternalServerError<ServiceError>
    {
    }
}
