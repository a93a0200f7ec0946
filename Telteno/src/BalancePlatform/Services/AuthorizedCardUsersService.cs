/*
 * Wraps four HTTP calls on the authorised card users of one sweep under a balance account. POST
 * creates them, GET lists them, PATCH updates them and DELETE removes them, all on the same path
 * built from the two identifiers. Each method builds a fresh request from the shared HttpClient
 * base address, adds caller headers and the API key token, sends it, reads the whole body into a
 * string and wraps it in a nested response type named after the operation. Optional event hooks
 * receive the response on success, or the exception before it is rethrown. The response types
 * check the status code and deserialize the stored body only on demand, with Try variants that log
 * deserialization failures instead of throwing them.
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
    /// The authorised card users of a sweep: create, list, update and delete.
    /// </summary>
    public interface IAuthorizedCardUsersService
    {
        /// <summary>
        /// Serializes the model as the JSON body; a null model is sent as the JSON text null rather
        /// than an empty body.
        /// </summary>
        Task<ICreateAuthorisedCardUsersApiResponse> CreateAuthorisedCardUsersAsync(string balanceAccountId, string sweepId, AuthorisedCardUsers? authorisedCardUsers, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends no body; a 200 response carries the list, which the response type reads through Ok
        /// or TryDeserializeOkResponse.
        /// </summary>
        Task<IGetAllAuthorisedCardUsersApiResponse> GetAllAuthorisedCardUsersAsync(string balanceAccountId, string sweepId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends the whole model as the PATCH body, serialized with the same options as create.
        /// </summary>
        Task<IUpdateAuthorisedCardUsersApiResponse> UpdateAuthorisedCardUsersAsync(string balanceAccountId, string sweepId, AuthorisedCardUsers? authorisedCardUsers, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends no body; success is signalled by status alone, as the response type has no success
        /// body reader.
        /// </summary>
        Task<IDeleteAuthorisedCardUsersApiResponse> DeleteAuthorisedCardUsersAsync(string balanceAccountId, string sweepId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// The authorised card users of a sweep: create, list, update and delete.
    /// </summary>
    public sealed class AuthorizedCardUsersService : IAuthorizedCardUsersService, ITeltenoApiService
    {
        /// <summary>
        /// Default service address, used only when the injected HttpClient has no BaseAddress, and
        /// even then passed through ConstructHostUrl from the options rather than used as is.
        /// </summary>
        private const string BASE_URL = "https://balanceplatform-api-test.telteno.com/balancePlatform/v1";
        /// <summary>
        /// Taken once at construction; it serializes request bodies and is handed to every response
        /// object for later deserialization.
        /// </summary>
        private readonly JsonSerializerOptions _jsonSerializerOptions;

        /// <summary>
        /// Used on every call to create a logger typed to that call's response class; unlike Logger
        /// it gets no null fallback.
        /// </summary>
        public ILoggerFactory LoggerFactory { get; }

        public ILogger<AuthorizedCardUsersService> Logger { get; }

        /// <summary>
        /// Its BaseAddress supplies scheme, host, port and base path for every request; any query
        /// or fragment on the base address is not carried over.
        /// </summary>
        public HttpClient HttpClient { get; }

        /// <summary>
        /// Optional; when null no success or error hooks run, because every call site uses the
        /// null-conditional operator.
        /// </summary>
        public AuthorizedCardUsersServiceEvents? Events { get; }

        /// <summary>
        /// Asked for a token on every call rather than once, so each request carries whatever the
        /// provider returns at that moment.
        /// </summary>
        public ITokenProvider<ApiKeyToken> ApiKeyProvider { get; }

        /// <summary>
        /// Only jsonSerializerOptionsProvider and httpClient are always dereferenced here, plus
        /// teltenoOptionsProvider when the base address is empty; a null loggerFactory or
        /// apiKeyProvider is stored and only fails on the first call.
        /// </summary>
        public AuthorizedCardUsersService(TeltenoOptionsProvider teltenoOptionsProvider, ILogger<AuthorizedCardUsersService> logger, ILoggerFactory loggerFactory, HttpClient httpClient, JsonSerializerOptionsProvider jsonSerializerOptionsProvider, ITokenProvider<ApiKeyToken> apiKeyProvider, AuthorizedCardUsersServiceEvents? authorizedCardUsersServiceEvents = null)
        {
            _jsonSerializerOptions = jsonSerializerOptionsProvider.Options;
            LoggerFactory = loggerFactory;
            // Logger is never null afterwards, because a null argument is replaced by the no-op
            // NullLogger.
            Logger = logger ?? NullLogger<AuthorizedCardUsersService>.Instance;
            // The base address is set only when empty, so an address configured by the caller
            // wins. This mutates the injected client, and HttpClient rejects a BaseAddress change
            // once it has sent a request, so a shared client must arrive either configured or
            // unused.
            if (httpClient.BaseAddress == null)
            {
                httpClient.BaseAddress = new Uri(teltenoOptionsProvider.Options.ConstructHostUrl(BASE_URL));
            }
            HttpClient = httpClient;
            Events = authorizedCardUsersServiceEvents;
            ApiKeyProvider = apiKeyProvider;
        }

        /// <summary>
        /// Returns the wrapped response for whatever status comes back, since status codes are not
        /// turned into exceptions here; only transport, cancellation, serialization, token or hook
        /// failures throw.
        /// </summary>
        public async Task<ICreateAuthorisedCardUsersApiResponse> CreateAuthorisedCardUsersAsync(string balanceAccountId, string sweepId, AuthorisedCardUsers? authorisedCardUsers, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Created before the try but filled inside it, so failures while building the address
            // also reach the error hook.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                // The ! relies on the base address set or found at construction; if it was cleared
                // later, this throws inside the try and reaches the error hook.
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // Assigning Path escapes the template braces to %7B and %7D, which is why the
                // replacements below search for the escaped form. A base path of /api/v1 yields
                // /api/v1/balanceAccounts/%7BbalanceAccountId%7D/...; a root path of / yields the
                // template alone, avoiding a leading double slash.
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/balanceAccounts/{balanceAccountId}/sweeps/{sweepId}/authorisedCardUsers" : HttpClient.BaseAddress.AbsolutePath + "/balanceAccounts/{balanceAccountId}/sweeps/{sweepId}/authorisedCardUsers";
                // EscapeDataString escapes reserved characters in the id, so a / inside it does
                // not start a new path segment. With BA1 and SW2 the path ends
                // /balanceAccounts/BA1/sweeps/SW2/authorisedCardUsers.
                uriBuilder.Path = uriBuilder.Path.Replace("%7BbalanceAccountId%7D", Uri.EscapeDataString(balanceAccountId));
                uriBuilder.Path = uriBuilder.Path.Replace("%7BsweepId%7D", Uri.EscapeDataString(sweepId));

                // Caller headers go on first; the token, agent, library and accept headers are all
                // added after them.
                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // StringContent starts as text/plain; the content type chosen below replaces that
                // header.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(authorisedCardUsers, _jsonSerializerOptions));
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                // The Uri is read only after both replacements, so the request gets the filled
                // path, never the placeholders.
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                // Of the four calls, only create and update add these agent and library headers.
                httpRequestMessage.AddUserAgentToHeaders();
                httpRequestMessage.AddLibraryNameToHeader();
                httpRequestMessage.AddLibraryVersionToHeader();
                // Content must already be set here, because the content type lives on
                // Content.Headers; the header is only replaced when a type is selected.
                string? contentType = ClientUtils.SelectHeaderContentType(new string[] { "application/json" });
                if (contentType != null)
                    httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                // Accept is added rather than set, so an Accept value already put on by the
                // caller's headers stays alongside it.
                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Post;

                // Captured in UTC just before sending, so it excludes the time spent building the
                // request; it is passed on to the response.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                // A fresh logger is made on every call, so deserialization errors are logged under
                // the response class's category rather than the service's.
                ILogger<AuthorizedCardUsersService.CreateAuthorisedCardUsersApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<AuthorizedCardUsersService.CreateAuthorisedCardUsersApiResponse>();
                // The body is read fully into a string before the using declarations dispose the
                // response and request at method exit; later deserialization works from this
                // string, not from the response stream.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The path handed over is the unfilled template, not the request address, so every
                // call of this operation reports the same path.
                AuthorizedCardUsersService.CreateAuthorisedCardUsersApiResponse apiResponse = new AuthorizedCardUsersService.CreateAuthorisedCardUsersApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/balanceAccounts/{balanceAccountId}/sweeps/{sweepId}/authorisedCardUsers", requestedAt, _jsonSerializerOptions);
                // The hook runs inside the try, so an exception it throws also triggers the error
                // hook before being rethrown.
                Events?.ExecuteOnCreateAuthorisedCardUsers(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Catches every exception, including cancellation and transport errors; the bare
                // throw keeps the original stack trace after the hook has seen it.
                Events?.ExecuteOnErrorCreateAuthorisedCardUsers(e);
                throw;
            }
        }

        /// <summary>
        /// Lists the users with a GET; no content is attached, so no content type or agent and
        /// library headers are added.
        /// </summary>
        public async Task<IGetAllAuthorisedCardUsersApiResponse> GetAllAuthorisedCardUsersAsync(string balanceAccountId, string sweepId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Filled inside the try for the same reason as in create.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // Same path building as create: assigning Path escapes the braces, and the two
                // replacements fill them with escaped ids.
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/balanceAccounts/{balanceAccountId}/sweeps/{sweepId}/authorisedCardUsers" : HttpClient.BaseAddress.AbsolutePath + "/balanceAccounts/{balanceAccountId}/sweeps/{sweepId}/authorisedCardUsers";
                uriBuilder.Path = uriBuilder.Path.Replace("%7BbalanceAccountId%7D", Uri.EscapeDataString(balanceAccountId));
                uriBuilder.Path = uriBuilder.Path.Replace("%7BsweepId%7D", Uri.EscapeDataString(sweepId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // The token is added after the caller's headers, as in every call here.
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Get;

                // Marks the moment just before sending, as in create.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                // Logger category is the list response class, so its deserialization errors are
                // logged under that name.
                ILogger<AuthorizedCardUsersService.GetAllAuthorisedCardUsersApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<AuthorizedCardUsersService.GetAllAuthorisedCardUsersApiResponse>();
                // Read fully before the response is disposed at method exit, as in create.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                AuthorizedCardUsersService.GetAllAuthorisedCardUsersApiResponse apiResponse = new AuthorizedCardUsersService.GetAllAuthorisedCardUsersApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/balanceAccounts/{balanceAccountId}/sweeps/{sweepId}/authorisedCardUsers", requestedAt, _jsonSerializerOptions);
                // Inside the try, so a throwing hook also reaches the error hook.
                Events?.ExecuteOnGetAllAuthorisedCardUsers(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Reports any failure to the hook, then rethrows it unchanged.
                Events?.ExecuteOnErrorGetAllAuthorisedCardUsers(e);
                throw;
            }
        }

        /// <summary>
        /// Same steps as create, differing only in the PATCH method, the response type and the
        /// hooks called.
        /// </summary>
        public async Task<IUpdateAuthorisedCardUsersApiResponse> UpdateAuthorisedCardUsersAsync(string balanceAccountId, string sweepId, AuthorisedCardUsers? authorisedCardUsers, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Filled inside the try so address errors reach the error hook.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // Path assignment escapes the braces so the replacements below match.
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/balanceAccounts/{balanceAccountId}/sweeps/{sweepId}/authorisedCardUsers" : HttpClient.BaseAddress.AbsolutePath + "/balanceAccounts/{balanceAccountId}/sweeps/{sweepId}/authorisedCardUsers";
                uriBuilder.Path = uriBuilder.Path.Replace("%7BbalanceAccountId%7D", Uri.EscapeDataString(balanceAccountId));
                uriBuilder.Path = uriBuilder.Path.Replace("%7BsweepId%7D", Uri.EscapeDataString(sweepId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // Must precede the content type step, which writes to this content's headers.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(authorisedCardUsers, _jsonSerializerOptions));
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                httpRequestMessage.AddUserAgentToHeaders();
                httpRequestMessage.AddLibraryNameToHeader();
                httpRequestMessage.AddLibraryVersionToHeader();
                string? contentType = ClientUtils.SelectHeaderContentType(new string[] { "application/json" });
                if (contentType != null)
                    httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // PATCH sends the whole serialized model; nothing here builds a partial document.
                httpRequestMessage.Method = HttpMethod.Patch;

                // Taken right before sending and passed to the response.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<AuthorizedCardUsersService.UpdateAuthorisedCardUsersApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<AuthorizedCardUsersService.UpdateAuthorisedCardUsersApiResponse>();
                // Read into a string before disposal, as in the other calls.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                AuthorizedCardUsersService.UpdateAuthorisedCardUsersApiResponse apiResponse = new AuthorizedCardUsersService.UpdateAuthorisedCardUsersApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/balanceAccounts/{balanceAccountId}/sweeps/{sweepId}/authorisedCardUsers", requestedAt, _jsonSerializerOptions);
                // A throwing hook here also triggers the error hook.
                Events?.ExecuteOnUpdateAuthorisedCardUsers(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Hook first, then a rethrow that keeps the stack trace.
                Events?.ExecuteOnErrorUpdateAuthorisedCardUsers(e);
                throw;
            }
        }

        /// <summary>
        /// Removes the users with a DELETE and no body, so only the accept header is added on top
        /// of the caller's headers and the token.
        /// </summary>
        public async Task<IDeleteAuthorisedCardUsersApiResponse> DeleteAuthorisedCardUsersAsync(string balanceAccountId, string sweepId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Filled inside the try so address errors reach the error hook.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // Path assignment escapes the braces so the replacements below match.
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/balanceAccounts/{balanceAccountId}/sweeps/{sweepId}/authorisedCardUsers" : HttpClient.BaseAddress.AbsolutePath + "/balanceAccounts/{balanceAccountId}/sweeps/{sweepId}/authorisedCardUsers";
                uriBuilder.Path = uriBuilder.Path.Replace("%7BbalanceAccountId%7D", Uri.EscapeDataString(balanceAccountId));
                uriBuilder.Path = uriBuilder.Path.Replace("%7BsweepId%7D", Uri.EscapeDataString(sweepId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // No content is attached, so the request goes out without a body.
                httpRequestMessage.Method = HttpMethod.Delete;

                // Taken right before sending and passed to the response.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<AuthorizedCardUsersService.DeleteAuthorisedCardUsersApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<AuthorizedCardUsersService.DeleteAuthorisedCardUsersApiResponse>();
                // A 204 usually gives an empty string here, which is fine because no success body
                // is read.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                AuthorizedCardUsersService.DeleteAuthorisedCardUsersApiResponse apiResponse = new AuthorizedCardUsersService.DeleteAuthorisedCardUsersApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/balanceAccounts/{balanceAccountId}/sweeps/{sweepId}/authorisedCardUsers", requestedAt, _jsonSerializerOptions);
                // A throwing hook here also triggers the error hook.
                Events?.ExecuteOnDeleteAuthorisedCardUsers(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Hook first, then a rethrow that keeps the stack trace.
                Events?.ExecuteOnErrorDeleteAuthorisedCardUsers(e);
                throw;
            }
        }

        /// <summary>
        /// The response of CreateAuthorisedCardUsers.
        /// </summary>
        public class CreateAuthorisedCardUsersApiResponse : ApiResponse, ICreateAuthorisedCardUsersApiResponse
        {
            /// <summary>
            /// Made per call by the service; used only to log deserialization failures.
            /// </summary>
            public ILogger<CreateAuthorisedCardUsersApiResponse> Logger { get; }

            /// <summary>
            /// Hands the request, response, body string, path template, request time and serializer
            /// options to the base class, and keeps the typed logger.
            /// </summary>
            public CreateAuthorisedCardUsersApiResponse(ILogger<CreateAuthorisedCardUsersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Takes the body as a stream instead of a string; otherwise the same as the
            /// constructor above.
            /// </summary>
            public CreateAuthorisedCardUsersApiResponse(ILogger<CreateAuthorisedCardUsersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Create has no body reader for 204; this check is the whole success signal.
            /// </summary>
            public bool IsNoContent => HttpStatusCode.NoContent == StatusCode;

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Returns null without touching the body when the status is not 404. On 404 it
            /// deserializes the stored body, and a malformed body or a null RawContent throws.
            /// </summary>
            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                // A body of the JSON text null deserializes to null, so a 404 can still return
                // null here.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Returns true only for a 404 whose body yields a non-null entity. A wrong status or a
            /// null body returns false silently, while a parse error is logged and also returns
            /// false.
            /// </summary>
            public bool TryDeserializeNotFoundResponse([NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                // Cleared first so the out value is null whenever false is returned, even after an
                // exception.
                result = null;
                try
                {
                    result = NotFound();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.NotFound);
                }
                // Matches the NotNullWhen(true) promise: true is returned only when result is
                // non-null.
                return result != null;
            }

            /// <summary>
            /// UnprocessableEntity is 422; the property name uses the newer wording for the same
            /// code.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Same pattern as NotFound but for 422: null on any other status, otherwise the body
            /// is deserialized and may throw.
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
            /// Same contract as the not found variant: true only for a 422 with a non-null entity;
            /// parse errors are logged, not thrown.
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
            /// Logs the exception with the status as a structured code value; it is not rethrown,
            /// so callers see only false.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of GetAllAuthorisedCardUsers.
        /// </summary>
        public class GetAllAuthorisedCardUsersApiResponse : ApiResponse, IGetAllAuthorisedCardUsersApiResponse
        {
            /// <summary>
            /// Used only to log deserialization failures of this response.
            /// </summary>
            public ILogger<GetAllAuthorisedCardUsersApiResponse> Logger { get; }

            /// <summary>
            /// Stores the typed logger and passes everything else to the base class.
            /// </summary>
            public GetAllAuthorisedCardUsersApiResponse(ILogger<GetAllAuthorisedCardUsersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Stream-based counterpart of the constructor above.
            /// </summary>
            public GetAllAuthorisedCardUsersApiResponse(ILogger<GetAllAuthorisedCardUsersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Deserializes the body into the model only on 200 and returns null otherwise. The
            /// error readers do the same for their own codes, so for one response at most one
            /// reader can yield a value.
            /// </summary>
            public AuthorisedCardUsers? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // Malformed JSON throws from here; callers wanting no exception use
                // TryDeserializeOkResponse.
                return JsonSerializer.Deserialize<AuthorisedCardUsers>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// True only for a 200 whose body yields a non-null model; a body of null or a parse
            /// error gives false, and only the parse error is logged.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out AuthorisedCardUsers? result)
            {
                // Null on every false path, including after a caught exception.
                result = null;
                try
                {
                    result = Ok();
                }
                catch (Exception e)
                {
                    // Passes the 200 code so the log shows which reader failed.
                    OnDeserializationError(e, HttpStatusCode.OK);
                }
                return result != null;
            }

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Null unless the status is 404; then the body is deserialized and may throw.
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
            /// True only for a 404 with a non-null entity; parse errors are logged.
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
            /// Null unless the status is 422; then the body is deserialized and may throw.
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
            /// True only for a 422 with a non-null entity; parse errors are logged.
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
            /// Logs without rethrowing, so the Try methods end by returning false.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of UpdateAuthorisedCardUsers.
        /// </summary>
        public class UpdateAuthorisedCardUsersApiResponse : ApiResponse, IUpdateAuthorisedCardUsersApiResponse
        {
            /// <summary>
            /// Used only to log deserialization failures of this response.
            /// </summary>
            public ILogger<UpdateAuthorisedCardUsersApiResponse> Logger { get; }

            public UpdateAuthorisedCardUsersApiResponse(ILogger<UpdateAuthorisedCardUsersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Stream-based counterpart of the constructor above.
            /// </summary>
            public UpdateAuthorisedCardUsersApiResponse(ILogger<UpdateAuthorisedCardUsersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Update has no success body reader; a 204 is checked by status alone.
            /// </summary>
            public bool IsNoContent => HttpStatusCode.NoContent == StatusCode;

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Null unless the status is 404; then the body is deserialized and may throw.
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
            /// True only for a 404 with a non-null entity; parse errors are logged.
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
            /// Null unless the status is 422; then the body is deserialized and may throw.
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
            /// True only for a 422 with a non-null entity; parse errors are logged.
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
            /// Logs without rethrowing, so the Try methods end by returning false.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of DeleteAuthorisedCardUsers.
        /// </summary>
        public class DeleteAuthorisedCardUsersApiResponse : ApiResponse, IDeleteAuthorisedCardUsersApiResponse
        {
            /// <summary>
            /// Used only to log deserialization failures of this response.
            /// </summary>
            public ILogger<DeleteAuthorisedCardUsersApiResponse> Logger { get; }

            public DeleteAuthorisedCardUsersApiResponse(ILogger<DeleteAuthorisedCardUsersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Stream-based counterpart of the constructor above.
            /// </summary>
            public DeleteAuthorisedCardUsersApiResponse(ILogger<DeleteAuthorisedCardUsersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Delete has no success body reader; a 204 is checked by status alone.
            /// </summary>
            public bool IsNoContent => HttpStatusCode.NoContent == StatusCode;

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Null unless the status is 404; then the body is deserialized and may throw.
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
            /// True only for a 404 with a non-null entity; parse errors are logged.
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
            /// Null unless the status is 422; then the body is deserialized and may throw.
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
            /// True only for a 422 with a non-null entity; parse errors are logged.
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
            /// Logs without rethrowing, so the Try methods end by returning false.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }
    }
}
