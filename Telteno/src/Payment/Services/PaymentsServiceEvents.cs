using System;
using Telteno.Core.Client;

namespace Telteno.Payment.Services
{
    /// <summary>
    /// One success and one error event per operation of <see cref="PaymentsService"/>.
    /// </summary>
    public class PaymentsServiceEvents
    {
        /// <summary>
        /// Create an authorisation
        /// </summary>
        public event EventHandler<ApiResponseEventArgs>? OnAuthorise;

        /// <summary>
        /// Create an authorisation
        /// </summary>
        public event EventHandler<ExceptionEventArgs>? OnErrorAuthorise;

        internal void ExecuteOnAuthorise(PaymentsService.AuthoriseApiResponse apiResponse)
        {
            OnAuthorise?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorAuthorise(Exception exception)
        {
            OnErrorAuthorise?.Invoke(this, new ExceptionEventArgs(exception));
        }

        /// <summary>
        /// Complete a 3D Secure authorisation
        /// </summary>
        public event EventHandler<ApiResponseEventArgs>? OnAuthorise3d;

        /// <summary>
        /// Complete a 3D Secure authorisation
        /// </summary>
        public event EventHandler<ExceptionEventArgs>? OnErrorAuthorise3d;

        internal void ExecuteOnAuthorise3d(PaymentsService.Authorise3dApiResponse apiResponse)
        {
            OnAuthorise3d?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorAuthorise3d(Exception exception)
        {
            OnErrorAuthorise3d?.Invoke(this, new ExceptionEventArgs(exception));
        }

        /// <summary>
        /// Complete a 3D Secure 2 authorisation
        /// </summary>
        public event EventHandler<ApiResponseEventArgs>? OnAuthorise3ds2;

        /// <summary>
        /// Complete a 3D Secure 2 authorisation
        /// </summary>
        public event EventHandler<ExceptionEventArgs>? OnErrorAuthorise3ds2;

        internal void ExecuteOnAuthorise3ds2(PaymentsService.Authorise3ds2ApiResponse apiResponse)
        {
            OnAuthorise3ds2?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorAuthorise3ds2(Exception exception)
        {
            OnErrorAuthorise3ds2?.Invoke(this, new ExceptionEventArgs(exception));
        }

        /// <summary>
        /// Get the 3D Secure authentication result
        /// </summary>
        public event EventHandler<ApiResponseEventArgs>? OnGetAuthenticationResult;

        /// <summary>
        /// Get the 3D Secure authentication result
        /// </summary>
        public event EventHandler<ExceptionEventArgs>? OnErrorGetAuthenticationResult;

        internal void ExecuteOnGetAuthenticationResult(PaymentsService.GetAuthenticationResultApiResponse apiResponse)
        {
            OnGetAuthenticationResult?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorGetAuthenticationResult(Exception exception)
        {
            OnErrorGetAuthenticationResult?.Invoke(this, new ExceptionEventArgs(exception));
        }

        /// <summary>
        /// Get the 3D Secure 2 authentication result
        /// </summary>
        public event EventHandler<ApiResponseEventArgs>? OnRetrieve3ds2Result;

        /// <summary>
        /// Get the 3D Secure 2 authentication result
        /// </summary>
        public event EventHandler<ExceptionEventArgs>? OnErrorRetrieve3ds2Result;

        internal void ExecuteOnRetrieve3ds2Result(PaymentsService.Retrieve3ds2ResultApiResponse apiResponse)
        {
            OnRetrieve3ds2Result?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorRetrieve3ds2Result(Exception exception)
        {
            OnErrorRetrieve3ds2Result?.Invoke(this, new ExceptionEventArgs(exception));
        }
    }
}
