using System;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Telteno.Core.Client;

namespace Telteno.Capital.Services
{
    /// <summary>
    /// Contains the methods to configure the health events.
    /// </summary>
    public class GrantOffersServiceEvents
    {
        /// <summary>
        /// An event which fires when <see cref="GrantOffersService.GetAllGrantOffersAsync"/> receives a response from the Telteno API.
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnGetAllGrantOffers;

        /// <summary>
        /// An event which fires when <see cref="GrantOffersService.GetAllGrantOffersAsync" /> causes an error.
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorGetAllGrantOffers;

        /// <summary>
        /// The event is copied by the ?. read, so if a handler unsubscribes at the same time it
        /// cannot cause a null call. Handlers run synchronously on the caller's thread.
        /// </summary>
        internal void ExecuteOnGetAllGrantOffers(GrantOffersService.GetAllGrantOffersApiResponse apiResponse)
        {
            // A new args object is created on each call. With no subscribers, nothing is allocated
            // or invoked.
            OnGetAllGrantOffers?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        /// <summary>
        /// Called from the service's catch block just before the exception is rethrown. An
        /// exception thrown by a handler here replaces the original one.
        /// </summary>
        internal void ExecuteOnErrorGetAllGrantOffers(Exception exception)
        {
            OnErrorGetAllGrantOffers?.Invoke(this, new ExceptionEventArgs(exception));
        }
        
        /// <summary>
        /// An event which fires when <see cref="GrantOffersService.GetGrantOfferAsync"/> receives a response from the Telteno API.
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnGetGrantOffer;

        /// <summary>
        /// An event which fires when <see cref="GrantOffersService.GetGrantOfferAsync" /> causes an error.
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorGetGrantOffer;

        /// <summary>
        /// Same pattern as ExecuteOnGetAllGrantOffers, for the single-offer call.
        /// </summary>
        internal void ExecuteOnGetGrantOffer(GrantOffersService.GetGrantOfferApiResponse apiResponse)
        {
            OnGetGrantOffer?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        /// <summary>
        /// Same pattern as ExecuteOnErrorGetAllGrantOffers, for the single-offer call.
        /// </summary>
        internal void ExecuteOnErrorGetGrantOffer(Exception exception)
        {
            OnErrorGetGrantOffer?.Invoke(this, new ExceptionEventArgs(exception));
        }

    }
}
