using System;
using Telteno.Core.Client;
using Telteno.Core.Options;
using Models = Telteno.BalancePlatform.Models;
using Telteno.BalancePlatform.Client;
using Telteno.Core;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Logging;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// Represents the API events for the Telteno IAuthorizedCardUsersService.
    /// </summary>
    public class AuthorizedCardUsersServiceEvents
    {
        /// <summary>
        /// OnCreateAuthorisedCardUsers Create an authorized user for a sweep  Creates an authorized card user to be added as a recipient of a sweep
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnCreateAuthorisedCardUsers;

        /// <summary>
        /// Internal so only code in this assembly can raise the event; handlers run synchronously
        /// on the caller's thread, in subscription order, before the call returns.
        /// </summary>
        internal void ExecuteOnCreateAuthorisedCardUsers(AuthorizedCardUsersService.CreateAuthorisedCardUsersApiResponse apiResponse)
        {
            // The null-conditional copies the delegate before invoking, so a subscriber removed on
            // another thread between the check and the call cannot cause a NullReferenceException;
            // with no subscribers nothing is allocated or raised.
            OnCreateAuthorisedCardUsers?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        /// <summary>
        /// OnErrorCreateAuthorisedCardUsers Create an authorized user for a sweep  Creates an authorized card user to be added as a recipient of a sweep
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorCreateAuthorisedCardUsers;

        /// <summary>
        /// Raised from the service when a create call throws; a handler that itself throws
        /// propagates back into that call, so subscribers should catch their own exceptions.
        /// </summary>
        internal void ExecuteOnErrorCreateAuthorisedCardUsers(Exception exception)
        {
            OnErrorCreateAuthorisedCardUsers?.Invoke(this, new ExceptionEventArgs(exception));
        }
        /// <summary>
        /// OnDeleteAuthorisedCardUsers Deletes an authorized user associated with a sweep  Deletes an authorized user associated with a sweep
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnDeleteAuthorisedCardUsers;

        /// <summary>
        /// The response is passed through as the base type inside ApiResponseEventArgs, so
        /// subscribers must cast to read delete-specific content.
        /// </summary>
        internal void ExecuteOnDeleteAuthorisedCardUsers(AuthorizedCardUsersService.DeleteAuthorisedCardUsersApiResponse apiResponse)
        {
            OnDeleteAuthorisedCardUsers?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        /// <summary>
        /// OnErrorDeleteAuthorisedCardUsers Deletes an authorized user associated with a sweep  Deletes an authorized user associated with a sweep
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorDeleteAuthorisedCardUsers;

        /// <summary>
        /// Each error event carries the original exception unwrapped; a failed call raises only the
        /// error event, never the matching success event.
        /// </summary>
        internal void ExecuteOnErrorDeleteAuthorisedCardUsers(Exception exception)
        {
            OnErrorDeleteAuthorisedCardUsers?.Invoke(this, new ExceptionEventArgs(exception));
        }
        /// <summary>
        /// OnGetAllAuthorisedCardUsers Returns a list of all authorized card users associated with a sweep  Returns a list of all authorized card users associated with a sweep
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnGetAllAuthorisedCardUsers;

        /// <summary>
        /// Same pattern as create: invoked once per completed list call with the typed response
        /// wrapped.
        /// </summary>
        internal void ExecuteOnGetAllAuthorisedCardUsers(AuthorizedCardUsersService.GetAllAuthorisedCardUsersApiResponse apiResponse)
        {
            OnGetAllAuthorisedCardUsers?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        /// <summary>
        /// OnErrorGetAllAuthorisedCardUsers Returns a list of all authorized card users associated with a sweep  Returns a list of all authorized card users associated with a sweep
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorGetAllAuthorisedCardUsers;

        internal void ExecuteOnErrorGetAllAuthorisedCardUsers(Exception exception)
        {
            OnErrorGetAllAuthorisedCardUsers?.Invoke(this, new ExceptionEventArgs(exception));
        }
        /// <summary>
        /// OnUpdateAuthorisedCardUsers Updates the sweep by adding authorized card users  Updates the list of authorized card users associated with a sweep
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnUpdateAuthorisedCardUsers;

        /// <summary>
        /// Update success and failure are separate events, so a subscriber needing both outcomes
        /// must attach to each.
        /// </summary>
        internal void ExecuteOnUpdateAuthorisedCardUsers(AuthorizedCardUsersService.UpdateAuthorisedCardUsersApiResponse apiResponse)
        {
            OnUpdateAuthorisedCardUsers?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        /// <summary>
        /// OnErrorUpdateAuthorisedCardUsers Updates the sweep by adding authorized card users  Updates the list of authorized card users associated with a sweep
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorUpdateAuthorisedCardUsers;

        /// <summary>
        /// Errors from update reach only this event's subscribers.
        /// </summary>
        internal void ExecuteOnErrorUpdateAuthorisedCardUsers(Exception exception)
        {
            OnErrorUpdateAuthorisedCardUsers?.Invoke(this, new ExceptionEventArgs(exception));
        }
    }
}
