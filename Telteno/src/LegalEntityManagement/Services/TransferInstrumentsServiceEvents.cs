/*
 * Publishes success and error events for four transfer instrument operations: create, delete, get
 * and update. Each operation has a pair of public events plus internal raise methods, so only code
 * in the same assembly can fire them. A success raiser wraps the typed API response in
 * ApiResponseEventArgs, and an error raiser wraps the exception in ExceptionEventArgs. Handlers
 * always receive this events object as sender.
 */
using System;
using Telteno.Core.Client;

namespace Telteno.LegalEntityManagement.Services
{
    /// <summary>
    /// Class for events of TransferInstrumentsService
    /// </summary>
    public class TransferInstrumentsServiceEvents
    {
        public event EventHandler<ApiResponseEventArgs> OnCreateTransferInstrument;

        public event EventHandler<ExceptionEventArgs> OnErrorCreateTransferInstrument;

        /// <summary>
        /// The null-conditional call reads the delegate once, so raising with no subscribers does
        /// nothing. If a handler throws, later handlers are skipped and the exception reaches the
        /// caller.
        /// </summary>
        internal void ExecuteOnCreateTransferInstrument(TransferInstrumentsService.CreateTransferInstrumentApiResponse apiResponse)
        {
            OnCreateTransferInstrument?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        /// <summary>
        /// This only notifies subscribers; it neither rethrows nor swallows the exception for the
        /// caller.
        /// </summary>
        internal void ExecuteOnErrorCreateTransferInstrument(Exception exception)
        {
            OnErrorCreateTransferInstrument?.Invoke(this, new ExceptionEventArgs(exception));
        }

        public event EventHandler<ApiResponseEventArgs> OnDeleteTransferInstrument;

        public event EventHandler<ExceptionEventArgs> OnErrorDeleteTransferInstrument;

        internal void ExecuteOnDeleteTransferInstrument(TransferInstrumentsService.DeleteTransferInstrumentApiResponse apiResponse)
        {
            OnDeleteTransferInstrument?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorDeleteTransferInstrument(Exception exception)
        {
            OnErrorDeleteTransferInstrument?.Invoke(this, new ExceptionEventArgs(exception));
        }

        public event EventHandler<ApiResponseEventArgs> OnGetTransferInstrument;

        public event EventHandler<ExceptionEventArgs> OnErrorGetTransferInstrument;

        internal void ExecuteOnGetTransferInstrument(TransferInstrumentsService.GetTransferInstrumentApiResponse apiResponse)
        {
            OnGetTransferInstrument?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorGetTransferInstrument(Exception exception)
        {
            OnErrorGetTransferInstrument?.Invoke(this, new ExceptionEventArgs(exception));
        }

        public event EventHandler<ApiResponseEventArgs> OnUpdateTransferInstrument;

        public event EventHandler<ExceptionEventArgs> OnErrorUpdateTransferInstrument;

        /// <summary>
        /// Update uses the same pairing. Its failures reach only OnErrorUpdateTransferInstrument
        /// and never OnUpdateTransferInstrument, so subscribers need both events to see every
        /// outcome.
        /// </summary>
        internal void ExecuteOnUpdateTransferInstrument(TransferInstrumentsService.UpdateTransferInstrumentApiResponse apiResponse)
        {
            OnUpdateTransferInstrument?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorUpdateTransferInstrument(Exception exception)
        {
            OnErrorUpdateTransferInstrument?.Invoke(this, new ExceptionEventArgs(exception));
        }
    }
}
