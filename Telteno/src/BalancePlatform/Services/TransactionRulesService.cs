/*
 * Wraps the balance platform's transaction-rule REST endpoints (create, read, update, delete)
 * behind one async service, plus a typed response class for each operation. The constructor fixes
 * the HttpClient base address, captures the serializer options, the logger factory and the API-key
 * provider; every operation then builds its URI from that base address, attaches caller headers,
 * the API key and JSON headers, sends the request, and reads the whole body into a string. The
 * string, the request, the response, the path template and the send time go into the operation's
 * response object. Callers branch on its status flags and deserialize only the body that matches
 * the status. Optional event hooks run after each successful exchange, or with the exception
 * before it is rethrown.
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
    /// Transaction rules of the balance platform: create, read, update and delete.
    /// </summary>
    public interface ITransactionRulesService
    {
        /// <summary>
        /// Resolves to a response object for whatever HTTP status the server returns, so 404 and
        /// 422 arrive as values to inspect rather than as exceptions.
        /// </summary>
        Task<ICreateTransactionRuleApiResponse> CreateTransactionRuleAsync(TransactionRule? transactionRule, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// The identifier is inserted into the path as one escaped segment; a null identifier
        /// faults the task with an exception rather than sending a request.
        /// </summary>
        Task<IGetTransactionRuleApiResponse> GetTransactionRuleAsync(string transactionRuleId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends the serialized rule as the PATCH body to the path built from the identifier.
        /// </summary>
        Task<IUpdateTransactionRuleApiResponse> UpdateTransactionRuleAsync(string transactionRuleId, TransactionRule? transactionRule, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends a DELETE with no body; the returned object still exposes the same OK, 404 and 422
        /// accessors as the other operations.
        /// </summary>
        Task<IDeleteTransactionRuleApiResponse> DeleteTransactionRuleAsync(string transactionRuleId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Transaction rules of the balance platform: create, read, update and delete.
    /// </summary>
    public sealed class TransactionRulesService : ITransactionRulesService, ITeltenoApiService
    {
        /// <summary>
        /// Used only when the injected HttpClient has no base address of its own, and even then
        /// only after the options provider's ConstructHostUrl has turned it into the final host
        /// URL.
        /// </summary>
        private const string BASE_URL = "https://balanceplatform-api-test.telteno.com/balancePlatform/v1";
        /// <summary>
        /// Captured once at construction; it serializes request bodies and is handed to every
        /// response object so that bodies are read back with the same settings.
        /// </summary>
        private readonly JsonSerializerOptions _jsonSerializerOptions;

        /// <summary>
        /// Creates a separate typed logger for each response object; unlike Logger it has no
        /// fallback, so it must not be null.
        /// </summary>
        public ILoggerFactory LoggerFactory { get; }

        public ILogger<TransactionRulesService> Logger { get; }

        public HttpClient HttpClient { get; }

        /// <summary>
        /// Optional hook set; every use goes through a null-conditional call, so leaving it null
        /// just skips all callbacks.
        /// </summary>
        public TransactionRulesServiceEvents? Events { get; }

        /// <summary>
        /// Asked for a token on every request through Get(), so each call uses whatever token the
        /// provider returns at that moment.
        /// </summary>
        public ITokenProvider<ApiKeyToken> ApiKeyProvider { get; }

        /// <summary>
        /// All dependencies except the events come from the caller or container; the HttpClient
        /// passed in is modified here if it lacks a base address.
        /// </summary>
        public TransactionRulesService(TeltenoOptionsProvider teltenoOptionsProvider, ILogger<TransactionRulesService> logger, ILoggerFactory loggerFactory, HttpClient httpClient, JsonSerializerOptionsProvider jsonSerializerOptionsProvider, ITokenProvider<ApiKeyToken> apiKeyProvider, TransactionRulesServiceEvents? transactionRulesServiceEvents = null)
        {
            _jsonSerializerOptions = jsonSerializerOptionsProvider.Options;
            LoggerFactory = loggerFactory;
            // A null logger is replaced by a no-op logger so later logging calls never need a null
            // check.
            Logger = logger ?? NullLogger<TransactionRulesService>.Instance;
            // A base address set before injection takes priority; only a client without one gets
            // the derived host URL, and that address stays on the shared client instance.
            if (httpClient.BaseAddress == null)
            {
                httpClient.BaseAddress = new Uri(teltenoOptionsProvider.Options.ConstructHostUrl(BASE_URL));
            }
            HttpClient = httpClient;
            Events = transactionRulesServiceEvents;
            ApiKeyProvider = apiKeyProvider;
        }

        /// <summary>
        /// Builds and sends a POST to the transaction-rules collection, then wraps the reply
        /// whatever its status; only transport, cancellation or setup failures leave through the
        /// catch block.
        /// </summary>
        public async Task<ICreateTransactionRuleApiResponse> CreateTransactionRuleAsync(TransactionRule? transactionRule, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // A fresh builder per call means no URI state is shared between concurrent requests.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                // Only host, port and scheme are copied from the base address; the path is rebuilt
                // below, and any query or fragment on the base address is not carried over. The
                // null-forgiving operator relies on the constructor having left a base address.
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // The check avoids a doubled slash: a base path of "/" gives "/transactionRules",
                // while "/balancePlatform/v1" gives "/balancePlatform/v1/transactionRules".
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/transactionRules" : HttpClient.BaseAddress.AbsolutePath + "/transactionRules";

                // Caller headers go on before the library's own headers are added.
                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // A null rule serializes to the JSON literal null, so a body is always sent.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(transactionRule, _jsonSerializerOptions));
                // The token is fetched per request rather than cached in this class.
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                // Assigned only after the path is final, because UriBuilder.Uri takes a snapshot
                // of the builder.
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                httpRequestMessage.AddUserAgentToHeaders();
                httpRequestMessage.AddLibraryNameToHeader();
                httpRequestMessage.AddLibraryVersionToHeader();
                // StringContent defaults to text/plain with a UTF-8 charset; when a type is
                // selected, this replaces it with the JSON media type.
                string? contentType = ClientUtils.SelectHeaderContentType(new string[] { "application/json" });
                if (contentType != null)
                    httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                // Adds the Accept header only when a value is selected, so a null result leaves
                // Accept unset.
                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Post;

                // Taken right before sending, so the stored time marks when the request left and
                // not when the reply was parsed.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                // Each response object gets its own typed logger so deserialization errors are
                // reported under the response type's category.
                ILogger<TransactionRulesService.CreateTransactionRuleApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TransactionRulesService.CreateTransactionRuleApiResponse>();
                // The whole body is read into a string while the response is still open; the typed
                // accessors later parse this string, not the response stream, which is disposed
                // when the method returns. An empty body yields an empty string.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The path passed along is the route template, not the concrete URI.
                TransactionRulesService.CreateTransactionRuleApiResponse apiResponse = new TransactionRulesService.CreateTransactionRuleApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/transactionRules", requestedAt, _jsonSerializerOptions);
                // Runs for every received status, including 404 and 422, because SendAsync does
                // not throw on error status codes.
                Events?.ExecuteOnCreateTransactionRule(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Reached for network errors, cancellation, serialization errors, token errors or
                // a hook that throws; the error hook runs first and the bare throw then rethrows
                // with the original stack trace.
                Events?.ExecuteOnErrorCreateTransactionRule(e);
                throw;
            }
        }

        /// <summary>
        /// Sends a GET for a single rule. Apart from having no body and fewer headers, the URI
        /// building, sending and wrapping match the create operation.
        /// </summary>
        public async Task<IGetTransactionRuleApiResponse> GetTransactionRuleAsync(string transactionRuleId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                // As in the other operations, only the scheme, host and port of the base address
                // are reused.
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // Braces are kept in the template so that the next step can swap the placeholder
                // for the real identifier.
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/transactionRules/{transactionRuleId}" : HttpClient.BaseAddress.AbsolutePath + "/transactionRules/{transactionRuleId}";
                // The UriBuilder.Path setter escapes the braces, so the placeholder is searched
                // for in its escaped form. The identifier goes through Uri.EscapeDataString first,
                // so "tr 1/2" becomes "tr%201%2F2" instead of adding a path segment. A null
                // identifier throws here and is reported through the error hook.
                uriBuilder.Path = uriBuilder.Path.Replace("%7BtransactionRuleId%7D", Uri.EscapeDataString(transactionRuleId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // No body is set for this GET, so only the caller headers and the token go on
                // before the URI.
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                // Only Accept is set here; unlike create and update, no Content-Type, user-agent
                // or library headers are added.
                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Get;

                // Send time captured for the response object, as in the other operations.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TransactionRulesService.GetTransactionRuleApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TransactionRulesService.GetTransactionRuleApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The template path, not the escaped identifier, goes to the response object.
                TransactionRulesService.GetTransactionRuleApiResponse apiResponse = new TransactionRulesService.GetTransactionRuleApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/transactionRules/{transactionRuleId}", requestedAt, _jsonSerializerOptions);
                // Fires for any status the server returns, including a 404 for an unknown
                // identifier.
                Events?.ExecuteOnGetTransactionRule(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // The error hook sees the exception before it is rethrown unchanged.
                Events?.ExecuteOnErrorGetTransactionRule(e);
                throw;
            }
        }

        /// <summary>
        /// Sends the serialized rule as a PATCH to the single-rule path; which fields go out
        /// depends on the captured serializer options.
        /// </summary>
        public async Task<IUpdateTransactionRuleApiResponse> UpdateTransactionRuleAsync(string transactionRuleId, TransactionRule? transactionRule, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                // Rebuilds the URI from the base address parts rather than using a relative URI on
                // the client.
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // Same template and slash handling as the read and delete operations.
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/transactionRules/{transactionRuleId}" : HttpClient.BaseAddress.AbsolutePath + "/transactionRules/{transactionRuleId}";
                // Same placeholder substitution as in the read operation, so the identifier always
                // ends up as one escaped path segment.
                uriBuilder.Path = uriBuilder.Path.Replace("%7BtransactionRuleId%7D", Uri.EscapeDataString(transactionRuleId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // A null rule is sent as the JSON literal null rather than as an empty body.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(transactionRule, _jsonSerializerOptions));
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                // The same user-agent and library headers as in create are added after the token.
                httpRequestMessage.AddUserAgentToHeaders();
                httpRequestMessage.AddLibraryNameToHeader();
                httpRequestMessage.AddLibraryVersionToHeader();
                // Replaces the default text/plain content type of the StringContent when a JSON
                // type is selected.
                string? contentType = ClientUtils.SelectHeaderContentType(new string[] { "application/json" });
                if (contentType != null)
                    httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // The verb is set last; nothing above depends on it.
                httpRequestMessage.Method = HttpMethod.Patch;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TransactionRulesService.UpdateTransactionRuleApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TransactionRulesService.UpdateTransactionRuleApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // Wrapped with the same template path and send time as the other operations.
                TransactionRulesService.UpdateTransactionRuleApiResponse apiResponse = new TransactionRulesService.UpdateTransactionRuleApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/transactionRules/{transactionRuleId}", requestedAt, _jsonSerializerOptions);
                // Fires for any returned status, so the hook must check the status flags itself.
                Events?.ExecuteOnUpdateTransactionRule(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Exceptions are reported and then rethrown; no response object exists on this
                // path.
                Events?.ExecuteOnErrorUpdateTransactionRule(e);
                throw;
            }
        }

        /// <summary>
        /// Sends a DELETE with no body to the single-rule path and wraps the reply like the other
        /// operations.
        /// </summary>
        public async Task<IDeleteTransactionRuleApiResponse> DeleteTransactionRuleAsync(string transactionRuleId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                // Same host, port and scheme copying as the other operations.
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/transactionRules/{transactionRuleId}" : HttpClient.BaseAddress.AbsolutePath + "/transactionRules/{transactionRuleId}";
                // The escaped identifier replaces the escaped placeholder, exactly as in the read
                // and update operations.
                uriBuilder.Path = uriBuilder.Path.Replace("%7BtransactionRuleId%7D", Uri.EscapeDataString(transactionRuleId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // Only the caller headers and the token go on before the URI; no body is set.
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                // Accept is the only content-negotiation header added here.
                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // DELETE with no request body.
                httpRequestMessage.Method = HttpMethod.Delete;

                // Send time recorded just before the call.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TransactionRulesService.DeleteTransactionRuleApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TransactionRulesService.DeleteTransactionRuleApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                TransactionRulesService.DeleteTransactionRuleApiResponse apiResponse = new TransactionRulesService.DeleteTransactionRuleApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/transactionRules/{transactionRuleId}", requestedAt, _jsonSerializerOptions);
                // Runs for every status, including a 404 when the rule does not exist.
                Events?.ExecuteOnDeleteTransactionRule(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Cancellation and transport errors go through the error hook and are rethrown.
                Events?.ExecuteOnErrorDeleteTransactionRule(e);
                throw;
            }
        }

        /// <summary>
        /// The response of CreateTransactionRule.
        /// </summary>
        public class CreateTransactionRuleApiResponse : ApiResponse, ICreateTransactionRuleApiResponse
        {
            /// <summary>
            /// Used only to report deserialization failures swallowed by the Try methods.
            /// </summary>
            public ILogger<CreateTransactionRuleApiResponse> Logger { get; }

            /// <summary>
            /// Used by the service; the body has already been read into a string.
            /// </summary>
            public CreateTransactionRuleApiResponse(ILogger<CreateTransactionRuleApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Takes the body as a stream instead of a string; the service itself never calls this
            /// overload.
            /// </summary>
            public CreateTransactionRuleApiResponse(ILogger<CreateTransactionRuleApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Exact match on 200; a 201 or 204 reports false, so Ok() and TryDeserializeOkResponse
            /// return nothing for them.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Returns null when the status is not 200, so a null result alone does not tell a
            /// wrong status apart from a JSON null body.
            /// </summary>
            public TransactionRule? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // RawContent is assumed non-null; an empty or malformed body throws a
                // JsonException here, while a literal null body returns null.
                return JsonSerializer.Deserialize<TransactionRule>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Never throws for bad JSON: the exception is logged and false comes back, and false
            /// is also returned without logging when the status is not 200.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TransactionRule? result)
            {
                // Cleared first so that result is null whenever false is returned, as the
                // NotNullWhen attribute promises.
                result = null;
                try
                {
                    result = Ok();
                }
                catch (Exception e)
                {
                    // Swallowed after logging; the caller only sees the false return.
                    OnDeserializationError(e, HttpStatusCode.OK);
                }
                // For example, a 200 with a valid rule body gives true, a 404 gives false with no
                // log entry, and a 200 with "{bad" gives false and one error log.
                return result != null;
            }

            /// <summary>
            /// Matches only status 404.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Parses the body as the shared error entity, but only when the status is 404.
            /// </summary>
            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                // Same parse rules as Ok(): empty or malformed JSON throws and a literal null
                // returns null.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Logs and returns false on parse failure; returns false without logging on any other
            /// status.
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
            /// The flag's name follows the newer term, but the comparison uses
            /// HttpStatusCode.UnprocessableEntity, that is status 422.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Returns the error entity for a 422 reply and null for every other status.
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
            /// For example, a 422 with a JSON error body gives true and a populated result; a 422
            /// with an empty body gives false and one logged error.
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
            /// Logs the exception with the status as a structured {code} value; shared by all three
            /// Try methods.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of GetTransactionRule.
        /// </summary>
        public class GetTransactionRuleApiResponse : ApiResponse, IGetTransactionRuleApiResponse
        {
            /// <summary>
            /// Receives only failures from the Try methods below.
            /// </summary>
            public ILogger<GetTransactionRuleApiResponse> Logger { get; }

            /// <summary>
            /// The overload the service calls after reading the body into a string.
            /// </summary>
            public GetTransactionRuleApiResponse(ILogger<GetTransactionRuleApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Stream overload, not used by the read operation above.
            /// </summary>
            public GetTransactionRuleApiResponse(ILogger<GetTransactionRuleApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// True only for status 200, the status that carries a rule in the body.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Parses the fetched rule from the buffered body and returns null on any other status.
            /// </summary>
            public TransactionRule? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // Throws for empty or malformed JSON; callers who want no exception use the Try
                // variant.
                return JsonSerializer.Deserialize<TransactionRule>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Combines the status check and the parse; result is non-null only when true comes
            /// back.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TransactionRule? result)
            {
                result = null;
                try
                {
                    result = Ok();
                }
                catch (Exception e)
                {
                    // Logged under the response's own category; the exception goes no further.
                    OnDeserializationError(e, HttpStatusCode.OK);
                }
                return result != null;
            }

            /// <summary>
            /// Set when the server replies 404, for example for an unknown identifier.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                // The body is parsed as the shared error entity, not as a rule.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// False either for a different status or for an unparseable body; only the latter is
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
            /// Status 422 under the enum name UnprocessableEntity.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                // Reads the 422 body with the same serializer options as the other accessors.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Clears result, parses, and logs any parse exception instead of throwing.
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
            /// Every parse failure in this class is reported here at error level.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of UpdateTransactionRule.
        /// </summary>
        public class UpdateTransactionRuleApiResponse : ApiResponse, IUpdateTransactionRuleApiResponse
        {
            /// <summary>
            /// Typed per response class so that log entries can be filtered by operation.
            /// </summary>
            public ILogger<UpdateTransactionRuleApiResponse> Logger { get; }

            /// <summary>
            /// The string overload, which the update operation uses.
            /// </summary>
            public UpdateTransactionRuleApiResponse(ILogger<UpdateTransactionRuleApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// The stream overload, not called by this service.
            /// </summary>
            public UpdateTransactionRuleApiResponse(ILogger<UpdateTransactionRuleApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// A 200 reply is expected to carry the updated rule; other 2xx codes report false.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Gives the rule from a 200 body, or null when the status differs.
            /// </summary>
            public TransactionRule? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // The null-forgiving operator assumes the base class holds the buffered body.
                return JsonSerializer.Deserialize<TransactionRule>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// A safe wrapper around Ok(): parse exceptions become a logged false.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TransactionRule? result)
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

            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                // Error entity parse; malformed JSON throws here and is caught only by the Try
                // variant.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// A true return means the status was 404 and the body parsed to a non-null entity.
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
            /// Compares against 422.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                // Same parsing as the other error accessors.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// False without logging for other statuses, false with logging for a bad 422 body.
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
            /// The status goes into the log entry as a structured argument.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of DeleteTransactionRule.
        /// </summary>
        public class DeleteTransactionRuleApiResponse : ApiResponse, IDeleteTransactionRuleApiResponse
        {
            /// <summary>
            /// Receives only the deserialization errors swallowed below.
            /// </summary>
            public ILogger<DeleteTransactionRuleApiResponse> Logger { get; }

            /// <summary>
            /// The overload the delete operation uses, with the body already buffered as a string.
            /// </summary>
            public DeleteTransactionRuleApiResponse(ILogger<DeleteTransactionRuleApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// The stream overload, unused by this service.
            /// </summary>
            public DeleteTransactionRuleApiResponse(ILogger<DeleteTransactionRuleApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Exact 200 check; a bodiless 204 reply would leave this false.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// On a 200 the body is parsed as a rule, so an empty 200 body makes this throw rather
            /// than return null.
            /// </summary>
            public TransactionRule? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // An empty string makes this throw a JsonException, which TryDeserializeOkResponse
                // turns into a logged false.
                return JsonSerializer.Deserialize<TransactionRule>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// For example, a 200 with an empty body gives false and one logged error, while a 404
            /// gives false silently.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TransactionRule? result)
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
            /// Matches only 404, for example when the rule was already removed.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                // Parses the 404 body as the shared error entity.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// The out value is null whenever false is returned.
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
            /// Status 422 only.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                // Same error entity and options as the 404 accessor.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Parse exceptions are logged and turned into false.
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
                // Error-level log entry carrying the exception and the status code.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }
    }
}
