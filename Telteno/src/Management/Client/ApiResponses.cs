using Telteno.Capital.Models;
using Telteno.Core.Client;
using Telteno.Management.Models;

namespace Telteno.Management.Client
{
    /// <summary>
    /// The response of GetTerminalLogo.
    /// </summary>
    public interface IGetTerminalLogoApiResponse : IApiResponse, IOk<Logo>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of UpdateTerminalLogo.
    /// </summary>
    public interface IUpdateTerminalLogoApiResponse : IApiResponse, IOk<Logo>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of GetTerminalSettings.
    /// </summary>
    public interface IGetTerminalSettingsApiResponse : IApiResponse, IOk<TerminalSettings>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of UpdateTerminalSettings.
    /// </summary>
    public interface IUpdateTerminalSettingsApiResponse : IApiResponse, IOk<TerminalSettings>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of ListBillingEntities.
    /// </summary>
    public interface IListBillingEntitiesApiResponse : IApiResponse, IOk<BillingEntities>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of ListShippingLocations.
    /// </summary>
    public interface IListShippingLocationsApiResponse : IApiResponse, IOk<ShippingLocations>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of CreateShippingLocation.
    /// </summary>
    public interface ICreateShippingLocationApiResponse : IApiResponse, IOk<ShippingLocation>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of ListTerminalModels.
    /// </summary>
    public interface IListTerminalModelsApiResponse : IApiResponse, IOk<TerminalModels>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of ListTerminalProducts.
    /// </summary>
    public interface IListTerminalProductsApiResponse : IApiResponse, IOk<TerminalProducts>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of ListOrders.
    /// </summary>
    public interface IListOrdersApiResponse : IApiResponse, IOk<TerminalOrders>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of CreateOrder.
    /// </summary>
    public interface ICreateOrderApiResponse : IApiResponse, IOk<TerminalOrder>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of GetOrder.
    /// </summary>
    public interface IGetOrderApiResponse : IApiResponse, IOk<TerminalOrder>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of UpdateOrder.
    /// </summary>
    public interface IUpdateOrderApiResponse : IApiResponse, IOk<TerminalOrder>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of CancelOrder.
    /// </summary>
    public interface ICancelOrderApiResponse : IApiResponse, IOk<TerminalOrder>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }
}
