/*
 * Wraps an HTTP client to create, read, update and delete transfer instruments over a JSON REST
 * resource, and returns a typed response object for each operation. Each call builds an absolute
 * URI from the client's base address plus the resource path. It then adds any caller headers, the
 * API key token and an Accept header, plus Content-Type and client-identification headers when
 * there is a body. It sends the request, reads the whole body into a string and wraps everything
 * in a nested response class. The optional events object receives that response on success, or
 * receives the exception on failure before it is rethrown.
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
using Telteno.LegalEntityManagement.Client;
using Telteno.LegalEntityManagement.Models;

namespace Telteno.LegalEntityManagement.Services
{
    /// <summary>
    /// Transfer instruments of legal entities: create, read, update and delete.
    /// </summary>
    public interface ITransferInstrumentsService
    {
        /// <summary>
        /// Sends a POST with the serialized instrument as the JSON body; a null instrument
        /// serializes to the JSON literal null. A response is returned for any status code, so
        /// callers must check IsOk or the other status helpers.
        /// </summary>
        Task<ICreateTransferInstrumentApiResponse> CreateTransferInstrumentAsync(TransferInstrument? transferInstrument, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Fetches one instrument by id with GET; the id is escaped into a single path segment, and
        /// a 404 or 422 still returns a response rather than throwing.
        /// </summary>
        Task<IGetTransferInstrumentApiResponse> GetTransferInstrumentAsync(string id, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends a PATCH to the id's path with the serialized instrument as body; the result only
        /// reports the status and body the server returned.
        /// </summary>
        Task<IUpdateTransferInstrumentApiResponse> UpdateTransferInstrumentAsync(string id, TransferInstrument? transferInstrument, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends a DELETE for the id; its response type still offers an Ok helper that parses a
        /// TransferInstrument from a 200 body.
        /// </summary>
        Task<IDeleteTransferInstrumentApiResponse> DeleteTransferInstrumentAsync(string id, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Transfer instruments of legal entities: create, read, update and delete.
    /// </summary>
    public sealed class TransferInstrumentsService : ITransferInstrumentsService, ITeltenoApiService
    {
        /// <summary>
        /// Used only when the injected client has no BaseAddress of its own, and even then it
        /// passes through the options provider's ConstructHostUrl before becoming the base address.
        /// </summary>
        private const string BASE_URL = "https://legalentity-api-test.telteno.com/legalEntityManagement/v1";
        /// <summary>
        /// Taken once from the provider; the same options serialize request bodies and are handed
        /// to every response object, so parsing follows the same rules as writing.
        /// </summary>
        private readonly JsonSerializerOptions _jsonSerializerOptions;

        /// <summary>
        /// Used on each call to create a logger typed to that call's response class, which the
        /// response uses to report deserialization failures.
        /// </summary>
        public ILoggerFactory LoggerFactory { get; }

        public ILogger<TransferInstrumentsService> Logger { get; }

        public HttpClient HttpClient { get; }

        /// <summary>
        /// Optional hooks; when null, every Events?. call below is skipped and errors simply
        /// propagate to the caller.
        /// </summary>
        public TransferInstrumentsServiceEvents? Events { get; }

        /// <summary>
        /// Asked for a token on every request rather than once at construction, so each request
        /// gets whatever token the provider currently returns.
        /// </summary>
        public ITokenProvider<ApiKeyToken> ApiKeyProvider { get; }

        public TransferInstrumentsService(TeltenoOptionsProvider teltenoOptionsProvider, ILogger<TransferInstrumentsService> logger, ILoggerFactory loggerFactory, HttpClient httpClient, JsonSerializerOptionsProvider jsonSerializerOptionsProvider, ITokenProvider<ApiKeyToken> apiKeyProvider, TransferInstrumentsServiceEvents? transferInstrumentsServiceEvents = null)
        {
            _jsonSerializerOptions = jsonSerializerOptionsProvider.Options;
            LoggerFactory = loggerFactory;
            // A null logger falls back to a no-op logger so later logging calls need no null
            // checks.
            Logger = logger ?? NullLogger<TransferInstrumentsService>.Instance;
            // A base address set on the client beforehand takes priority; only an unset one is
            // filled in, and every method later dereferences it with the null-forgiving operator.
            if (httpClient.BaseAddress == null)
            {
                httpClient.BaseAddress = new Uri(teltenoOptionsProvider.Options.ConstructHostUrl(BASE_URL));
            }
            HttpClient = httpClient;
            Events = transferInstrumentsServiceEvents;
            ApiKeyProvider = apiKeyProvider;
        }

        public async Task<ICreateTransferInstrumentApiResponse> CreateTransferInstrumentAsync(TransferInstrument? transferInstrument, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // The builder starts empty and gets every part from the base address inside the try,
            // so a failure while building the URI also reaches the error hook.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                // Only host, port, scheme and path are copied from the base address; any query or
                // fragment it carries is not carried over.
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // The root check avoids a double slash: a base path of "/" yields
                // "/transferInstruments", while "/api/v1" yields "/api/v1/transferInstruments".
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/transferInstruments" : HttpClient.BaseAddress.AbsolutePath + "/transferInstruments";

                // A null options object adds no headers; otherwise its headers go on before the
                // token and the fixed headers below.
                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // StringContent starts with a text/plain content type; the step below replaces it
                // with application/json when the helper returns a type.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(transferInstrument, _jsonSerializerOptions));
                // A token is fetched from the provider for this request and written into the
                // request headers.
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                // User agent and library headers are set on the two requests that carry a body;
                // the Get and Delete methods below do not add them.
                httpRequestMessage.AddUserAgentToHeaders();
                httpRequestMessage.AddLibraryNameToHeader();
                httpRequestMessage.AddLibraryVersionToHeader();
                // Content-Type is replaced only when the helper picks a type from the list; a null
                // result leaves the StringContent default.
                string? contentType = ClientUtils.SelectHeaderContentType(new string[] { "application/json" });
                if (contentType != null)
                    httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                // The Accept header is added only when the helper returns a value, so a null
                // result sends no Accept header at all.
                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Post;

                // Taken in UTC immediately before sending, so the response records when the
                // request left.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                // A new logger is created per call, typed to this response class so its category
                // identifies the operation.
                ILogger<TransferInstrumentsService.CreateTransferInstrumentApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TransferInstrumentsService.CreateTransferInstrumentApiResponse>();
                // The body is read fully into a string while the response is still alive; the
                // response message is disposed when this method returns, so this string is what
                // Ok, NotFound and UnprocessableContent later parse.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The path template is passed rather than the concrete URI, so the response
                // records the route shape.
                TransferInstrumentsService.CreateTransferInstrumentApiResponse apiResponse = new TransferInstrumentsService.CreateTransferInstrumentApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/transferInstruments", requestedAt, _jsonSerializerOptions);
                // The success hook runs for every status code, including 404 and 422, because HTTP
                // error codes do not throw here.
                Events?.ExecuteOnCreateTransferInstrument(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // URI building, token retrieval, network errors and cancellation all reach this
                // hook, and the bare throw rethrows with the original stack trace.
                Events?.ExecuteOnErrorCreateTransferInstrument(e);
                throw;
            }
        }

        public async Task<IGetTransferInstrumentApiResponse> GetTransferInstrumentAsync(string id, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // The URI is assembled from the base address's parts so the resource path is appended
            // after any base path instead of replacing it.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // The {id} placeholder stays literal in the template; assigning it to Path
                // percent-escapes the braces, which is why the next line searches for "%7Bid%7D".
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/transferInstruments/{id}" : HttpClient.BaseAddress.AbsolutePath + "/transferInstruments/{id}";
                // EscapeDataString encodes reserved characters such as '/', '?' and '#', so an id
                // cannot add path segments or start a query; an empty id leaves the path ending in
                // "/transferInstruments/".
                uriBuilder.Path = uriBuilder.Path.Replace("%7Bid%7D", Uri.EscapeDataString(id));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // The token is attached even though this request has no body, so reads are
                // authenticated the same way as writes.
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                // Only Accept is negotiated here; with no body there is no content to give a
                // Content-Type.
                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // GET with no content; the id in the path alone selects the instrument.
                httpRequestMessage.Method = HttpMethod.Get;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                // Logger typed to the get response, used only if parsing its body later fails.
                ILogger<TransferInstrumentsService.GetTransferInstrumentApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TransferInstrumentsService.GetTransferInstrumentApiResponse>();
                // Read before the response leaves scope, since the wrapping object parses this
                // string instead of the disposed stream.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The template "/transferInstruments/{id}" is recorded rather than the escaped id.
                TransferInstrumentsService.GetTransferInstrumentApiResponse apiResponse = new TransferInstrumentsService.GetTransferInstrumentApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/transferInstruments/{id}", requestedAt, _jsonSerializerOptions);
                // Called with the wrapped response whatever its status, before it is returned to
                // the caller.
                Events?.ExecuteOnGetTransferInstrument(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Notifies the error hook, then rethrows so the caller still sees the exception.
                Events?.ExecuteOnErrorGetTransferInstrument(e);
                throw;
            }
        }

        public async Task<IUpdateTransferInstrumentApiResponse> UpdateTransferInstrumentAsync(string id, TransferInstrument? transferInstrument, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Filled from the base address inside the try so URI errors go through the same error
            // hook.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // Same path handling as the get call: with a base path "/v1" and an id "a1", the
                // next line turns "/v1/transferInstruments/%7Bid%7D" into
                // "/v1/transferInstruments/a1".
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/transferInstruments/{id}" : HttpClient.BaseAddress.AbsolutePath + "/transferInstruments/{id}";
                uriBuilder.Path = uriBuilder.Path.Replace("%7Bid%7D", Uri.EscapeDataString(id));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // A null instrument becomes the body text null rather than an empty body.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(transferInstrument, _jsonSerializerOptions));
                // The token is added after the caller's headers and before the URI is set; order
                // among these steps does not affect the request sent.
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                // As in the create call, the body-carrying request gets the user agent and library
                // headers.
                httpRequestMessage.AddUserAgentToHeaders();
                httpRequestMessage.AddLibraryNameToHeader();
                httpRequestMessage.AddLibraryVersionToHeader();
                // Content-Type becomes application/json only when the helper returns a value;
                // otherwise the text/plain default of StringContent remains.
                string? contentType = ClientUtils.SelectHeaderContentType(new string[] { "application/json" });
                if (contentType != null)
                    httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // PATCH is the only verb in this class that sends a body to an existing id.
                httpRequestMessage.Method = HttpMethod.Patch;

                // UTC time taken just before sending, stored on the response.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TransferInstrumentsService.UpdateTransferInstrumentApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TransferInstrumentsService.UpdateTransferInstrumentApiResponse>();
                // The full body is buffered as text before the response is disposed at the end of
                // this method.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                TransferInstrumentsService.UpdateTransferInstrumentApiResponse apiResponse = new TransferInstrumentsService.UpdateTransferInstrumentApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/transferInstruments/{id}", requestedAt, _jsonSerializerOptions);
                // The update hook sees every completed response, successful or not by status.
                Events?.ExecuteOnUpdateTransferInstrument(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Error hook for failures before or during sending, followed by a rethrow.
                Events?.ExecuteOnErrorUpdateTransferInstrument(e);
                throw;
            }
        }

        public async Task<IDeleteTransferInstrumentApiResponse> DeleteTransferInstrumentAsync(string id, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Built inside the try below so that a missing or malformed base address reaches the
            // error hook.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // Same template as get and update; the root check keeps a "/" base path from
                // producing "//transferInstruments/{id}".
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/transferInstruments/{id}" : HttpClient.BaseAddress.AbsolutePath + "/transferInstruments/{id}";
                // The escaped id replaces the escaped placeholder; an id containing '/' stays
                // inside one segment.
                uriBuilder.Path = uriBuilder.Path.Replace("%7Bid%7D", Uri.EscapeDataString(id));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // Delete requests are authenticated with the same per-request token as the other
                // calls.
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                // Accept is still sent so an error or success body comes back as JSON.
                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // DELETE with no content; the target is identified only by the path.
                httpRequestMessage.Method = HttpMethod.Delete;

                // Request time in UTC, kept on the response object.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TransferInstrumentsService.DeleteTransferInstrumentApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TransferInstrumentsService.DeleteTransferInstrumentApiResponse>();
                // Any body, including an empty one, is buffered as a string; an empty string makes
                // the Ok and error parsers throw, which the TryDeserialize methods log.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                TransferInstrumentsService.DeleteTransferInstrumentApiResponse apiResponse = new TransferInstrumentsService.DeleteTransferInstrumentApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/transferInstruments/{id}", requestedAt, _jsonSerializerOptions);
                // Runs for every returned status, so a 404 on delete is reported here rather than
                // through the error hook.
                Events?.ExecuteOnDeleteTransferInstrument(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Error hook, then rethrow with the original stack trace.
                Events?.ExecuteOnErrorDeleteTransferInstrument(e);
                throw;
            }
        }

        /// <summary>
        /// The response of CreateTransferInstrument.
        /// </summary>
        public class CreateTransferInstrumentApiResponse : ApiResponse, ICreateTransferInstrumentApiResponse
        {
            /// <summary>
            /// Used only to log deserialization failures caught by the TryDeserialize methods.
            /// </summary>
            public ILogger<CreateTransferInstrumentApiResponse> Logger { get; }

            /// <summary>
            /// The overload the service uses, taking the body already read as text.
            /// </summary>
            public CreateTransferInstrumentApiResponse(ILogger<CreateTransferInstrumentApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Overload that hands the base class a content stream instead of a string.
            /// </summary>
            public CreateTransferInstrumentApiResponse(ILogger<CreateTransferInstrumentApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// True only for status 200; any other code, including other 2xx codes such as 201,
            /// gives false.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Returns null when the status is not 200 instead of throwing; otherwise it parses
            /// RawContent with the options given at construction, and a malformed body throws.
            /// </summary>
            public TransferInstrument? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<TransferInstrument>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Wraps Ok so parse failures are logged and reported as false; a different status, or
            /// a body that is the JSON literal null, also gives false but logs nothing.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TransferInstrument? result)
            {
                // Set before the try so the out value is null whenever parsing throws.
                result = null;
                try
                {
                    result = Ok();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.OK);
                }
                // Success is judged by a non-null result, which the NotNullWhen(true) attribute
                // lets callers rely on.
                return result != null;
            }

            /// <summary>
            /// True only for status 404.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Parses the error entity only for 404; the same DefaultErrorResponseEntity shape is
            /// used for the 422 case below.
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
            /// Same pattern as TryDeserializeOkResponse: false for another status, false and logged
            /// if parsing throws.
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
            /// Matches HttpStatusCode.UnprocessableEntity, status 422.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Returns null unless the status is 422; otherwise the body is parsed as a
            /// DefaultErrorResponseEntity.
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
            /// Parse errors are caught and logged with the 422 code; a true result guarantees a
            /// non-null entity.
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

            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                // The status is logged as a structured value named code; a failed 422 parse, for
                // example, logs it as UnprocessableEntity.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of GetTransferInstrument.
        /// </summary>
        public class GetTransferInstrumentApiResponse : ApiResponse, IGetTransferInstrumentApiResponse
        {
            /// <summary>
            /// Receives failures from the TryDeserialize methods of this response.
            /// </summary>
            public ILogger<GetTransferInstrumentApiResponse> Logger { get; }

            /// <summary>
            /// Constructor the get call uses, with the body already buffered as a string.
            /// </summary>
            public GetTransferInstrumentApiResponse(ILogger<GetTransferInstrumentApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public GetTransferInstrumentApiResponse(ILogger<GetTransferInstrumentApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Compares the stored status with 200; a 204 with no body gives false.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Null for any status other than 200; for 200 the buffered body is parsed into a
            /// TransferInstrument.
            /// </summary>
            public TransferInstrument? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<TransferInstrument>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Any exception from Ok is caught and logged with the 200 code, so this method never
            /// throws on a bad body.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TransferInstrument? result)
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
            /// True only for status 404, for example when no instrument has the requested id.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Parses the 404 body into the shared error entity; an empty body makes Deserialize
            /// throw, which the Try variant catches.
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
            /// Returns true only when the status is 404 and the body parses to a non-null entity.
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
            /// True only for status 422.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Null unless the status is 422; then RawContent is parsed into the error entity.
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
            /// Catches parse errors from UnprocessableContent and logs them against the 422 code.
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
            /// Shared by all three Try methods of this class; the code argument says which status
            /// failed to parse.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of UpdateTransferInstrument.
        /// </summary>
        public class UpdateTransferInstrumentApiResponse : ApiResponse, IUpdateTransferInstrumentApiResponse
        {
            /// <summary>
            /// Logger for parse failures of the update response.
            /// </summary>
            public ILogger<UpdateTransferInstrumentApiResponse> Logger { get; }

            /// <summary>
            /// Used by the update call with the body text read before the HTTP response was
            /// disposed.
            /// </summary>
            public UpdateTransferInstrumentApiResponse(ILogger<UpdateTransferInstrumentApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public UpdateTransferInstrumentApiResponse(ILogger<UpdateTransferInstrumentApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// True only when the update call got status 200.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Parses the 200 body as a TransferInstrument; any other status yields null without
            /// touching RawContent.
            /// </summary>
            public TransferInstrument? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<TransferInstrument>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Turns a parse exception into a logged error and a false return instead of throwing.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TransferInstrument? result)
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
            /// True only for status 404.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Null unless the status is 404; then the error entity is parsed from the buffered
            /// body.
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
            /// False when the status differs or parsing fails; only the parse failure is logged.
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
            /// True only for status 422.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// For status 422, parses the body into the shared error entity; otherwise returns
            /// null.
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
            /// Logs parse failures with the 422 code and reports them as false.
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

            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                // Structured log entry carrying the exception and the status code whose body could
                // not be parsed.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of DeleteTransferInstrument.
        /// </summary>
        public class DeleteTransferInstrumentApiResponse : ApiResponse, IDeleteTransferInstrumentApiResponse
        {
            /// <summary>
            /// Logger for parse failures of the delete response.
            /// </summary>
            public ILogger<DeleteTransferInstrumentApiResponse> Logger { get; }

            /// <summary>
            /// Used by the delete call with the buffered body string, which may be empty.
            /// </summary>
            public DeleteTransferInstrumentApiResponse(ILogger<DeleteTransferInstrumentApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public DeleteTransferInstrumentApiResponse(ILogger<DeleteTransferInstrumentApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// True only for status 200; a 204 reply to the delete gives false.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Only for status 200 is the body parsed as a TransferInstrument; other statuses
            /// return null.
            /// </summary>
            public TransferInstrument? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<TransferInstrument>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// An empty or malformed 200 body throws inside Ok; here that is caught, logged and
            /// returned as false.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TransferInstrument? result)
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
            /// True only for status 404.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Parses the 404 body into the error entity; null for any other status.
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
            /// Returns true only when the status is 404 and parsing produced an entity.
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
            /// True only for status 422.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Parses the 422 body into the error entity; null for other statuses.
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
            /// Logs a failed 422 parse and returns false; never throws.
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

            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                // Same log message as the other response classes, distinguished by this class's
                // logger category.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }
    }
}
