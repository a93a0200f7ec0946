/*
 * Raises success and failure notifications for the four transaction-rule operations: create,
 * delete, get and update. Each operation has one public event for a typed API response and one for
 * an exception, each paired with an internal method that wraps its argument in event args and
 * raises the event with this object as sender.
 */
#nullable enable

using System;
using Telteno.BalancePlatform.Models;
using Telteno.Core.Client;
using Telteno.Core.Options;
using Microsoft.Extensions.Logging;

namespace Telteno.BalancePlatform.Services
{
    #region Events
    public class TransactionRulesServiceEvents
    {
        public event EventHandler<ApiResponseEventArgs>? OnCreateTransactionRule;
        public event EventHandler<ExceptionEventArgs>? OnErrorCreateTransactionRule;

        internal void ExecuteOnCreateTransactionRule(TransactionRulesService.CreateTransactionRuleApiResponse apiResponse)
        {
            // The null-conditional invoke reads the delegate once, so with no subscribers nothing
            // happens; handlers run synchronously in subscription order, and an exception thrown
            // by one skips the rest and reaches this method's caller.
            OnCreateTransactionRule?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorCreateTransactionRule(Exception exception)
        {
            // The exception is only wrapped and passed to handlers, never rethrown here, so
            // whether the failure is also surfaced elsewhere depends on the caller.
            OnErrorCreateTransactionRule?.Invoke(this, new ExceptionEventArgs(exception));
        }
        public event EventHandler<ApiResponseEventArgs>? OnDeleteTransactionRule;
        public event EventHandler<ExceptionEventArgs>? OnErrorDeleteTransactionRule;

        internal void ExecuteOnDeleteTransactionRule(TransactionRulesService.DeleteTransactionRuleApiResponse apiResponse)
        {
            // The delete response is wrapped in the same ApiResponseEventArgs type as create, so
            // handlers on every success event receive one shared args type.
            OnDeleteTransactionRule?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorDeleteTransactionRule(Exception exception)
        {
            OnErrorDeleteTransactionRule?.Invoke(this, new ExceptionEventArgs(exception));
        }
        public event EventHandler<ApiResponseEventArgs>? OnGetTransactionRule;
        public event EventHandler<ExceptionEventArgs>? OnErrorGetTransactionRule;

        internal void ExecuteOnGetTransactionRule(TransactionRulesService.GetTransactionRuleApiResponse apiResponse)
        {
            // Works like the create path.
            OnGetTransactionRule?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorGetTransactionRule(Exception exception)
        {
            OnErrorGetTransactionRule?.Invoke(this, new ExceptionEventArgs(exception));
        }
        public event EventHandler<ApiResponseEventArgs>? OnUpdateTransactionRule;
        public event EventHandler<ExceptionEventArgs>? OnErrorUpdateTransactionRule;

        internal void ExecuteOnUpdateTransactionRule(TransactionRulesService.UpdateTransactionRuleApiResponse apiResponse)
        {
            // Works like the create path, with the update response type.
            OnUpdateTransactionRule?.Invoke(this, new ApiResponseEventArgs(apiResponse));
        }

        internal void ExecuteOnErrorUpdateTransactionRule(Exception exception)
        {
            OnErrorUpdateTransactionRule?.Invoke(this, new ExceptionEventArgs(exception));
        }
    }
    #endregion
}
