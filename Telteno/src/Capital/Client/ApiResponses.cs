using Telteno.Capital.Models;
using Telteno.Core.Client;

namespace Telteno.Capital.Client
{
    /// <summary>
    /// The response of GetAllGrantDisbursements.
    /// </summary>
    public interface IGetAllGrantDisbursementsApiResponse : IApiResponse, IOk<Disbursements>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of GetAllGrants.
    /// </summary>
    public interface IGetAllGrantsApiResponse : IApiResponse, IOk<Grants>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of GetGrant.
    /// </summary>
    public interface IGetGrantApiResponse : IApiResponse, IOk<Grant>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of GetGrantDisbursement.
    /// </summary>
    public interface IGetGrantDisbursementApiResponse : IApiResponse, IOk<Disbursement>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of RequestGrant.
    /// </summary>
    public interface IRequestGrantApiResponse : IApiResponse, IOk<Grant>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of UpdateGrantDisbursement.
    /// </summary>
    public interface IUpdateGrantDisbursementApiResponse : IApiResponse, IOk<Disbursement>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of GetGrantAccountInformation.
    /// </summary>
    public interface IGetGrantAccountInformationApiResponse : IApiResponse, IOk<GrantAccount>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of GetAllGrantOffers.
    /// </summary>
    public interface IGetAllGrantOffersApiResponse : IApiResponse, IOk<GrantOffers>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of GetGrantOffer.
    /// </summary>
    public interface IGetGrantOfferApiResponse : IApiResponse, IOk<GrantOffer>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }
}
