/*
 * Sends HTTP GET and PATCH requests for a company's terminal logo and terminal settings, and wraps
 * each reply in a typed response object. Each service method builds an absolute URI from the
 * HttpClient's base address plus a company path. It then attaches caller headers, the API key
 * token and JSON headers, sends the request, and reads the whole body into a string. If an events
 * object was supplied, its success hook is raised before the response is returned. Any exception,
 * including one thrown by that hook, raises the matching error hook and is rethrown. The nested
 * response classes keep the raw body and decode it only on demand, with one accessor pair per
 * expected status (200, 404, 422).
 */
using System;
using System.Collections.Specialized;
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
using Telteno.Management.Client;
using Telteno.Management.Models;

namespace Telteno.Management.Services
{
    /// <summary>
    /// Terminal logos and settings at company level: read and update.
    /// </summary>
    public interface ITerminalSettingsCompanyLevelService
    {
        /// <summary>
        /// Reads the logo of one company; a null model leaves the model query parameter off the
        /// request entirely.
        /// </summary>
        Task<IGetTerminalLogoApiResponse> GetTerminalLogoAsync(string companyId, string? model, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends the logo as a JSON PATCH body to the same path the read uses; a null logo is still
        /// serialized and sent.
        /// </summary>
        Task<IUpdateTerminalLogoApiResponse> UpdateTerminalLogoAsync(string companyId, string? model, Logo? logo, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Reads the terminal settings of one company; this call takes no query parameters.
        /// </summary>
        Task<IGetTerminalSettingsApiResponse> GetTerminalSettingsAsync(string companyId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends the settings as a JSON PATCH body; the reply's status decides which typed accessor
        /// on the response yields data.
        /// </summary>
        Task<IUpdateTerminalSettingsApiResponse> UpdateTerminalSettingsAsync(string companyId, TerminalSettings? terminalSettings, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Terminal logos and settings at company level: read and update.
    /// </summary>
    public sealed class TerminalSettingsCompanyLevelService : ITerminalSettingsCompanyLevelService, ITeltenoApiService
    {
        /// <summary>
        /// Used only when the injected HttpClient has no base address; it is then passed through
        /// ConstructHostUrl from the options provider and becomes that address.
        /// </summary>
        private const string BASE_URL = "https://management-test.telteno.com/management/v1";
        /// <summary>
        /// Taken once from the provider and given to every response object, so request bodies and
        /// replies use the same JSON settings.
        /// </summary>
        private readonly JsonSerializerOptions _jsonSerializerOptions;

        public ILoggerFactory LoggerFactory { get; }

        public ILogger<TerminalSettingsCompanyLevelService> Logger { get; }

        public HttpClient HttpClient { get; }

        /// <summary>
        /// Optional; every call invokes it null-conditionally, so a service built without events
        /// sends the same requests and simply raises no hooks.
        /// </summary>
        public TerminalSettingsCompanyLevelServiceEvents? Events { get; }

        /// <summary>
        /// Asked for a token on every request rather than once, so each call uses whatever the
        /// provider returns at that moment.
        /// </summary>
        public ITokenProvider<ApiKeyToken> ApiKeyProvider { get; }

        /// <summary>
        /// The only side effect is on the shared HttpClient, whose BaseAddress is filled in when
        /// missing; every method later relies on that through its null-forgiving BaseAddress
        /// access.
        /// </summary>
        public TerminalSettingsCompanyLevelService(TeltenoOptionsProvider teltenoOptionsProvider, ILogger<TerminalSettingsCompanyLevelService> logger, ILoggerFactory loggerFactory, HttpClient httpClient, JsonSerializerOptionsProvider jsonSerializerOptionsProvider, ITokenProvider<ApiKeyToken> apiKeyProvider, TerminalSettingsCompanyLevelServiceEvents? terminalSettingsCompanyLevelServiceEvents = null)
        {
            _jsonSerializerOptions = jsonSerializerOptionsProvider.Options;
            LoggerFactory = loggerFactory;
            // A null logger falls back to the no-op instance, so Logger is never null;
            // LoggerFactory gets no such fallback and is used on every call.
            Logger = logger ?? NullLogger<TerminalSettingsCompanyLevelService>.Instance;
            // A base address already set on the client takes precedence, so configuring the client
            // before injection points the service at another host.
            if (httpClient.BaseAddress == null)
            {
                httpClient.BaseAddress = new Uri(teltenoOptionsProvider.Options.ConstructHostUrl(BASE_URL));
            }
            HttpClient = httpClient;
            Events = terminalSettingsCompanyLevelServiceEvents;
            ApiKeyProvider = apiKeyProvider;
        }

        /// <summary>
        /// Builds the full URI itself rather than passing a relative path to SendAsync, taking
        /// scheme, host, port and path prefix from BaseAddress.
        /// </summary>
        public async Task<IGetTerminalLogoApiResponse> GetTerminalLogoAsync(string companyId, string? model, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // A base address without a path reports AbsolutePath "/", so the template is used
                // alone to avoid a doubled slash; otherwise it is appended, e.g. base path "/v1"
                // gives "/v1/companies/{companyId}/terminalLogos".
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/companies/{companyId}/terminalLogos" : HttpClient.BaseAddress.AbsolutePath + "/companies/{companyId}/terminalLogos";
                // Assigning Path makes UriBuilder percent-encode the braces, which is why the
                // placeholder is matched as %7BcompanyId%7D; the id is escaped, so "a b" becomes
                // "a%20b" and a slash in it cannot add a path segment.
                uriBuilder.Path = uriBuilder.Path.Replace("%7BcompanyId%7D", Uri.EscapeDataString(companyId));

                // Parsing an empty string yields an empty writable collection that serves only as
                // a container for the optional parameter.
                NameValueCollection parseQueryStringResult = System.Web.HttpUtility.ParseQueryString(string.Empty);
                if (model != null)
                    parseQueryStringResult["model"] = ClientUtils.ParameterToString(model);
                uriBuilder.Query = ClientUtils.BuildQueryString(parseQueryStringResult);

                // Caller-supplied headers go on first and the API key token second.
                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                // Must come after Path and Query are final, because uriBuilder.Uri takes a
                // snapshot of them.
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                // An Accept header is added only when the selection returns a value.
                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Get;

                // Captured just before sending, so the time stored on the response does not
                // include building the request.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                // Each response type gets its own category logger from the factory, created per
                // call.
                ILogger<TerminalSettingsCompanyLevelService.GetTerminalLogoApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TerminalSettingsCompanyLevelService.GetTerminalLogoApiResponse>();
                // The body is read fully here because the using declarations dispose the response
                // message when the method returns; the response object works from this string.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The unexpanded template path is passed, not the concrete URI, so every call to
                // this endpoint records the same path value.
                TerminalSettingsCompanyLevelService.GetTerminalLogoApiResponse apiResponse = new TerminalSettingsCompanyLevelService.GetTerminalLogoApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/companies/{companyId}/terminalLogos", requestedAt, _jsonSerializerOptions);
                // Runs inside the try, so if this hook throws, the error hook below also fires for
                // the same call.
                Events?.ExecuteOnGetTerminalLogo(apiResponse);
                // Non-success statuses do not throw here: a 404 or 422 reply is returned like a
                // 200, and the caller tells them apart on the response.
                return apiResponse;
            }
            catch (Exception e)
            {
                // The bare throw keeps the original stack trace after the hook runs; cancellation
                // and transport failures take this path too.
                Events?.ExecuteOnErrorGetTerminalLogo(e);
                throw;
            }
        }

        /// <summary>
        /// Same URI and header steps as the logo read, plus a JSON body and client identification
        /// headers, sent as PATCH.
        /// </summary>
        public async Task<IUpdateTerminalLogoApiResponse> UpdateTerminalLogoAsync(string companyId, string? model, Logo? logo, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // Same root-path rule as the read, so both calls address one resource.
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/companies/{companyId}/terminalLogos" : HttpClient.BaseAddress.AbsolutePath + "/companies/{companyId}/terminalLogos";
                // Brace placeholder matched in encoded form, with the escaped company id
                // substituted.
                uriBuilder.Path = uriBuilder.Path.Replace("%7BcompanyId%7D", Uri.EscapeDataString(companyId));

                NameValueCollection parseQueryStringResult = System.Web.HttpUtility.ParseQueryString(string.Empty);
                // As in the read, the model parameter appears only when a value is given.
                if (model != null)
                    parseQueryStringResult["model"] = ClientUtils.ParameterToString(model);
                uriBuilder.Query = ClientUtils.BuildQueryString(parseQueryStringResult);

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // JsonSerializer writes the text null for a null logo, so a body is always
                // present; Content must be set before the content-type step below, which
                // dereferences Content.Headers.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(logo, _jsonSerializerOptions));
                // Token header is added after any caller headers, matching the order of the other
                // calls.
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                // These three identification headers are added only by the two PATCH calls in this
                // class.
                httpRequestMessage.AddUserAgentToHeaders();
                httpRequestMessage.AddLibraryNameToHeader();
                httpRequestMessage.AddLibraryVersionToHeader();
                // StringContent starts with a text/plain type; this replaces it with the selected
                // JSON type when the selection is not null.
                string? contentType = ClientUtils.SelectHeaderContentType(new string[] { "application/json" });
                if (contentType != null)
                    httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // A new HttpRequestMessage defaults to GET, so without this line the update would
                // be sent as a read.
                httpRequestMessage.Method = HttpMethod.Patch;

                // Timestamp taken after the request is fully built.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TerminalSettingsCompanyLevelService.UpdateTerminalLogoApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TerminalSettingsCompanyLevelService.UpdateTerminalLogoApiResponse>();
                // Body buffered before the using declaration disposes the response message.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                TerminalSettingsCompanyLevelService.UpdateTerminalLogoApiResponse apiResponse = new TerminalSettingsCompanyLevelService.UpdateTerminalLogoApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/companies/{companyId}/terminalLogos", requestedAt, _jsonSerializerOptions);
                // Fires for every status that came back, including 404 and 422.
                Events?.ExecuteOnUpdateTerminalLogo(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Error hook then rethrow, so the caller still sees the failure.
                Events?.ExecuteOnErrorUpdateTerminalLogo(e);
                throw;
            }
        }

        /// <summary>
        /// Settings read: same flow as the logo read, without a query string, so the builder's
        /// query stays unset.
        /// </summary>
        public async Task<IGetTerminalSettingsApiResponse> GetTerminalSettingsAsync(string companyId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // Root base paths use the template alone; otherwise it is appended to the base
                // path.
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/companies/{companyId}/terminalSettings" : HttpClient.BaseAddress.AbsolutePath + "/companies/{companyId}/terminalSettings";
                // Encoded placeholder replaced by the escaped company id.
                uriBuilder.Path = uriBuilder.Path.Replace("%7BcompanyId%7D", Uri.EscapeDataString(companyId));

                // Caller headers first, then the token, as in the other calls.
                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                // JSON is the only offered media type, so at most one Accept value is added.
                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // GET; no body is attached for this call.
                httpRequestMessage.Method = HttpMethod.Get;

                // Recorded before sending, for the response's timing data.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TerminalSettingsCompanyLevelService.GetTerminalSettingsApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TerminalSettingsCompanyLevelService.GetTerminalSettingsApiResponse>();
                // Whole body read as a string before disposal at method exit.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // Path template passed rather than the resolved URI.
                TerminalSettingsCompanyLevelService.GetTerminalSettingsApiResponse apiResponse = new TerminalSettingsCompanyLevelService.GetTerminalSettingsApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/companies/{companyId}/terminalSettings", requestedAt, _jsonSerializerOptions);
                // Hook exceptions fall into the catch below.
                Events?.ExecuteOnGetTerminalSettings(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Error hook, then the original exception propagates.
                Events?.ExecuteOnErrorGetTerminalSettings(e);
                throw;
            }
        }

        /// <summary>
        /// Settings update: same flow as the logo update, with the settings object as the PATCH
        /// body and no query string.
        /// </summary>
        public async Task<IUpdateTerminalSettingsApiResponse> UpdateTerminalSettingsAsync(string companyId, TerminalSettings? terminalSettings, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // Same path as the settings read.
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/companies/{companyId}/terminalSettings" : HttpClient.BaseAddress.AbsolutePath + "/companies/{companyId}/terminalSettings";
                // Company id escaped into the encoded placeholder.
                uriBuilder.Path = uriBuilder.Path.Replace("%7BcompanyId%7D", Uri.EscapeDataString(companyId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // A null settings object is sent as the JSON text null; Content is needed before
                // the content-type header is set.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(terminalSettings, _jsonSerializerOptions));
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                // Identification headers go only on the PATCH calls.
                httpRequestMessage.AddUserAgentToHeaders();
                httpRequestMessage.AddLibraryNameToHeader();
                httpRequestMessage.AddLibraryVersionToHeader();
                // Overrides the text/plain default of StringContent when a JSON type is selected.
                string? contentType = ClientUtils.SelectHeaderContentType(new string[] { "application/json" });
                if (contentType != null)
                    httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // Must be set explicitly; the message defaults to GET.
                httpRequestMessage.Method = HttpMethod.Patch;

                // Timestamp for the response, taken after building.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TerminalSettingsCompanyLevelService.UpdateTerminalSettingsApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TerminalSettingsCompanyLevelService.UpdateTerminalSettingsApiResponse>();
                // Read into memory before the response message is disposed.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                TerminalSettingsCompanyLevelService.UpdateTerminalSettingsApiResponse apiResponse = new TerminalSettingsCompanyLevelService.UpdateTerminalSettingsApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/companies/{companyId}/terminalSettings", requestedAt, _jsonSerializerOptions);
                // Raised for any returned status, not just success.
                Events?.ExecuteOnUpdateTerminalSettings(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Error hook sees every failure in the try, then it is rethrown.
                Events?.ExecuteOnErrorUpdateTerminalSettings(e);
                throw;
            }
        }

        /// <summary>
        /// The response of GetTerminalLogo.
        /// </summary>
        public class GetTerminalLogoApiResponse : ApiResponse, IGetTerminalLogoApiResponse
        {
            /// <summary>
            /// Used only to log decoding failures from the TryDeserialize methods; the plain
            /// accessors let exceptions escape to the caller.
            /// </summary>
            public ILogger<GetTerminalLogoApiResponse> Logger { get; }

            /// <summary>
            /// The string overload is the one the service uses; the raw body goes to the base
            /// class.
            /// </summary>
            public GetTerminalLogoApiResponse(ILogger<GetTerminalLogoApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Passes a content stream to the base instead of a string; the logger is stored the
            /// same way.
            /// </summary>
            public GetTerminalLogoApiResponse(ILogger<GetTerminalLogoApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Compares the base status code to 200.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Returns null without touching the body when the status is not 200; otherwise
            /// deserializes, which returns null for a body of literal null and throws for malformed
            /// JSON.
            /// </summary>
            public Logo? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // RawContent is assumed non-null for a 200 reply; the serializer options are the
                // ones held by the base response.
                return JsonSerializer.Deserialize<Logo>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Wraps Ok so nothing throws: status 404 gives false with nothing logged, while status
            /// 200 with body "{" logs the exception and gives false.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out Logo? result)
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
                // Returning result != null is what makes the NotNullWhen(true) promise hold.
                return result != null;
            }

            /// <summary>
            /// Compares the status code to 404.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Error body is decoded into the shared error entity only for a 404; other statuses
            /// get null.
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
            /// Logs and swallows decoding errors; false means either another status or an
            /// unreadable body.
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
            /// Maps to HttpStatusCode.UnprocessableEntity, i.e. 422.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Same error entity as the 404 case, decoded only for a 422.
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
            /// False for any status other than 422 or for a body that fails to decode.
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
            /// Shared by the three Try methods, passing which status they were decoding.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                // The status is logged as a structured value named code, so sinks can filter on
                // it.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of UpdateTerminalLogo.
        /// </summary>
        public class UpdateTerminalLogoApiResponse : ApiResponse, IUpdateTerminalLogoApiResponse
        {
            /// <summary>
            /// Logger for decode failures in the Try methods only.
            /// </summary>
            public ILogger<UpdateTerminalLogoApiResponse> Logger { get; }

            /// <summary>
            /// Constructor the update call uses, fed with the buffered body string.
            /// </summary>
            public UpdateTerminalLogoApiResponse(ILogger<UpdateTerminalLogoApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Stream-based overload; only the base receives the stream.
            /// </summary>
            public UpdateTerminalLogoApiResponse(ILogger<UpdateTerminalLogoApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// 200 check against the base status code.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// For a 200 the body is decoded as a Logo; any other status returns null unread.
            /// </summary>
            public Logo? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<Logo>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Never throws: exceptions from Ok are logged with status 200 and reported as false.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out Logo? result)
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
            /// 404 check.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Decodes the error entity only when the status is 404.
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
            /// False with no log when the status differs; false with a log when decoding fails.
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
            /// 422 check, named UnprocessableEntity in the enum.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Error entity decoded only for a 422 reply.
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
            /// Same swallow-and-log pattern as the other Try methods.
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
            /// Records the exception together with the status being decoded.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of GetTerminalSettings.
        /// </summary>
        public class GetTerminalSettingsApiResponse : ApiResponse, IGetTerminalSettingsApiResponse
        {
            /// <summary>
            /// Logger used only by the Try methods when decoding fails.
            /// </summary>
            public ILogger<GetTerminalSettingsApiResponse> Logger { get; }

            /// <summary>
            /// String-body constructor, used by the settings read.
            /// </summary>
            public GetTerminalSettingsApiResponse(ILogger<GetTerminalSettingsApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Stream-body overload forwarding the stream to the base.
            /// </summary>
            public GetTerminalSettingsApiResponse(ILogger<GetTerminalSettingsApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// 200 check.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Returns the decoded settings for a 200, null for other statuses or a body of literal
            /// null; malformed JSON throws.
            /// </summary>
            public TerminalSettings? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<TerminalSettings>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Catches decode errors, logs them under status 200, and returns false.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TerminalSettings? result)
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
            /// 404 check.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Error entity only for a 404.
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
            /// False covers both a different status and a decode failure; only the latter is
            /// logged.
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
            /// 422 check.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Error entity only for a 422.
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
            /// Logs decode failures under 422 and returns false.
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
            /// Log call shared by the Try methods of this response type.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of UpdateTerminalSettings.
        /// </summary>
        public class UpdateTerminalSettingsApiResponse : ApiResponse, IUpdateTerminalSettingsApiResponse
        {
            /// <summary>
            /// Logger for decode failures in the Try methods.
            /// </summary>
            public ILogger<UpdateTerminalSettingsApiResponse> Logger { get; }

            /// <summary>
            /// String-body constructor, used by the settings update.
            /// </summary>
            public UpdateTerminalSettingsApiResponse(ILogger<UpdateTerminalSettingsApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Stream-body overload.
            /// </summary>
            public UpdateTerminalSettingsApiResponse(ILogger<UpdateTerminalSettingsApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// 200 check.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Decodes the settings returned by the update only for a 200 reply.
            /// </summary>
            public TerminalSettings? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<TerminalSettings>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Logged and false when decoding throws; false without logging for other statuses.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TerminalSettings? result)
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
            /// 404 check.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Error entity only for a 404 reply.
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
            /// Never throws; the logged status tells which accessor failed.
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
            /// 422 check.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Error entity only for a 422 reply.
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
            /// False when the status is not 422 or decoding fails.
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
            /// Logs the exception with the status being decoded as a structured value.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }
    }
}
