/*
 * Exposes one success event and one error event for each of four document operations: delete, get,
 * update and upload for verification checks. Success events wrap the typed API response in
 * ApiResponseEventArgs, and error events wrap the exception in ExceptionEventArgs. The Execute
 * methods that raise them are internal, so outside code can subscribe but only code in this
 * assembly can fire them.
 */
using System;
using Telteno.Core.Client;

namespace Telteno.LegalEntityManagement.Services;

public class DocumentsServiceEvents
{
    public event EventHandler<ApiResponseEventArgs> OnDeleteDocument;

    public event EventHandler<ExceptionEventArgs> OnErrorDeleteDocument;

    /// <summary>
    /// If there are no subscribers, the null-conditional invoke does nothing. The sender given to
    /// handlers is this events object, not the service.
    /// </summary>
    internal void ExecuteOnDeleteDocument(DocumentsService.DeleteDocumentApiResponse apiResponse)
    {
        OnDeleteDocument?.Invoke(this, new ApiResponseEventArgs(apiResponse));
    }

    internal void ExecuteOnErrorDeleteDocument(Exception exception)
    {
        OnErrorDeleteDocument?.Invoke(this, new ExceptionEventArgs(exception));
    }

    public event EventHandler<ApiResponseEventArgs> OnGetDocument;

    public event EventHandler<ExceptionEventArgs> OnErrorGetDocument;

    /// <summary>
    /// Handlers run synchronously in subscription order, so an exception thrown by one reaches the
    /// caller of this method and skips any later handlers.
    /// </summary>
    internal void ExecuteOnGetDocument(DocumentsService.GetDocumentApiResponse apiResponse)
    {
        OnGetDocument?.Invoke(this, new ApiResponseEventArgs(apiResponse));
    }

    internal void ExecuteOnErrorGetDocument(Exception exception)
    {
        OnErrorGetDocument?.Invoke(this, new ExceptionEventArgs(exception));
    }

    public event EventHandler<ApiResponseEventArgs> OnUpdateDocument;

    public event EventHandler<ExceptionEventArgs> OnErrorUpdateDocument;

    internal void ExecuteOnUpdateDocument(DocumentsService.UpdateDocumentApiResponse apiResponse)
    {
        OnUpdateDocument?.Invoke(this, new ApiResponseEventArgs(apiResponse));
    }

    internal void ExecuteOnErrorUpdateDocument(Exception exception)
    {
        OnErrorUpdateDocument?.Invoke(this, new ExceptionEventArgs(exception));
    }

    public event EventHandler<ApiResponseEventArgs> OnUploadDocumentForVerificationChecks;

    public event EventHandler<ExceptionEventArgs> OnErrorUploadDocumentForVerificationChecks;

    internal void ExecuteOnUploadDocumentForVerificationChecks(DocumentsService.UploadDocumentForVerificationChecksApiResponse apiResponse)
    {
        OnUploadDocumentForVerificationChecks?.Invoke(this, new ApiResponseEventArgs(apiResponse));
    }

    /// <summary>
    /// The exception is only handed to subscribers and is never rethrown here.
    /// </summary>
    internal void ExecuteOnErrorUploadDocumentForVerificationChecks(Exception exception)
    {
        OnErrorUploadDocumentForVerificationChecks?.Invoke(this, new ExceptionEventArgs(exception));
    }
}
