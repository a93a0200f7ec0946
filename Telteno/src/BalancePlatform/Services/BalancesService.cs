/*
 * Sends create, list, read, update and delete requests for a balance platform's webhook settings
 * over one injected HttpClient, and wraps each answer in a typed response object. Each method
 * builds an absolute URI from the client's base address and a path template filled with escaped
 * identifiers, adds caller headers and the API-key token, sends, and reads the body as a string.
 * The optional events object hears of every answered request, whatever its status, and of every
 * exception before it is rethrown. The response classes expose 200, 404 and 422, or 204 for
 * delete, through typed accessors.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Telteno.Capital.Models;
using Telteno.Core.Auth;
using Telteno.Core.Client;
using Telteno.Core.Client.Extensions;
using Telteno.BalancePlatform.Client;
using Telteno.BalancePlatform.Models;

namespace Telteno.BalancePlatform.Services
{
    /// <summary>
    /// Webhook settings of a balance platform: create, list, read, update and delete.
    /// </summary>
    public interface IBalancesService
    {
        /// <summary>
        /// A null webhookSetting is still serialized and sent as the body.
        /// </summary>
        Task<ICreateWebhookSettingApiResponse> CreateWebhookSettingAsync(string balancePlatformId, string webhookId, WebhookSetting? webhookSetting, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Lists every setting of one webhook; the method takes no paging parameters.
        /// </summary>
        Task<IGetAllWebhookSettingsApiResponse> GetAllWebhookSettingsAsync(string balancePlatformId, string webhookId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Reads one setting, addressed by all three identifiers.
        /// </summary>
        Task<IGetWebhookSettingApiResponse> GetWebhookSettingAsync(string balancePlatformId, string webhookId, string settingId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sent as PATCH with the serialized setting as its body.
        /// </summary>
        Task<IUpdateWebhookSettingApiResponse> UpdateWebhookSettingAsync(string balancePlatformId, string webhookId, string settingId, WebhookSetting? webhookSetting, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Success is reported as 204 with no body, so its response type has no Ok accessor.
        /// </summary>
        Task<IDeleteWebhookSettingApiResponse> DeleteWebhookSettingAsync(string balancePlatformId, string webhookId, string settingId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Webhook settings of a balance platform: create, list, read, update and delete.
    /// </summary>
    public sealed class BalancesService : IBalancesService, ITeltenoApiService
    {
        /// <summary>
        /// The default base, used only when the injected HttpClient has no BaseAddress; it is
        /// passed through the options' ConstructHostUrl before use.
        /// </summary>
        private const string BASE_URL = "https://balanceplatform-api-test.telteno.com/balancePlatform/v1";
        /// <summary>
        /// Taken once from the injected provider and shared by request serialization and by every
        /// response's deserialization.
        /// </summary>
        private readonly JsonSerializerOptions _jsonSerializerOptions;

        public ILoggerFactory LoggerFactory { get; }

        public ILogger<BalancesService> Logger { get; }

        public HttpClient HttpClient { get; }

        /// <summary>
        /// Null when no events object was supplied; every notification below is null-conditional.
        /// </summary>
        public BalancesServiceEvents? Events { get; }

        /// <summary>
        /// Asked for a token on every request, not once at construction.
        /// </summary>
        public ITokenProvider<ApiKeyToken> ApiKeyProvider { get; }

        public BalancesService(TeltenoOptionsProvider teltenoOptionsProvider, ILogger<BalancesService> logger, ILoggerFactory loggerFactory, HttpClient httpClient, JsonSerializerOptionsProvider jsonSerializerOptionsProvider, ITokenProvider<ApiKeyToken> apiKeyProvider, BalancesServiceEvents? balancesServiceEvents = null)
        {
            _jsonSerializerOptions = jsonSerializerOptionsProvider.Options;
            LoggerFactory = loggerFactory;
            // Falls back to a no-op logger when null is passed.
            Logger = logger ?? NullLogger<BalancesService>.Instance;
            // A BaseAddress already set on the client is kept. Only an unset one is filled from
            // the options, so it is never null after construction.
            if (httpClient.BaseAddress == null)
            {
                httpClient.BaseAddress = new Uri(teltenoOptionsProvider.Options.ConstructHostUrl(BASE_URL));
            }
            HttpClient = httpClient;
            Events = balancesServiceEvents;
            ApiKeyProvider = apiKeyProvider;
        }

        public async Task<ICreateWebhookSettingApiResponse> CreateWebhookSettingAsync(string balancePlatformId, string webhookId, WebhookSetting? webhookSetting, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Created before the try but filled inside it, so failures while building the URI also
            // reach the error event.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                // Host, port and scheme are copied from the base address; a base address on port
                // 5080 over http gives port 5080 and scheme http.
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // When the base path is just "/", the template is used alone; otherwise it is
                // appended, so a base path of /v1 gives /v1/balancePlatforms/.... Assigning Path
                // escapes the braces, which is why the replacements look for %7B and %7D.
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/balancePlatforms/{balancePlatformId}/webhooks/{webhookId}/settings" : HttpClient.BaseAddress.AbsolutePath + "/balancePlatforms/{balancePlatformId}/webhooks/{webhookId}/settings";
                // Identifiers go through EscapeDataString, so a slash in an id becomes %2F and
                // cannot add a segment, and "BP 1" becomes BP%201.
                uriBuilder.Path = uriBuilder.Path.Replace("%7BbalancePlatformId%7D", Uri.EscapeDataString(balancePlatformId));
                uriBuilder.Path = uriBuilder.Path.Replace("%7BwebhookId%7D", Uri.EscapeDataString(webhookId));

                // Caller-supplied headers are added first, before the body and the token.
                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // Serializes with the shared options; a null setting becomes the text null, so a
                // body is always sent.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(webhookSetting, _jsonSerializerOptions));
                // Takes a fresh token from the provider for this request and puts it on the
                // request headers.
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                httpRequestMessage.AddUserAgentToHeaders();
                httpRequestMessage.AddLibraryNameToHeader();
                httpRequestMessage.AddLibraryVersionToHeader();
                // StringContent starts out as text/plain; when a type is selected, it is replaced
                // with application/json.
                string? contentType = ClientUtils.SelectHeaderContentType(new string[] { "application/json" });
                if (contentType != null)
                    httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                // The Accept header is added only when a value is selected.
                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // The method is set last; nothing above depends on it.
                httpRequestMessage.Method = HttpMethod.Post;

                // Taken just before sending and handed to the response, so it marks when the
                // request started, not when it was answered.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<BalancesService.CreateWebhookSettingApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<BalancesService.CreateWebhookSettingApiResponse>();
                // The whole body is read into a string while the using-declared response is still
                // alive. Both messages are disposed when this method returns.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The unfilled path template, not the concrete URI, is passed as the path.
                BalancesService.CreateWebhookSettingApiResponse apiResponse = new BalancesService.CreateWebhookSettingApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/balancePlatforms/{balancePlatformId}/webhooks/{webhookId}/settings", requestedAt, _jsonSerializerOptions);
                // Runs for every answered request, 404 and 422 included, because a non-success
                // status does not throw. An exception from a handler here falls into the catch and
                // also fires the error event.
                Events?.ExecuteOnCreateWebhookSetting(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Network failures, cancellation and URI errors reach the error event, then throw;
                // rethrows them with their original stack trace.
                Events?.ExecuteOnErrorCreateWebhookSetting(e);
                throw;
            }
        }

        /// <summary>
        /// Follows the same flow as create but without a body or content type: a GET carrying only
        /// the token, the caller headers and an Accept header.
        /// </summary>
        public async Task<IGetAllWebhookSettingsApiResponse> GetAllWebhookSettingsAsync(string balancePlatformId, string webhookId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/balancePlatforms/{balancePlatformId}/webhooks/{webhookId}/settings" : HttpClient.BaseAddress.AbsolutePath + "/balancePlatforms/{balancePlatformId}/webhooks/{webhookId}/settings";
                uriBuilder.Path = uriBuilder.Path.Replace("%7BbalancePlatformId%7D", Uri.EscapeDataString(balancePlatformId));
                uriBuilder.Path = uriBuilder.Path.Replace("%7BwebhookId%7D", Uri.EscapeDataString(webhookId));

                // With no body to serialize, the caller headers are followed directly by the
                // token.
                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // GET with no content, so no Content-Type header is set.
                httpRequestMessage.Method = HttpMethod.Get;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<BalancesService.GetAllWebhookSettingsApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<BalancesService.GetAllWebhookSettingsApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // Wraps the answer in the list response type, which deserializes into
                // WebhookSettings.
                BalancesService.GetAllWebhookSettingsApiResponse apiResponse = new BalancesService.GetAllWebhookSettingsApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/balancePlatforms/{balancePlatformId}/webhooks/{webhookId}/settings", requestedAt, _jsonSerializerOptions);
                // Reported even when the webhook is unknown and the answer is 404.
                Events?.ExecuteOnGetAllWebhookSettings(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Only thrown exceptions reach here; an error status returns normally through the
                // response.
                Events?.ExecuteOnErrorGetAllWebhookSettings(e);
                throw;
            }
        }

        /// <summary>
        /// Like the list call, but with the settingId segment appended to the template.
        /// </summary>
        public async Task<IGetWebhookSettingApiResponse> GetWebhookSettingAsync(string balancePlatformId, string webhookId, string settingId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/balancePlatforms/{balancePlatformId}/webhooks/{webhookId}/settings/{settingId}" : HttpClient.BaseAddress.AbsolutePath + "/balancePlatforms/{balancePlatformId}/webhooks/{webhookId}/settings/{settingId}";
                uriBuilder.Path = uriBuilder.Path.Replace("%7BbalancePlatformId%7D", Uri.EscapeDataString(balancePlatformId));
                uriBuilder.Path = uriBuilder.Path.Replace("%7BwebhookId%7D", Uri.EscapeDataString(webhookId));
                // Each replacement matches only its own escaped placeholder name, so the three
                // replacements could run in any order.
                uriBuilder.Path = uriBuilder.Path.Replace("%7BsettingId%7D", Uri.EscapeDataString(settingId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // The token is added after the caller headers, as in every method here.
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Get;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<BalancesService.GetWebhookSettingApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<BalancesService.GetWebhookSettingApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The template string passed here must match the one used to build the URI, since
                // the response records it as its path.
                BalancesService.GetWebhookSettingApiResponse apiResponse = new BalancesService.GetWebhookSettingApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/balancePlatforms/{balancePlatformId}/webhooks/{webhookId}/settings/{settingId}", requestedAt, _jsonSerializerOptions);
                Events?.ExecuteOnGetWebhookSetting(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Reports the failure and rethrows, so callers still see the exception.
                Events?.ExecuteOnErrorGetWebhookSetting(e);
                throw;
            }
        }

        /// <summary>
        /// Combines the three-identifier path of the read call with the body handling of the create
        /// call.
        /// </summary>
        public async Task<IUpdateWebhookSettingApiResponse> UpdateWebhookSettingAsync(string balancePlatformId, string webhookId, string settingId, WebhookSetting? webhookSetting, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/balancePlatforms/{balancePlatformId}/webhooks/{webhookId}/settings/{settingId}" : HttpClient.BaseAddress.AbsolutePath + "/balancePlatforms/{balancePlatformId}/webhooks/{webhookId}/settings/{settingId}";
                uriBuilder.Path = uriBuilder.Path.Replace("%7BbalancePlatformId%7D", Uri.EscapeDataString(balancePlatformId));
                uriBuilder.Path = uriBuilder.Path.Replace("%7BwebhookId%7D", Uri.EscapeDataString(webhookId));
                uriBuilder.Path = uriBuilder.Path.Replace("%7BsettingId%7D", Uri.EscapeDataString(settingId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // The whole setting object is serialized, with the same null handling as in
                // create.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(webhookSetting, _jsonSerializerOptions));
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                httpRequestMessage.AddUserAgentToHeaders();
                httpRequestMessage.AddLibraryNameToHeader();
                httpRequestMessage.AddLibraryVersionToHeader();
                // Replaces StringContent's default text/plain type when a content type is
                // selected.
                string? contentType = ClientUtils.SelectHeaderContentType(new string[] { "application/json" });
                if (contentType != null)
                    httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // PATCH, unlike create, which uses POST on the collection path.
                httpRequestMessage.Method = HttpMethod.Patch;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<BalancesService.UpdateWebhookSettingApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<BalancesService.UpdateWebhookSettingApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                BalancesService.UpdateWebhookSettingApiResponse apiResponse = new BalancesService.UpdateWebhookSettingApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/balancePlatforms/{balancePlatformId}/webhooks/{webhookId}/settings/{settingId}", requestedAt, _jsonSerializerOptions);
                // Fires after the response object exists, so handlers can inspect its status and
                // raw body.
                Events?.ExecuteOnUpdateWebhookSetting(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Reports the exception before rethrowing it.
                Events?.ExecuteOnErrorUpdateWebhookSetting(e);
                throw;
            }
        }

        /// <summary>
        /// Uses the same three-identifier path as read and update, with no body.
        /// </summary>
        public async Task<IDeleteWebhookSettingApiResponse> DeleteWebhookSettingAsync(string balancePlatformId, string webhookId, string settingId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/balancePlatforms/{balancePlatformId}/webhooks/{webhookId}/settings/{settingId}" : HttpClient.BaseAddress.AbsolutePath + "/balancePlatforms/{balancePlatformId}/webhooks/{webhookId}/settings/{settingId}";
                uriBuilder.Path = uriBuilder.Path.Replace("%7BbalancePlatformId%7D", Uri.EscapeDataString(balancePlatformId));
                uriBuilder.Path = uriBuilder.Path.Replace("%7BwebhookId%7D", Uri.EscapeDataString(webhookId));
                uriBuilder.Path = uriBuilder.Path.Replace("%7BsettingId%7D", Uri.EscapeDataString(settingId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // DELETE carries no content, so only the Accept header is negotiated.
                httpRequestMessage.Method = HttpMethod.Delete;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<BalancesService.DeleteWebhookSettingApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<BalancesService.DeleteWebhookSettingApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // Builds the delete response type, whose success case is a flag rather than a
                // body.
                BalancesService.DeleteWebhookSettingApiResponse apiResponse = new BalancesService.DeleteWebhookSettingApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/balancePlatforms/{balancePlatformId}/webhooks/{webhookId}/settings/{settingId}", requestedAt, _jsonSerializerOptions);
                // Runs for 204, 404 and 422 alike.
                Events?.ExecuteOnDeleteWebhookSetting(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Only exceptions arrive here, never error statuses.
                Events?.ExecuteOnErrorDeleteWebhookSetting(e);
                throw;
            }
        }

        /// <summary>
        /// The response of CreateWebhookSetting.
        /// </summary>
        public class CreateWebhookSettingApiResponse : ApiResponse, ICreateWebhookSettingApiResponse
        {
            /// <summary>
            /// Receives deserialization failures from the TryDeserialize methods.
            /// </summary>
            public ILogger<CreateWebhookSettingApiResponse> Logger { get; }

            /// <summary>
            /// The form the service uses: the body has already been read into a string.
            /// </summary>
            public CreateWebhookSettingApiResponse(ILogger<CreateWebhookSettingApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// An alternative form that takes the body as a stream; the service methods here always
            /// use the string form.
            /// </summary>
            public CreateWebhookSettingApiResponse(ILogger<CreateWebhookSettingApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// True only for 200; another 2xx such as 201 leaves IsOk false and makes Ok() return
            /// null.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Deserializes RawContent on every call with the service's options. It returns null
            /// for any other status and also for a body that is the JSON literal null, and throws
            /// JsonException on malformed JSON.
            /// </summary>
            public WebhookSetting? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<WebhookSetting>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Catches any exception from Ok(), logs it with the status, and returns true only for
            /// a non-null result. A wrong status therefore gives false without a log entry.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out WebhookSetting? result)
            {
                result = null;
                try
                {
                    result = Ok();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.OK);
                }
                return result != null;
            }

            /// <summary>
            /// True only for 404.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Shares the DefaultErrorResponseEntity shape with the 422 accessor, so the two are
            /// told apart only by status.
            /// </summary>
            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Returns false and logs when the 404 body cannot be deserialized.
            /// </summary>
            public bool TryDeserializeNotFoundResponse([NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                result = null;
                try
                {
                    result = NotFound();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.NotFound);
                }
                return result != null;
            }

            /// <summary>
            /// True only for 422.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Returns null unless the status is 422; otherwise it deserializes the error body.
            /// </summary>
            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Works like the other Try methods, but logs against UnprocessableEntity.
            /// </summary>
            public bool TryDeserializeUnprocessableContentResponse([NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                result = null;
                try
                {
                    result = UnprocessableContent();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.UnprocessableEntity);
                }
                return result != null;
            }

            /// <summary>
            /// Logs through a structured {code} placeholder filled with the status code.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of GetAllWebhookSettings.
        /// </summary>
        public class GetAllWebhookSettingsApiResponse : ApiResponse, IGetAllWebhookSettingsApiResponse
        {
            /// <summary>
            /// Used only when a TryDeserialize call fails.
            /// </summary>
            public ILogger<GetAllWebhookSettingsApiResponse> Logger { get; }

            /// <summary>
            /// Built by GetAllWebhookSettingsAsync from the body string.
            /// </summary>
            public GetAllWebhookSettingsApiResponse(ILogger<GetAllWebhookSettingsApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public GetAllWebhookSettingsApiResponse(ILogger<GetAllWebhookSettingsApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Compared against 200 alone.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Deserializes into WebhookSettings, the collection type, rather than WebhookSetting.
            /// </summary>
            public WebhookSettings? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<WebhookSettings>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Swallows exceptions from Ok() after logging them, so callers branch on the bool
            /// alone.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out WebhookSettings? result)
            {
                result = null;
                try
                {
                    result = Ok();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.OK);
                }
                return result != null;
            }

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Deserializes the 404 body only when the status matches; otherwise it returns null.
            /// </summary>
            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// True only when the status is 404 and the body yields a non-null entity.
            /// </summary>
            public bool TryDeserializeNotFoundResponse([NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                result = null;
                try
                {
                    result = NotFound();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.NotFound);
                }
                return result != null;
            }

            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Returns null for every status except 422.
            /// </summary>
            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Logs and returns false if the 422 body is malformed.
            /// </summary>
            public bool TryDeserializeUnprocessableContentResponse([NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                result = null;
                try
                {
                    result = UnprocessableContent();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.UnprocessableEntity);
                }
                return result != null;
            }

            /// <summary>
            /// Logs the exception and the status code for which deserialization failed.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of GetWebhookSetting.
        /// </summary>
        public class GetWebhookSettingApiResponse : ApiResponse, IGetWebhookSettingApiResponse
        {
            /// <summary>
            /// Receives errors from the TryDeserialize methods of a single-setting read.
            /// </summary>
            public ILogger<GetWebhookSettingApiResponse> Logger { get; }

            /// <summary>
            /// Takes the body already read as a string.
            /// </summary>
            public GetWebhookSettingApiResponse(ILogger<GetWebhookSettingApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public GetWebhookSettingApiResponse(ILogger<GetWebhookSettingApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// True only for 200.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Deserializes the body into a single WebhookSetting when the status is 200.
            /// </summary>
            public WebhookSetting? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<WebhookSetting>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Logs rather than throws when the body is malformed, and returns false.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out WebhookSetting? result)
            {
                result = null;
                try
                {
                    result = Ok();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.OK);
                }
                return result != null;
            }

            /// <summary>
            /// True only for 404; for example, an unknown settingId could produce this.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Deserializes the error body only for 404.
            /// </summary>
            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// True only for a 404 whose body deserializes to non-null.
            /// </summary>
            public bool TryDeserializeNotFoundResponse([NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                result = null;
                try
                {
                    result = NotFound();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.NotFound);
                }
                return result != null;
            }

            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Gives null unless the status is 422.
            /// </summary>
            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Catches and logs failures to read the 422 body.
            /// </summary>
            public bool TryDeserializeUnprocessableContentResponse([NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                result = null;
                try
                {
                    result = UnprocessableContent();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.UnprocessableEntity);
                }
                return result != null;
            }

            /// <summary>
            /// Logs through the same structured message as the other response types.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of UpdateWebhookSetting.
        /// </summary>
        public class UpdateWebhookSettingApiResponse : ApiResponse, IUpdateWebhookSettingApiResponse
        {
            /// <summary>
            /// Logs deserialization failures of the update response.
            /// </summary>
            public ILogger<UpdateWebhookSettingApiResponse> Logger { get; }

            /// <summary>
            /// Built by UpdateWebhookSettingAsync with the body string.
            /// </summary>
            public UpdateWebhookSettingApiResponse(ILogger<UpdateWebhookSettingApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public UpdateWebhookSettingApiResponse(ILogger<UpdateWebhookSettingApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Success is 200 alone.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Returns the setting as deserialized from the response body, or null for any other
            /// status.
            /// </summary>
            public WebhookSetting? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<WebhookSetting>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Returns false, after logging, when the 200 body cannot be deserialized.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out WebhookSetting? result)
            {
                result = null;
                try
                {
                    result = Ok();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.OK);
                }
                return result != null;
            }

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Null unless the status is 404.
            /// </summary>
            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// True only for a 404 with a non-null error entity.
            /// </summary>
            public bool TryDeserializeNotFoundResponse([NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                result = null;
                try
                {
                    result = NotFound();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.NotFound);
                }
                return result != null;
            }

            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Deserializes the 422 body into the shared error entity.
            /// </summary>
            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Logs and returns false when the 422 body is malformed.
            /// </summary>
            public bool TryDeserializeUnprocessableContentResponse([NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                result = null;
                try
                {
                    result = UnprocessableContent();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.UnprocessableEntity);
                }
                return result != null;
            }

            /// <summary>
            /// Records the exception together with the status it was deserializing.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of DeleteWebhookSetting.
        /// </summary>
        public class DeleteWebhookSettingApiResponse : ApiResponse, IDeleteWebhookSettingApiResponse
        {
            /// <summary>
            /// Logs deserialization failures of the error bodies only, since success has no body.
            /// </summary>
            public ILogger<DeleteWebhookSettingApiResponse> Logger { get; }

            /// <summary>
            /// Built by DeleteWebhookSettingAsync with the body string, which is empty on success.
            /// </summary>
            public DeleteWebhookSettingApiResponse(ILogger<DeleteWebhookSettingApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public DeleteWebhookSettingApiResponse(ILogger<DeleteWebhookSettingApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Success is 204 with no body, so there is only this flag and no Ok() accessor. A 200
            /// answer would match none of the flags.
            /// </summary>
            public bool IsNoContent => HttpStatusCode.NoContent == StatusCode;

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Deserializes the 404 body; returns null for any other status.
            /// </summary>
            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// True only for a 404 whose body deserializes to non-null.
            /// </summary>
            public bool TryDeserializeNotFoundResponse([NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                result = null;
                try
                {
                    result = NotFound();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.NotFound);
                }
                return result != null;
            }

            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Null unless the status is 422.
            /// </summary>
            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Catches, logs and returns false if the 422 body cannot be read.
            /// </summary>
            public bool TryDeserializeUnprocessableContentResponse([NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                result = null;
                try
                {
                    result = UnprocessableContent();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.UnprocessableEntity);
                }
                return result != null;
            }

            /// <summary>
            /// Logs the failure with the status code it was meant for.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }
    }
}
