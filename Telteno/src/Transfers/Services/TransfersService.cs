/*
 * Sends the transfer API's six operations over an injected HttpClient and wraps each reply in a
 * response object specific to that operation. Every method builds its URI from the client's base
 * address plus a fixed path. It adds caller headers from RequestOptions and an API key from the
 * token provider, and serializes any body with the shared serializer options. It then sends, reads
 * the reply body into a string, and hands everything to the response class. Optional event hooks
 * receive each finished response, or any exception, which is then rethrown. Response classes
 * deserialize only on demand: the caller checks a status flag, then calls the matching accessor or
 * its Try variant.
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
using Telteno.Transfers.Client;
using Telteno.Transfers.Models;

namespace Telteno.Transfers.Services
{
    /// <summary>
    /// Transfers: send funds, list and read transfers, return a transfer, approve or cancel initiated ones.
    /// </summary>
    public interface ITransfersService
    {
        /// <summary>
        /// A null transfer is still sent; it serializes to the JSON literal null and becomes the
        /// request body.
        /// </summary>
        Task<ITransferFundsApiResponse> TransferFundsAsync(Transfer? transfer, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// A null balanceAccountId leaves the query parameter out instead of sending it empty.
        /// </summary>
        Task<IGetAllTransfersApiResponse> GetAllTransfersAsync(string? balanceAccountId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// The id is percent-escaped into the path, so a slash in it becomes %2F rather than a
        /// segment separator.
        /// </summary>
        Task<IGetTransferApiResponse> GetTransferAsync(string id, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// The transferId is escaped into the path the same way, and the optional return details
        /// travel as the JSON body.
        /// </summary>
        Task<IReturnTransferApiResponse> ReturnTransferAsync(string transferId, TransferReturn? transferReturn, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Approve and cancel take the same TransferIds body and differ only in endpoint path,
        /// hooks and response type.
        /// </summary>
        Task<IApproveInitiatedTransfersApiResponse> ApproveInitiatedTransfersAsync(TransferIds? transferIds, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        Task<ICancelInitiatedTransfersApiResponse> CancelInitiatedTransfersAsync(TransferIds? transferIds, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Transfers: send funds, list and read transfers, return a transfer, approve or cancel initiated ones.
    /// </summary>
    public sealed class TransfersService : ITransfersService, ITeltenoApiService
    {
        /// <summary>
        /// Used only when the injected HttpClient has no base address, and even then it first
        /// passes through ConstructHostUrl of the configured options.
        /// </summary>
        private const string BASE_URL = "https://balanceplatform-api-test.telteno.com/transfers/v1";
        /// <summary>
        /// Taken from the provider once at construction. The same instance serializes every request
        /// body and is passed to every response for deserialization.
        /// </summary>
        private readonly JsonSerializerOptions _jsonSerializerOptions;

        public ILoggerFactory LoggerFactory { get; }

        public ILogger<TransfersService> Logger { get; }

        public HttpClient HttpClient { get; }

        /// <summary>
        /// Optional; when it is null, neither success nor error hooks run for any operation.
        /// </summary>
        public TransfersServiceEvents? Events { get; }

        public ITokenProvider<ApiKeyToken> ApiKeyProvider { get; }

        /// <summary>
        /// Prepares the shared HttpClient once, so every operation can build its URI from the
        /// client's base address.
        /// </summary>
        public TransfersService(TeltenoOptionsProvider teltenoOptionsProvider, ILogger<TransfersService> logger, ILoggerFactory loggerFactory, HttpClient httpClient, JsonSerializerOptionsProvider jsonSerializerOptionsProvider, ITokenProvider<ApiKeyToken> apiKeyProvider, TransfersServiceEvents? transfersServiceEvents = null)
        {
            _jsonSerializerOptions = jsonSerializerOptionsProvider.Options;
            LoggerFactory = loggerFactory;
            // A null logger is replaced by a no-op instance, so Logger is never null.
            Logger = logger ?? NullLogger<TransfersService>.Instance;
            // An address already set on the client wins. The injected client is modified in place,
            // so other users of the same instance see the new base address.
            if (httpClient.BaseAddress == null)
            {
                httpClient.BaseAddress = new Uri(teltenoOptionsProvider.Options.ConstructHostUrl(BASE_URL));
            }
            HttpClient = httpClient;
            Events = transfersServiceEvents;
            ApiKeyProvider = apiKeyProvider;
        }

        /// <summary>
        /// Posts the transfer as JSON to the transfers path and returns the wrapped reply whatever
        /// its status. A non-success status does not throw; it shows up only in the response flags.
        /// </summary>
        public async Task<ITransferFundsApiResponse> TransferFundsAsync(Transfer? transfer, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // A new builder per call means concurrent calls never share URI state.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                // BaseAddress is non-null here because the constructor fills it in when missing.
                // Only host, port and scheme are copied, so the base address's query and fragment
                // are dropped.
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // The root check avoids a doubled slash: a base path of "/" gives "/transfers",
                // while a base path of "/api" gives "/api/transfers".
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/transfers" : HttpClient.BaseAddress.AbsolutePath + "/transfers";

                // Caller-supplied headers go on first, and the key and library headers below are
                // added after them.
                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // Content has to exist before its ContentType is set further down, which reads
                // Content.Headers. StringContent starts out as text/plain in UTF-8 until the JSON
                // media type replaces that.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(transfer, _jsonSerializerOptions));
                // A token is fetched from the provider on every call rather than cached by the
                // service.
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                // The URI is read only now, after the path is complete, because UriBuilder.Uri
                // reflects the builder's state at the moment it is read.
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                httpRequestMessage.AddUserAgentToHeaders();
                httpRequestMessage.AddLibraryNameToHeader();
                httpRequestMessage.AddLibraryVersionToHeader();
                string? contentType = ClientUtils.SelectHeaderContentType(new string[] { "application/json" });
                // When SelectHeaderContentType yields null, the body keeps StringContent's default
                // text/plain media type.
                if (contentType != null)
                    httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                // The JSON Accept header is added only when SelectHeaderAccept returns a value;
                // otherwise the request carries no Accept entry from here.
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Post;

                // The timestamp is taken just before sending, so it marks when the request went
                // out, not when the reply arrived.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                // Each response gets a logger typed to its own class, which its Try methods use
                // when the body fails to deserialize.
                ILogger<TransfersService.TransferFundsApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TransfersService.TransferFundsApiResponse>();
                // The body is read fully into a string now, because the using declaration disposes
                // the HttpResponseMessage when this method returns, while the response object is
                // read later.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The unresolved path template is passed along, not the concrete URI built above.
                TransfersService.TransferFundsApiResponse apiResponse = new TransfersService.TransferFundsApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/transfers", requestedAt, _jsonSerializerOptions);
                // The success hook runs inside the try, so an exception it throws reaches the
                // error hook and is then rethrown.
                Events?.ExecuteOnTransferFunds(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Any failure, including cancellation through the token, goes to the error hook
                // first. The bare throw then rethrows the original exception with its stack trace
                // intact.
                Events?.ExecuteOnErrorTransferFunds(e);
                throw;
            }
        }

        /// <summary>
        /// Fetches transfers with a bodyless GET, optionally filtered by balance account. It
        /// follows the same send, wrap and hook sequence as TransferFundsAsync.
        /// </summary>
        public async Task<IGetAllTransfersApiResponse> GetAllTransfersAsync(string? balanceAccountId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/transfers" : HttpClient.BaseAddress.AbsolutePath + "/transfers";

                // Parsing an empty string yields an empty, writable name-value collection that
                // gathers the query parameters.
                NameValueCollection parseQueryStringResult = System.Web.HttpUtility.ParseQueryString(string.Empty);
                // Only a non-null balanceAccountId adds the parameter, converted to text by
                // ParameterToString.
                if (balanceAccountId != null)
                    parseQueryStringResult["balanceAccountId"] = ClientUtils.ParameterToString(balanceAccountId);
                // The collection is turned into the query string only after every optional
                // parameter has been considered.
                uriBuilder.Query = ClientUtils.BuildQueryString(parseQueryStringResult);

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // No Content is created for this GET, so unlike the POST methods, no content type
                // is ever set.
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Get;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TransfersService.GetAllTransfersApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TransfersService.GetAllTransfersApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // On a 200 reply, this response deserializes the body as a list of transfers
                // rather than as a single transfer.
                TransfersService.GetAllTransfersApiResponse apiResponse = new TransfersService.GetAllTransfersApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/transfers", requestedAt, _jsonSerializerOptions);
                Events?.ExecuteOnGetAllTransfers(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // The error hook is specific to this operation, so hook subscribers can tell which
                // call failed.
                Events?.ExecuteOnErrorGetAllTransfers(e);
                throw;
            }
        }

        /// <summary>
        /// Reads one transfer by its ID, which becomes a path segment rather than a query
        /// parameter.
        /// </summary>
        public async Task<IGetTransferApiResponse> GetTransferAsync(string id, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // UriBuilder escapes the template's braces when the path is assigned, so the
                // placeholder is stored as %7Bid%7D.
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/transfers/{id}" : HttpClient.BaseAddress.AbsolutePath + "/transfers/{id}";
                // The escaped placeholder is swapped for the escaped id: with a base path of
                // "/api" and id "abc", "/api/transfers/%7Bid%7D" becomes "/api/transfers/abc".
                uriBuilder.Path = uriBuilder.Path.Replace("%7Bid%7D", Uri.EscapeDataString(id));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // Only a JSON Accept header is set here; this GET carries no body and no content
                // type.
                httpRequestMessage.Method = HttpMethod.Get;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TransfersService.GetTransferApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TransfersService.GetTransferApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                TransfersService.GetTransferApiResponse apiResponse = new TransfersService.GetTransferApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/transfers/{id}", requestedAt, _jsonSerializerOptions);
                Events?.ExecuteOnGetTransfer(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                Events?.ExecuteOnErrorGetTransfer(e);
                throw;
            }
        }

        /// <summary>
        /// Posts a TransferReturn body to the returns sub-path of the given transfer. The
        /// transferId is substituted into the path the same way as the id in GetTransferAsync.
        /// </summary>
        public async Task<IReturnTransferApiResponse> ReturnTransferAsync(string transferId, TransferReturn? transferReturn, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/transfers/{transferId}/returns" : HttpClient.BaseAddress.AbsolutePath + "/transfers/{transferId}/returns";
                // The placeholder text must match the template exactly, including case, because
                // Replace is ordinal. Otherwise nothing is replaced and the escaped braces stay in
                // the URI.
                uriBuilder.Path = uriBuilder.Path.Replace("%7BtransferId%7D", Uri.EscapeDataString(transferId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // A null transferReturn is sent as the JSON literal null, not as an empty body.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(transferReturn, _jsonSerializerOptions));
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

                httpRequestMessage.Method = HttpMethod.Post;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TransfersService.ReturnTransferApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TransfersService.ReturnTransferApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The 200 body of this reply is read as a TransferReturn, the same type that was
                // sent.
                TransfersService.ReturnTransferApiResponse apiResponse = new TransfersService.ReturnTransferApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/transfers/{transferId}/returns", requestedAt, _jsonSerializerOptions);
                Events?.ExecuteOnReturnTransfer(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                Events?.ExecuteOnErrorReturnTransfer(e);
                throw;
            }
        }

        /// <summary>
        /// Posts a set of transfer IDs to the approve path. Success shows up as a 204 flag on the
        /// response, with no body to read.
        /// </summary>
        public async Task<IApproveInitiatedTransfersApiResponse> ApproveInitiatedTransfersAsync(TransferIds? transferIds, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/transfers/approve" : HttpClient.BaseAddress.AbsolutePath + "/transfers/approve";

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // The whole TransferIds object becomes the body; nothing here checks its contents
                // or count before sending.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(transferIds, _jsonSerializerOptions));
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

                // The method is set last, but any point before SendAsync would do, because nothing
                // earlier depends on it.
                httpRequestMessage.Method = HttpMethod.Post;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TransfersService.ApproveInitiatedTransfersApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TransfersService.ApproveInitiatedTransfersApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                TransfersService.ApproveInitiatedTransfersApiResponse apiResponse = new TransfersService.ApproveInitiatedTransfersApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/transfers/approve", requestedAt, _jsonSerializerOptions);
                Events?.ExecuteOnApproveInitiatedTransfers(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                Events?.ExecuteOnErrorApproveInitiatedTransfers(e);
                throw;
            }
        }

        /// <summary>
        /// Mirrors ApproveInitiatedTransfersAsync step for step; only the path, the event hooks and
        /// the response type differ.
        /// </summary>
        public async Task<ICancelInitiatedTransfersApiResponse> CancelInitiatedTransfersAsync(TransferIds? transferIds, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // With a root base address the path is "/transfers/cancel", and with a base path
                // of "/api" it is "/api/transfers/cancel".
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/transfers/cancel" : HttpClient.BaseAddress.AbsolutePath + "/transfers/cancel";

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(transferIds, _jsonSerializerOptions));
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

                httpRequestMessage.Method = HttpMethod.Post;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TransfersService.CancelInitiatedTransfersApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TransfersService.CancelInitiatedTransfersApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                TransfersService.CancelInitiatedTransfersApiResponse apiResponse = new TransfersService.CancelInitiatedTransfersApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/transfers/cancel", requestedAt, _jsonSerializerOptions);
                // Subscribers see the response before the caller does, but it has not been
                // deserialized yet.
                Events?.ExecuteOnCancelInitiatedTransfers(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                Events?.ExecuteOnErrorCancelInitiatedTransfers(e);
                throw;
            }
        }

        /// <summary>
        /// The response of TransferFunds.
        /// </summary>
        public class TransferFundsApiResponse : ApiResponse, ITransferFundsApiResponse
        {
            /// <summary>
            /// Records deserialization failures caught by the Try methods; it has no effect on the
            /// HTTP outcome.
            /// </summary>
            public ILogger<TransferFundsApiResponse> Logger { get; }

            /// <summary>
            /// The constructor the service uses, receiving a body already read into a string.
            /// </summary>
            public TransferFundsApiResponse(ILogger<TransferFundsApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// A second constructor that takes a content stream instead; TransfersService always
            /// uses the string form.
            /// </summary>
            public TransferFundsApiResponse(ILogger<TransferFundsApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// StatusCode comes from the base ApiResponse. Since each flag tests a different code,
            /// at most one flag is true, and all are false for codes not listed.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Returns null for any status other than 200 without reading the body. On a 200,
            /// malformed JSON throws from the deserializer.
            /// </summary>
            public Transfer? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // RawContent is assumed non-null on a 200, and it is parsed with the serializer
                // options given at construction.
                return JsonSerializer.Deserialize<Transfer>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Catches deserialization exceptions, logs them, and returns false. False also results
            /// from a non-200 status or from a body that is the literal null.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out Transfer? result)
            {
                // The out value is cleared first, so it is null on every path that does not reach
                // a successful deserialization.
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
            /// A 404 body is read as the shared error entity rather than as a Transfer.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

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
            /// HTTP 422 is the UnprocessableEntity member of HttpStatusCode; its body uses the same
            /// error entity as 404.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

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
            /// The status is logged as the structured value {code}, which shows which accessor's
            /// body could not be parsed.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of GetAllTransfers.
        /// </summary>
        public class GetAllTransfersApiResponse : ApiResponse, IGetAllTransfersApiResponse
        {
            /// <summary>
            /// Like every response class here, it has its own typed logger, so log output names the
            /// operation whose body failed.
            /// </summary>
            public ILogger<GetAllTransfersApiResponse> Logger { get; }

            public GetAllTransfersApiResponse(ILogger<GetAllTransfersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public GetAllTransfersApiResponse(ILogger<GetAllTransfersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// A 200 for this operation means the list request succeeded, even if the list it
            /// carries is empty.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            public TransferList? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // On 200 the body is a TransferList, not a single Transfer.
                return JsonSerializer.Deserialize<TransferList>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// False comes back with a logged error on bad JSON, and silently when the status is
            /// not 200.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TransferList? result)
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

            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                // The error body is parsed only when the status is 404; for other statuses the raw
                // text is never read by this accessor.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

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

            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                // A 422 for a listing reply is parsed into the same error entity used by every
                // other operation.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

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
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of GetTransfer.
        /// </summary>
        public class GetTransferApiResponse : ApiResponse, IGetTransferApiResponse
        {
            public ILogger<GetTransferApiResponse> Logger { get; }

            public GetTransferApiResponse(ILogger<GetTransferApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public GetTransferApiResponse(ILogger<GetTransferApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// On 200 the body is one Transfer, the same type TransferFundsAsync returns.
            /// </summary>
            public Transfer? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<Transfer>(RawContent!, _jsonSerializerOptions);
            }

            public bool TryDeserializeOkResponse([NotNullWhen(true)] out Transfer? result)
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
                // Success means both a 200 status and a body that produced a non-null Transfer.
                return result != null;
            }

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                // A 404 here means no transfer matched the requested path; the body is read as the
                // common error entity.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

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

            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            public bool TryDeserializeUnprocessableContentResponse([NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                result = null;
                try
                {
                    // Any exception from UnprocessableContent is swallowed after logging, so
                    // callers must check the returned flag.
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
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of ReturnTransfer.
        /// </summary>
        public class ReturnTransferApiResponse : ApiResponse, IReturnTransferApiResponse
        {
            public ILogger<ReturnTransferApiResponse> Logger { get; }

            public ReturnTransferApiResponse(ILogger<ReturnTransferApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public ReturnTransferApiResponse(ILogger<ReturnTransferApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public bool IsOk => HttpStatusCode.OK == StatusCode;

            public TransferReturn? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // The reply is deserialized as a TransferReturn using the same options that
                // serialized the request.
                return JsonSerializer.Deserialize<TransferReturn>(RawContent!, _jsonSerializerOptions);
            }

            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TransferReturn? result)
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

            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                // For a 404 the error entity comes from the same stored string, so repeated calls
                // parse it again each time.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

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

            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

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
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of ApproveInitiatedTransfers.
        /// </summary>
        public class ApproveInitiatedTransfersApiResponse : ApiResponse, IApproveInitiatedTransfersApiResponse
        {
            public ILogger<ApproveInitiatedTransfersApiResponse> Logger { get; }

            public ApproveInitiatedTransfersApiResponse(ILogger<ApproveInitiatedTransfersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public ApproveInitiatedTransfersApiResponse(ILogger<ApproveInitiatedTransfersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// A 204 carries no body, so this flag has no deserializing accessor and is the only
            /// success check.
            /// </summary>
            public bool IsNoContent => HttpStatusCode.NoContent == StatusCode;

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                // A 404 is the only case in which this accessor reads the body.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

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

            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            public bool TryDeserializeUnprocessableContentResponse([NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                result = null;
                try
                {
                    // Returns false both when the status is not 422 and when its body cannot be
                    // parsed; only the second case is logged.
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
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of CancelInitiatedTransfers.
        /// </summary>
        public class CancelInitiatedTransfersApiResponse : ApiResponse, ICancelInitiatedTransfersApiResponse
        {
            public ILogger<CancelInitiatedTransfersApiResponse> Logger { get; }

            public CancelInitiatedTransfersApiResponse(ILogger<CancelInitiatedTransfersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public CancelInitiatedTransfersApiResponse(ILogger<CancelInitiatedTransfersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// As with approve, success is the 204 flag alone; there is no payload to deserialize.
            /// </summary>
            public bool IsNoContent => HttpStatusCode.NoContent == StatusCode;

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                // Error bodies are deserialized on demand from the string captured when the
                // response was built.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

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

            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            public bool TryDeserializeUnprocessableContentResponse([NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                result = null;
                try
                {
                    // Deserialization errors never escape this method; they are logged with status
                    // 422 and reported as false.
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
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }
    }
}
