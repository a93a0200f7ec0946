using System;
using Telteno.Core.Client;

namespace Telteno.Management.Services
{
    /// <summary>
    /// Each Get/Update call has a success event and an error event; raising goes only through the
    /// internal Execute methods, so subscribers can listen but cannot fire events themselves.
    /// </summary>
    public class TerminalSettingsCompanyLevelServiceEvents
    {
        /// <summary>
        /// Event when the API responds to GetTerminalLogo
        /// </summary>
        public event EventHandler<ApiResponseEventArgs>? OnGetTerminalLogo;
    
        /// <summary>
        /// Execute OnGetTerminalLogo
        /// </summary>
        internal void ExecuteOnGetTerminalLogo(TerminalSettingsCompanyLevelService.GetTerminalLogoApiResponse apiResponse)
        {
            // The null-conditional reads the delegate once, so a handler removed on another thread
            // between check and call cannot cause a null dereference; with no subscribers nothing
            // is raised and no args are allocated.
            OnGetTerminalLogo?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }
    

        /// <summary>
        /// Event when the API returns an error when trying to GetTerminalLogo
        /// </summary>
        public event EventHandler<ExceptionEventArgs>? OnErrorGetTerminalLogo;
    
        /// <summary>
        /// Runs handlers synchronously on the caller's thread, so an exception thrown by a handler
        /// reaches the code that reported the error.
        /// </summary>
        internal void ExecuteOnErrorGetTerminalLogo(Exception exception)
        {
            OnErrorGetTerminalLogo?.Invoke(this, new ExceptionEventArgs(exception));
        }

        /// <summary>
        /// Event when the API responds to GetTerminalSettings
        /// </summary>
        public event EventHandler<ApiResponseEventArgs>? OnGetTerminalSettings;
    
        /// <summary>
        /// Execute OnGetTerminalSettings
        /// </summary>
        internal void ExecuteOnGetTerminalSettings(TerminalSettingsCompanyLevelService.GetTerminalSettingsApiResponse apiResponse)
        {
            // Handlers receive the typed response wrapped as ApiResponseEventArgs and must cast it
            // back to GetTerminalSettingsApiResponse to read it.
            OnGetTerminalSettings?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }
    

        /// <summary>
        /// Event when the API returns an error when trying to GetTerminalSettings
        /// </summary>
        public event EventHandler<ExceptionEventArgs>? OnErrorGetTerminalSettings;
    
        /// <summary>
        /// With no subscriber the exception is dropped here, so callers needing the error must
        /// subscribe.
        /// </summary>
        internal void ExecuteOnErrorGetTerminalSettings(Exception exception)
        {
            OnErrorGetTerminalSettings?.Invoke(this, new ExceptionEventArgs(exception));
        }

        /// <summary>
        /// Event when the API responds to UpdateTerminalLogo
        /// </summary>
        public event EventHandler<ApiResponseEventArgs>? OnUpdateTerminalLogo;
    
        /// <summary>
        /// Execute OnUpdateTerminalLogo
        /// </summary>
        internal void ExecuteOnUpdateTerminalLogo(TerminalSettingsCompanyLevelService.UpdateTerminalLogoApiResponse apiResponse)
        {
            // Multicast handlers run in subscription order; if one throws, later handlers are
            // skipped.
            OnUpdateTerminalLogo?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }
    

        /// <summary>
        /// Event when the API returns an error when trying to UpdateTerminalLogo
        /// </summary>
        public event EventHandler<ExceptionEventArgs>? OnErrorUpdateTerminalLogo;
    
        internal void ExecuteOnErrorUpdateTerminalLogo(Exception exception)
        {
            OnErrorUpdateTerminalLogo?.Invoke(this, new ExceptionEventArgs(exception));
        }

        /// <summary>
        /// Event when the API responds to UpdateTerminalSettings
        /// </summary>
        public event EventHandler<ApiResponseEventArgs>? OnUpdateTerminalSettings;
    
        /// <summary>
        /// Execute OnUpdateTerminalSettings
        /// </summary>
        internal void ExecuteOnUpdateTerminalSettings(TerminalSettingsCompanyLevelService.UpdateTerminalSettingsApiResponse apiResponse)
        {
            OnUpdateTerminalSettings?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }
    

        /// <summary>
        /// Event when the API returns an error when trying to UpdateTerminalSettings
        /// </summary>
        public event EventHandler<ExceptionEventArgs>? OnErrorUpdateTerminalSettings;
    
        internal void ExecuteOnErrorUpdateTerminalSettings(Exception exception)
        {
            OnErrorUpdateTerminalSettings?.Invoke(this, new ExceptionEventArgs(exception));
        }
    }
}
