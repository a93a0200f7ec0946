/*
 * Raises notifications for terminal order calls. Each of ten operations has a success event that
 * carries its API response and an error event that carries an exception. Callers inside the
 * assembly use the internal Execute methods, which wrap the argument in ApiResponseEventArgs or
 * ExceptionEventArgs and raise the matching event with this instance as sender. The class holds no
 * state beyond the subscriber lists of its events.
 */
using System;
using Telteno.Core.Client;

namespace Telteno.Management.Services;

/// <summary>
/// Subscribers attach with += to the public events. Only code in this assembly can trigger them,
/// because every raising method is internal.
/// </summary>
public class TerminalOrdersMerchantLevelServiceEvents
{
    /// <summary>
    /// Every success event shares the ApiResponseEventArgs type, so a handler knows which operation
    /// it is seeing only from the event it subscribed to.
    /// </summary>
    public event EventHandler<ApiResponseEventArgs> OnCancelOrder;

    public event EventHandler<ExceptionEventArgs> OnErrorCancelOrder;

    internal void ExecuteOnCancelOrder(TerminalOrdersCompanyLevelService.CancelOrderApiResponse apiResponse)
    {
        // The null-conditional call makes raising a no-op when nothing is subscribed. With
        // subscribers, handlers run synchronously in subscription order, and an exception from one
        // stops the rest and reaches the caller of this method.
        OnCancelOrder?.Invoke(this, new ApiResponseEventArgs(apiResponse));
    }

    internal void ExecuteOnErrorCancelOrder(Exception exception)
    {
        // Nothing is rethrown here, so if no handler is subscribed to the error event, this class
        // reports the failure nowhere.
        OnErrorCancelOrder?.Invoke(this, new ExceptionEventArgs(exception));
    }
    /// <summary>
    /// This pair follows the same pattern as the cancel pair, and so does each pair below it.
    /// Adding an operation means adding both events and both Execute methods together.
    /// </summary>
    public event EventHandler<ApiResponseEventArgs> OnCreateOrder;

    public event EventHandler<ExceptionEventArgs> OnErrorCreateOrder;

    internal void ExecuteOnCreateOrder(TerminalOrdersCompanyLevelService.CreateOrderApiResponse apiResponse)
    {
        OnCreateOrder?.Invoke(this, new ApiResponseEventArgs(apiResponse));
    }

    internal void ExecuteOnErrorCreateOrder(Exception exception)
    {
        OnErrorCreateOrder?.Invoke(this, new ExceptionEventArgs(exception));
    }
    public event EventHandler<ApiResponseEventArgs> OnCreateShippingLocation;

    public event EventHandler<ExceptionEventArgs> OnErrorCreateShippingLocation;

    /// <summary>
    /// The parameter type fixes which response object can be raised through this event, even though
    /// handlers receive it only as ApiResponseEventArgs.
    /// </summary>
    internal void ExecuteOnCreateShippingLocation(TerminalOrdersCompanyLevelService.CreateShippingLocationApiResponse apiResponse)
    {
        OnCreateShippingLocation?.Invoke(this, new ApiResponseEventArgs(apiResponse));
    }

    internal void ExecuteOnErrorCreateShippingLocation(Exception exception)
    {
        OnErrorCreateShippingLocation?.Invoke(this, new ExceptionEventArgs(exception));
    }
    public event EventHandler<ApiResponseEventArgs> OnGetOrder;

    public event EventHandler<ExceptionEventArgs> OnErrorGetOrder;

    internal void ExecuteOnGetOrder(TerminalOrdersCompanyLevelService.GetOrderApiResponse apiResponse)
    {
        OnGetOrder?.Invoke(this, new ApiResponseEventArgs(apiResponse));
    }

    internal void ExecuteOnErrorGetOrder(Exception exception)
    {
        OnErrorGetOrder?.Invoke(this, new ExceptionEventArgs(exception));
    }
    /// <summary>
    /// List operations report their whole response in one event raise, not one raise per listed
    /// item.
    /// </summary>
    public event EventHandler<ApiResponseEventArgs> OnListBillingEntities;

    public event EventHandler<ExceptionEventArgs> OnErrorListBillingEntities;

    internal void ExecuteOnListBillingEntities(TerminalOrdersCompanyLevelService.ListBillingEntitiesApiResponse apiResponse)
    {
        OnListBillingEntities?.Invoke(this, new ApiResponseEventArgs(apiResponse));
    }

    internal void ExecuteOnErrorListBillingEntities(Exception exception)
    {
        OnErrorListBillingEntities?.Invoke(this, new ExceptionEventArgs(exception));
    }
    public event EventHandler<ApiResponseEventArgs> OnListOrders;

    public event EventHandler<ExceptionEventArgs> OnErrorListOrders;

    internal void ExecuteOnListOrders(TerminalOrdersCompanyLevelService.ListOrdersApiResponse apiResponse)
    {
        OnListOrders?.Invoke(this, new ApiResponseEventArgs(apiResponse));
    }

    internal void ExecuteOnErrorListOrders(Exception exception)
    {
        OnErrorListOrders?.Invoke(this, new ExceptionEventArgs(exception));
    }
    public event EventHandler<ApiResponseEventArgs> OnListShippingLocations;

    public event EventHandler<ExceptionEventArgs> OnErrorListShippingLocations;

    internal void ExecuteOnListShippingLocations(TerminalOrdersCompanyLevelService.ListShippingLocationsApiResponse apiResponse)
    {
        OnListShippingLocations?.Invoke(this, new ApiResponseEventArgs(apiResponse));
    }

    /// <summary>
    /// Failures of a list call reach only this error event, never the success event for the same
    /// operation.
    /// </summary>
    internal void ExecuteOnErrorListShippingLocations(Exception exception)
    {
        OnErrorListShippingLocations?.Invoke(this, new ExceptionEventArgs(exception));
    }
    public event EventHandler<ApiResponseEventArgs> OnListTerminalModels;

    public event EventHandler<ExceptionEventArgs> OnErrorListTerminalModels;

    internal void ExecuteOnListTerminalModels(TerminalOrdersCompanyLevelService.ListTerminalModelsApiResponse apiResponse)
    {
        OnListTerminalModels?.Invoke(this, new ApiResponseEventArgs(apiResponse));
    }

    internal void ExecuteOnErrorListTerminalModels(Exception exception)
    {
        OnErrorListTerminalModels?.Invoke(this, new ExceptionEventArgs(exception));
    }
    public event EventHandler<ApiResponseEventArgs> OnListTerminalProducts;

    public event EventHandler<ExceptionEventArgs> OnErrorListTerminalProducts;

    internal void ExecuteOnListTerminalProducts(TerminalOrdersCompanyLevelService.ListTerminalProductsApiResponse apiResponse)
    {
        OnListTerminalProducts?.Invoke(this, new ApiResponseEventArgs(apiResponse));
    }

    internal void ExecuteOnErrorListTerminalProducts(Exception exception)
    {
        OnErrorListTerminalProducts?.Invoke(this, new ExceptionEventArgs(exception));
    }
    /// <summary>
    /// This is the last operation pair, and it is the same as the others.
    /// </summary>
    public event EventHandler<ApiResponseEventArgs> OnUpdateOrder;

    public event EventHandler<ExceptionEventArgs> OnErrorUpdateOrder;

    internal void ExecuteOnUpdateOrder(TerminalOrdersCompanyLevelService.UpdateOrderApiResponse apiResponse)
    {
        OnUpdateOrder?.Invoke(this, new ApiResponseEventArgs(apiResponse));
    }

    /// <summary>
    /// Any exception thrown by an error handler propagates out of this method to the code that was
    /// reporting the original failure.
    /// </summary>
    internal void ExecuteOnErrorUpdateOrder(Exception exception)
    {
        OnErrorUpdateOrder?.Invoke(this, new ExceptionEventArgs(exception));
    }
}
