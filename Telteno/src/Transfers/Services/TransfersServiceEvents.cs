/*
 * Exposes a success event and an error event for each of six transfer operations, plus internal
 * methods that raise them. Code in the same assembly calls the matching Execute method with either
 * a typed response or an exception. Each method wraps that value in a new event-args object and
 * invokes the event, with this instance as sender.
 */
using Telteno.Core.Client;
using System;

namespace Telteno.Transfers.Services
{
    /// <summary>
    /// The only state is the handler lists behind its twelve events.
    /// </summary>
    public class TransfersServiceEvents
    {
        #region approveInitiatedTransfers
        /// <summary>
        /// Every success event here uses ApiResponseEventArgs, so handlers must know which event
        /// fired to interpret the response.
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnApproveInitiatedTransfers;
        public event EventHandler<ExceptionEventArgs> OnErrorApproveInitiatedTransfers;

        internal void ExecuteOnApproveInitiatedTransfers(TransfersService.ApproveInitiatedTransfersApiResponse apiResponse)
        {
            // The null-conditional call skips raising when no handler is attached, so the response
            // is silently dropped. Handlers run synchronously in subscription order, and one that
            // throws stops later handlers and passes the exception to this method's caller.
            OnApproveInitiatedTransfers?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorApproveInitiatedTransfers(Exception exception)
        {
            // The exception is handed to subscribers, not rethrown, so with no handler on the
            // error event the failure goes unreported.
            OnErrorApproveInitiatedTransfers?.Invoke(this, new ExceptionEventArgs(exception));
        }
        #endregion

        #region cancelInitiatedTransfers
        /// <summary>
        /// Same success and error pairing as the approve region, for cancellation.
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnCancelInitiatedTransfers;
        public event EventHandler<ExceptionEventArgs> OnErrorCancelInitiatedTransfers;

        internal void ExecuteOnCancelInitiatedTransfers(TransfersService.CancelInitiatedTransfersApiResponse apiResponse)
        {
            OnCancelInitiatedTransfers?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorCancelInitiatedTransfers(Exception exception)
        {
            OnErrorCancelInitiatedTransfers?.Invoke(this, new ExceptionEventArgs(exception));
        }
        #endregion

        #region getAllTransfers
        public event EventHandler<ApiResponseEventArgs> OnGetAllTransfers;
        public event EventHandler<ExceptionEventArgs> OnErrorGetAllTransfers;

        internal void ExecuteOnGetAllTransfers(TransfersService.GetAllTransfersApiResponse apiResponse)
        {
            // Raised the same way as the other success events, skipping silently when nothing is
            // attached.
            OnGetAllTransfers?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorGetAllTransfers(Exception exception)
        {
            OnErrorGetAllTransfers?.Invoke(this, new ExceptionEventArgs(exception));
        }
        #endregion

        #region getTransfer
        public event EventHandler<ApiResponseEventArgs> OnGetTransfer;
        public event EventHandler<ExceptionEventArgs> OnErrorGetTransfer;

        internal void ExecuteOnGetTransfer(TransfersService.GetTransferApiResponse apiResponse)
        {
            // A new args object is built on every call, so handlers never share args between
            // raises.
            OnGetTransfer?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorGetTransfer(Exception exception)
        {
            OnErrorGetTransfer?.Invoke(this, new ExceptionEventArgs(exception));
        }
        #endregion

        #region returnTransfer
        public event EventHandler<ApiResponseEventArgs> OnReturnTransfer;
        public event EventHandler<ExceptionEventArgs> OnErrorReturnTransfer;

        internal void ExecuteOnReturnTransfer(TransfersService.ReturnTransferApiResponse apiResponse)
        {
            // Runs handlers synchronously, so the caller waits until every handler returns.
            OnReturnTransfer?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorReturnTransfer(Exception exception)
        {
            OnErrorReturnTransfer?.Invoke(this, new ExceptionEventArgs(exception));
        }
        #endregion

        #region transferFunds
        public event EventHandler<ApiResponseEventArgs> OnTransferFunds;
        public event EventHandler<ExceptionEventArgs> OnErrorTransferFunds;

        internal void ExecuteOnTransferFunds(TransfersService.TransferFundsApiResponse apiResponse)
        {
            OnTransferFunds?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorTransferFunds(Exception exception)
        {
            // Like the other error raises, this does nothing unless a handler is attached.
            OnErrorTransferFunds?.Invoke(this, new ExceptionEventArgs(exception));
        }
        #endregion
    }
}
