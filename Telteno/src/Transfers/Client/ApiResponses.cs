using Telteno.Capital.Models;
using Telteno.Core.Client;
using Telteno.Transfers.Models;

namespace Telteno.Transfers.Client
{
    /// <summary>
    /// The response of TransferFunds.
    /// </summary>
    public interface ITransferFundsApiResponse : IApiResponse, IOk<Transfer>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of GetAllTransfers.
    /// </summary>
    public interface IGetAllTransfersApiResponse : IApiResponse, IOk<TransferList>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of GetTransfer.
    /// </summary>
    public interface IGetTransferApiResponse : IApiResponse, IOk<Transfer>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of ReturnTransfer.
    /// </summary>
    public interface IReturnTransferApiResponse : IApiResponse, IOk<TransferReturn>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of ApproveInitiatedTransfers.
    /// </summary>
    public interface IApproveInitiatedTransfersApiResponse : IApiResponse, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
        bool IsNoContent { get; }
    }

    /// <summary>
    /// The response of CancelInitiatedTransfers.
    /// </summary>
    public interface ICancelInitiatedTransfersApiResponse : IApiResponse, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
        bool IsNoContent { get; }
    }
}
