using System;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using Telteno.Core.Client;
using Telteno.Core.Options;
using Telteno.Capital.Models;
using System.Web;

namespace Telteno.Capital.Services
{
    /// <summary>
    /// Holds one success event and one error event per grant operation. Subscribers are invoked
    /// synchronously on the thread that raises them, so a slow or throwing handler delays or breaks
    /// the caller that fires the notification.
    /// </summary>
    public class GrantsServiceEvents
    {
        /// <summary>
        /// Get grant disbursements
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnGetAllGrantDisbursements;
        
        /// <summary>
        /// Get grant disbursements
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorGetAllGrantDisbursements;
        
        
        /// <summary>
        /// Executes after the request is made.
        /// </summary>
        internal void ExecuteOnGetAllGrantDisbursements(GrantsService.GetAllGrantDisbursementsApiResponse apiResponse)
        {
            // The null-conditional invoke reads the delegate once, so a handler removed on another
            // thread between the check and the call cannot cause a NullReferenceException; with no
            // subscribers nothing is allocated or raised.
            OnGetAllGrantDisbursements?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }
        
        /// <summary>
        /// Executes when an error occurs.
        /// </summary>
        internal void ExecuteOnErrorGetAllGrantDisbursements(Exception exception)
        {
            // The exception is passed through unchanged inside the event args; the error event
            // carries no response, and a handler that throws here replaces the original exception
            // seen by the caller.
            OnErrorGetAllGrantDisbursements?.Invoke(this, new ExceptionEventArgs(exception));
        }
        /// <summary>
        /// Get grants
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnGetAllGrants;
        
        /// <summary>
        /// Get grants
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorGetAllGrants;
        
        
        /// <summary>
        /// Executes after the request is made.
        /// </summary>
        internal void ExecuteOnGetAllGrants(GrantsService.GetAllGrantsApiResponse apiResponse)
        {
            // Handlers run in subscription order; if one throws, later handlers for this
            // notification are skipped.
            OnGetAllGrants?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }
        
        /// <summary>
        /// Executes when an error occurs.
        /// </summary>
        internal void ExecuteOnErrorGetAllGrants(Exception exception)
        {
            // With no subscribers the exception is simply not reported here; raising it is not a
            // substitute for propagating it to the caller.
            OnErrorGetAllGrants?.Invoke(this, new ExceptionEventArgs(exception));
        }
        /// <summary>
        /// Get a grant
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnGetGrant;
        
        /// <summary>
        /// Get a grant
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorGetGrant;
        
        
        /// <summary>
        /// Executes after the request is made.
        /// </summary>
        internal void ExecuteOnGetGrant(GrantsService.GetGrantApiResponse apiResponse)
        {
            // The args wrap the typed response as given, so every handler sees the same response
            // object and any change one handler makes is visible to the next.
            OnGetGrant?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }
        
        /// <summary>
        /// Executes when an error occurs.
        /// </summary>
        internal void ExecuteOnErrorGetGrant(Exception exception)
        {
            OnErrorGetGrant?.Invoke(this, new ExceptionEventArgs(exception));
        }
        /// <summary>
        /// Get a grant disbursement
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnGetGrantDisbursement;
        
        /// <summary>
        /// Get a grant disbursement
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorGetGrantDisbursement;
        
        
        /// <summary>
        /// Executes after the request is made.
        /// </summary>
        internal void ExecuteOnGetGrantDisbursement(GrantsService.GetGrantDisbursementApiResponse apiResponse)
        {
            // Success and error events for one operation are separate, so a subscriber wanting
            // both outcomes must attach to each.
            OnGetGrantDisbursement?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }
        
        /// <summary>
        /// Executes when an error occurs.
        /// </summary>
        internal void ExecuteOnErrorGetGrantDisbursement(Exception exception)
        {
            OnErrorGetGrantDisbursement?.Invoke(this, new ExceptionEventArgs(exception));
        }
        /// <summary>
        /// Request a grant
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnRequestGrant;
        
        /// <summary>
        /// Request a grant
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorRequestGrant;
        
        
        /// <summary>
        /// Executes after the request is made.
        /// </summary>
        internal void ExecuteOnRequestGrant(GrantsService.RequestGrantApiResponse apiResponse)
        {
            // Fired for a grant request; handlers receive the response, not the original request
            // body.
            OnRequestGrant?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }
        
        /// <summary>
        /// Executes when an error occurs.
        /// </summary>
        internal void ExecuteOnErrorRequestGrant(Exception exception)
        {
            OnErrorRequestGrant?.Invoke(this, new ExceptionEventArgs(exception));
        }
        /// <summary>
        /// Update grant disbursement
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnUpdateGrantDisbursement;
        
        /// <summary>
        /// Update grant disbursement
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorUpdateGrantDisbursement;
        
        
        /// <summary>
        /// Executes after the request is made.
        /// </summary>
        internal void ExecuteOnUpdateGrantDisbursement(GrantsService.UpdateGrantDisbursementApiResponse apiResponse)
        {
            // Any handler exception propagates out of this method to whichever code raised the
            // notification.
            OnUpdateGrantDisbursement?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }
        
        /// <summary>
        /// Executes when an error occurs.
        /// </summary>
        internal void ExecuteOnErrorUpdateGrantDisbursement(Exception exception)
        {
            OnErrorUpdateGrantDisbursement?.Invoke(this, new ExceptionEventArgs(exception));
        }
    }
}
