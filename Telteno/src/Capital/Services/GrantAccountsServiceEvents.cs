using System;
using Telteno.Core.Client;

namespace Telteno.Capital.Services
{
    /// <summary>
    /// One success and one error event per operation of <see cref="GrantAccountsService"/>.
    /// </summary>
    public class GrantAccountsServiceEvents
    {
        /// <summary>
        /// Get Grant Account information
        /// </summary>
        public event EventHandler<ApiResponseEventArgs>? OnGetGrantAccountInformation;

        /// <summary>
        /// Get Grant Account information
        /// </summary>
        public event EventHandler<ExceptionEventArgs>? OnErrorGetGrantAccountInformation;

        internal void ExecuteOnGetGrantAccountInformation(GrantAccountsService.GetGrantAccountInformationApiResponse apiResponse)
        {
            OnGetGrantAccountInformation?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorGetGrantAccountInformation(Exception exception)
        {
            OnErrorGetGrantAccountInformation?.Invoke(this, new ExceptionEventArgs(exception));
        }
    }
}
