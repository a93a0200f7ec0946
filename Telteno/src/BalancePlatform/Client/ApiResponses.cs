using Telteno.Capital.Models;
using Telteno.Core.Client;
using Telteno.BalancePlatform.Models;

namespace Telteno.BalancePlatform.Client
{
    /// <summary>
    /// The response of CreateTransactionRule.
    /// </summary>
    public interface ICreateTransactionRuleApiResponse : IApiResponse, IOk<TransactionRule>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of GetTransactionRule.
    /// </summary>
    public interface IGetTransactionRuleApiResponse : IApiResponse, IOk<TransactionRule>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of UpdateTransactionRule.
    /// </summary>
    public interface IUpdateTransactionRuleApiResponse : IApiResponse, IOk<TransactionRule>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of DeleteTransactionRule.
    /// </summary>
    public interface IDeleteTransactionRuleApiResponse : IApiResponse, IOk<TransactionRule>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of CreateWebhookSetting.
    /// </summary>
    public interface ICreateWebhookSettingApiResponse : IApiResponse, IOk<WebhookSetting>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of GetAllWebhookSettings.
    /// </summary>
    public interface IGetAllWebhookSettingsApiResponse : IApiResponse, IOk<WebhookSettings>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of GetWebhookSetting.
    /// </summary>
    public interface IGetWebhookSettingApiResponse : IApiResponse, IOk<WebhookSetting>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of UpdateWebhookSetting.
    /// </summary>
    public interface IUpdateWebhookSettingApiResponse : IApiResponse, IOk<WebhookSetting>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of DeleteWebhookSetting.
    /// </summary>
    public interface IDeleteWebhookSettingApiResponse : IApiResponse, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
        bool IsNoContent { get; }
    }

    /// <summary>
    /// The response of CreateAuthorisedCardUsers.
    /// </summary>
    public interface ICreateAuthorisedCardUsersApiResponse : IApiResponse, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
        bool IsNoContent { get; }
    }

    /// <summary>
    /// The response of GetAllAuthorisedCardUsers.
    /// </summary>
    public interface IGetAllAuthorisedCardUsersApiResponse : IApiResponse, IOk<AuthorisedCardUsers>, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
    }

    /// <summary>
    /// The response of UpdateAuthorisedCardUsers.
    /// </summary>
    public interface IUpdateAuthorisedCardUsersApiResponse : IApiResponse, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
        bool IsNoContent { get; }
    }

    /// <summary>
    /// The response of DeleteAuthorisedCardUsers.
    /// </summary>
    public interface IDeleteAuthorisedCardUsersApiResponse : IApiResponse, INotFound<DefaultErrorResponseEntity>, IUnprocessableContent<DefaultErrorResponseEntity>
    {
        bool IsNoContent { get; }
    }
}
