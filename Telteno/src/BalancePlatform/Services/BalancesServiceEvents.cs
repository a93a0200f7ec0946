using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using Telteno.BalancePlatform.Client;
using Telteno.BalancePlatform.Models;
using Telteno.Core.Client;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// Represents the events that can be triggered by the Balances service operations.
    /// These events are used to signal the success or failure of API calls.
    /// </summary>
    public class BalancesServiceEvents
    {
        /// <summary>
        /// Occurs when the <see cref="BalancesService.CreateWebhookSetting"/> operation is successfully completed.
        /// This event carries the API response details in <see cref="ApiResponseEventArgs"/>.
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnCreateWebhookSetting;

        /// <summary>
        /// Occurs when an error is encountered during the <see cref="BalancesService.CreateWebhookSetting"/> operation.
        /// This event carries exception details in <see cref="ExceptionEventArgs"/>, aiding in identifying and troubleshooting API failures.
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorCreateWebhookSetting;

        /// <summary>
        /// Raises OnCreateWebhookSetting with the response wrapped in ApiResponseEventArgs; the
        /// sender is this events object, not the service that made the call.
        /// </summary>
        internal void ExecuteOnCreateWebhookSetting(BalancesService.CreateWebhookSettingApiResponse apiResponse)
        {
            // The null-conditional Invoke reads the delegate once, so a handler unsubscribing on
            // another thread between the check and the call cannot cause a NullReferenceException;
            // with no subscribers the call does nothing.
            OnCreateWebhookSetting?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        /// <summary>
        /// Raises OnErrorCreateWebhookSetting with the failure; the exception is passed to handlers
        /// as it is and is not rethrown here.
        /// </summary>
        internal void ExecuteOnErrorCreateWebhookSetting(Exception exception)
        {
            // Handlers run in subscription order on the calling thread, and an exception thrown by
            // one stops the rest and propagates to the caller of this method.
            OnErrorCreateWebhookSetting?.Invoke(this, new ExceptionEventArgs(exception));
        }

        /// <summary>
        /// Occurs when the <see cref="BalancesService.DeleteWebhookSetting"/> operation is successfully completed.
        /// This event carries the API response details in <see cref="ApiResponseEventArgs"/>.
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnDeleteWebhookSetting;

        /// <summary>
        /// Occurs when an error is encountered during the <see cref="BalancesService.DeleteWebhookSetting"/> operation.
        /// This event carries exception details in <see cref="ExceptionEventArgs"/>, aiding in identifying and troubleshooting API failures.
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorDeleteWebhookSetting;

        /// <summary>
        /// Success path for DeleteWebhookSetting; it follows the same pattern as the create pair,
        /// so any change there should be mirrored here.
        /// </summary>
        internal void ExecuteOnDeleteWebhookSetting(BalancesService.DeleteWebhookSettingApiResponse apiResponse)
        {
            OnDeleteWebhookSetting?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        /// <summary>
        /// Failure path for DeleteWebhookSetting; it raises only the error event and never the
        /// success event.
        /// </summary>
        internal void ExecuteOnErrorDeleteWebhookSetting(Exception exception)
        {
            OnErrorDeleteWebhookSetting?.Invoke(this, new ExceptionEventArgs(exception));
        }

        /// <summary>
        /// Occurs when the <see cref="BalancesService.GetAllWebhookSettings"/> operation is successfully completed.
        /// This event carries the API response details in <see cref="ApiResponseEventArgs"/>.
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnGetAllWebhookSettings;

        /// <summary>
        /// Occurs when an error is encountered during the <see cref="BalancesService.GetAllWebhookSettings"/> operation.
        /// This event carries exception details in <see cref="ExceptionEventArgs"/>, aiding in identifying and troubleshooting API failures.
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorGetAllWebhookSettings;

        /// <summary>
        /// Success path for GetAllWebhookSettings; the listing response reaches handlers only
        /// through ApiResponseEventArgs.
        /// </summary>
        internal void ExecuteOnGetAllWebhookSettings(BalancesService.GetAllWebhookSettingsApiResponse apiResponse)
        {
            OnGetAllWebhookSettings?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        /// <summary>
        /// Failure path for GetAllWebhookSettings.
        /// </summary>
        internal void ExecuteOnErrorGetAllWebhookSettings(Exception exception)
        {
            OnErrorGetAllWebhookSettings?.Invoke(this, new ExceptionEventArgs(exception));
        }

        /// <summary>
        /// Occurs when the <see cref="BalancesService.GetWebhookSetting"/> operation is successfully completed.
        /// This event carries the API response details in <see cref="ApiResponseEventArgs"/>.
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnGetWebhookSetting;

        /// <summary>
        /// Occurs when an error is encountered during the <see cref="BalancesService.GetWebhookSetting"/> operation.
        /// This event carries exception details in <see cref="ExceptionEventArgs"/>, aiding in identifying and troubleshooting API failures.
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorGetWebhookSetting;

        /// <summary>
        /// Success path for GetWebhookSetting, which fetches a single setting.
        /// </summary>
        internal void ExecuteOnGetWebhookSetting(BalancesService.GetWebhookSettingApiResponse apiResponse)
        {
            OnGetWebhookSetting?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        /// <summary>
        /// Failure path for GetWebhookSetting.
        /// </summary>
        internal void ExecuteOnErrorGetWebhookSetting(Exception exception)
        {
            OnErrorGetWebhookSetting?.Invoke(this, new ExceptionEventArgs(exception));
        }

        /// <summary>
        /// Occurs when the <see cref="BalancesService.UpdateWebhookSetting"/> operation is successfully completed.
        /// This event carries the API response details in <see cref="ApiResponseEventArgs"/>.
        /// </summary>
        public event EventHandler<ApiResponseEventArgs> OnUpdateWebhookSetting;

        /// <summary>
        /// Occurs when an error is encountered during the <see cref="BalancesService.UpdateWebhookSetting"/> operation.
        /// This event carries exception details in <see cref="ExceptionEventArgs"/>, aiding in identifying and troubleshooting API failures.
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnErrorUpdateWebhookSetting;

        /// <summary>
        /// Success path for UpdateWebhookSetting.
        /// </summary>
        internal void ExecuteOnUpdateWebhookSetting(BalancesService.UpdateWebhookSettingApiResponse apiResponse)
        {
            OnUpdateWebhookSetting?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        /// <summary>
        /// Failure path for UpdateWebhookSetting; these raisers are internal, so only code in this
        /// assembly can raise the events, while outside code can only subscribe.
        /// </summary>
        internal void ExecuteOnErrorUpdateWebhookSetting(Exception exception)
        {
            OnErrorUpdateWebhookSetting?.Invoke(this, new ExceptionEventArgs(exception));
        }
    }
}
