using Telteno.Capital.Models;
using Telteno.Core.Client;
using Telteno.LegalEntityManagement.Models;

namespace Telteno.LegalEntityManagement.Client
{
    /// <summary>
    /// The response of UploadDocumentForVerificationChecks.
    /// </summary>
    public interface IUploadDocumentForVerificationChecksApiResponse : IApiResponse, IOk<Document>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of GetDocument.
    /// </summary>
    public interface IGetDocumentApiResponse : IApiResponse, IOk<Document>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of UpdateDocument.
    /// </summary>
    public interface IUpdateDocumentApiResponse : IApiResponse, IOk<Document>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of DeleteDocument.
    /// </summary>
    public interface IDeleteDocumentApiResponse : IApiResponse, IOk<Document>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of CreateTransferInstrument.
    /// </summary>
    public interface ICreateTransferInstrumentApiResponse : IApiResponse, IOk<TransferInstrument>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of GetTransferInstrument.
    /// </summary>
    public interface IGetTransferInstrumentApiResponse : IApiResponse, IOk<TransferInstrument>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of UpdateTransferInstrument.
    /// </summary>
    public interface IUpdateTransferInstrumentApiResponse : IApiResponse, IOk<TransferInstrument>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of DeleteTransferInstrument.
    /// </summary>
    public interface IDeleteTransferInstrumentApiResponse : IApiResponse, IOk<TransferInstrument>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }
}
