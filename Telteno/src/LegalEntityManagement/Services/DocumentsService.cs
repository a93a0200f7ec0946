/*
 * Sends the four document requests to the legal entity API and wraps each reply in a response
 * class for that operation. Every method rebuilds the full URI from HttpClient.BaseAddress and
 * adds the caller's headers, the API key and the Accept header, plus a JSON body where there is
 * one. It then sends the request, reads the body as a string, builds the response object and fires
 * the matching success callback on Events before returning. Any exception fires the matching error
 * callback and is rethrown unchanged. The response classes pair each expected status with an Is
 * check, a deserializing method and a Try form that logs failures instead of throwing.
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
    /// Documents of legal entities for verification checks: upload, read, update and delete.
    /// </summary>
    public interface IDocumentsService
    {
        /// <summary>
        /// The document, which may be null, becomes the JSON body of a POST to /documents.
        /// </summary>
        Task<IUploadDocumentForVerificationChecksApiResponse> UploadDocumentForVerificationChecksAsync(Document? document, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends a GET to /documents/{id} with the id escaped into the path.
        /// </summary>
        Task<IGetDocumentApiResponse> GetDocumentAsync(string id, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends a PATCH to /documents/{id` with the document as its JSON body.
        /// </summary>
        Task<IUpdateDocumentApiResponse> UpdateDocumentAsync(string id, Document? document, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends a DELETE to /documents/{id}; the reply is read with the same status set as the
        /// other operations.
        /// </summary>
        Task<IDeleteDocumentApiResponse> DeleteDocumentAsync(string id, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Documents of legal entities for verification checks: upload, read, update and delete.
    /// </summary>
    public sealed class DocumentsService : IDocumentsService, ITeltenoApiService
    {
        /// <summary>
        /// Used only when the injected HttpClient has no BaseAddress, and even then only after
        /// passing through ConstructHostUrl.
        /// </summary>
        private const string BASE_URL = "https://legalentity-api-test.telteno.com/legalEntityManagement/v1";
        /// <summary>
        /// One options instance serves both request serialization and response deserialization, so
        /// both directions use the same naming and converter settings.
        /// </summary>
        private readonly JsonSerializerOptions _jsonSerializerOptions;

        public ILoggerFactory LoggerFactory { get; }

        public ILogger<DocumentsService> Logger { get; }

        public HttpClient HttpClient { get; }

        /// <summary>
        /// When null, no success or error callbacks fire and the methods behave the same otherwise.
        /// </summary>
        public DocumentsServiceEvents? Events { get; }

        /// <summary>
        /// Get() is called once per request, so each request carries whatever token the provider
        /// returns at that moment.
        /// </summary>
        public ITokenProvider<ApiKeyToken> ApiKeyProvider { get; }

        public DocumentsService(TeltenoOptionsProvider teltenoOptionsProvider, ILogger<DocumentsService> logger, ILoggerFactory loggerFactory, HttpClient httpClient, JsonSerializerOptionsProvider jsonSerializerOptionsProvider, ITokenProvider<ApiKeyToken> apiKeyProvider, DocumentsServiceEvents? documentsServiceEvents = null)
        {
            _jsonSerializerOptions = jsonSerializerOptionsProvider.Options;
            LoggerFactory = loggerFactory;
            // A null logger is replaced by a no-op logger. The logger factory gets no such
            // fallback and is used on every successful send.
            Logger = logger ?? NullLogger<DocumentsService>.Instance;
            // A BaseAddress already set by the caller is kept. Otherwise it is written onto the
            // injected HttpClient itself, so other users of that instance see it too.
            if (httpClient.BaseAddress == null)
            {
                httpClient.BaseAddress = new Uri(teltenoOptionsProvider.Options.ConstructHostUrl(BASE_URL));
            }
            HttpClient = httpClient;
            Events = documentsServiceEvents;
            ApiKeyProvider = apiKeyProvider;
        }

        public async Task<IUploadDocumentForVerificationChecksApiResponse> UploadDocumentForVerificationChecksAsync(Document? document, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Created outside the try, but only its properties are set inside, so every failure
            // after it reaches the error callback.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                // BaseAddress is non-null after construction unless changed later. Only host, port
                // and scheme are copied, so any query or fragment on the base address is dropped.
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // With a base path of /legalEntityManagement/v1 the path becomes
                // /legalEntityManagement/v1/documents. A root base of / becomes /documents rather
                // than //documents.
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/documents" : HttpClient.BaseAddress.AbsolutePath + "/documents";

                // Caller headers go on first, so the key, library and Accept headers below are
                // added after them.
                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // A null document serializes to the JSON literal null, so the request is still
                // sent with a body.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(document, _jsonSerializerOptions));
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                // The upload and update paths add these three library headers; the get and delete
                // paths do not call them.
                httpRequestMessage.AddUserAgentToHeaders();
                httpRequestMessage.AddLibraryNameToHeader();
                httpRequestMessage.AddLibraryVersionToHeader();
                // StringContent starts as text/plain; the content type is replaced only when the
                // selector returns a value.
                string? contentType = ClientUtils.SelectHeaderContentType(new string[] { "application/json" });
                if (contentType != null)
                    httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // Setting the method last is harmless, since nothing reads it before SendAsync.
                httpRequestMessage.Method = HttpMethod.Post;

                // Taken after the request is built and just before sending, so RequestedAt marks
                // the send and not the start of the call.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                // Each response type gets its own typed logger, used only to log deserialization
                // failures.
                ILogger<DocumentsService.UploadDocumentForVerificationChecksApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<DocumentsService.UploadDocumentForVerificationChecksApiResponse>();
                // The body is read in full before the using statements dispose the response,
                // because the response object keeps only this string.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The path passed is the template /documents, not the full URI, so it stays the
                // same across base addresses.
                DocumentsService.UploadDocumentForVerificationChecksApiResponse apiResponse = new DocumentsService.UploadDocumentForVerificationChecksApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/documents", requestedAt, _jsonSerializerOptions);
                // Fires for every status the server returns. A 404 or 422 is not an exception here
                // and comes back as a normal response.
                Events?.ExecuteOnUploadDocumentForVerificationChecks(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Also runs for cancellation, for failures while building the request and for
                // exceptions thrown by the success callback, since all of these happen inside the
                // try.
                Events?.ExecuteOnErrorUploadDocumentForVerificationChecks(e);
                // The bare throw keeps the original exception and stack trace for the caller.
                throw;
            }
        }

        public async Task<IGetDocumentApiResponse> GetDocumentAsync(string id, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Same flow as the upload method, without a request body or content type.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // Assigning the path to UriBuilder escapes the braces of the template, which is
                // why the next line looks for %7Bid%7D and not {id}.
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/documents/{id}" : HttpClient.BaseAddress.AbsolutePath + "/documents/{id}";
                // The id is escaped with EscapeDataString before insertion, so an id such as D 1
                // becomes D%201 in the replacement text.
                uriBuilder.Path = uriBuilder.Path.Replace("%7Bid%7D", Uri.EscapeDataString(id));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // A GET carries no content, so no Content-Type is set.
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Get;

                // Taken just before sending, as in the upload method.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<DocumentsService.GetDocumentApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<DocumentsService.GetDocumentApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The unfilled template /documents/{id} is stored as the path, not the path with
                // the id inserted.
                DocumentsService.GetDocumentApiResponse apiResponse = new DocumentsService.GetDocumentApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/documents/{id}", requestedAt, _jsonSerializerOptions);
                // Runs for any returned status, including 404 and 422.
                Events?.ExecuteOnGetDocument(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Runs for any exception inside the try, including one from the success callback,
                // before the rethrow.
                Events?.ExecuteOnErrorGetDocument(e);
                throw;
            }
        }

        public async Task<IUpdateDocumentApiResponse> UpdateDocumentAsync(string id, Document? document, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Follows the upload flow but targets /documents/{id} with the PATCH method.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/documents/{id}" : HttpClient.BaseAddress.AbsolutePath + "/documents/{id}";
                // The escaped template braces are replaced by the escaped id, as in the get
                // method.
                uriBuilder.Path = uriBuilder.Path.Replace("%7Bid%7D", Uri.EscapeDataString(id));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // The whole document is serialized as the PATCH body; a null document sends the
                // literal null.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(document, _jsonSerializerOptions));
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                httpRequestMessage.AddUserAgentToHeaders();
                httpRequestMessage.AddLibraryNameToHeader();
                httpRequestMessage.AddLibraryVersionToHeader();
                string? contentType = ClientUtils.SelectHeaderContentType(new string[] { "application/json" });
                // The JSON content type overrides the text/plain default of StringContent only
                // when the selector returns a value.
                if (contentType != null)
                    httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // PATCH is set last, after every header is in place.
                httpRequestMessage.Method = HttpMethod.Patch;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<DocumentsService.UpdateDocumentApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<DocumentsService.UpdateDocumentApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The stored path is the unfilled template, so responses for different ids carry
                // the same Path.
                DocumentsService.UpdateDocumentApiResponse apiResponse = new DocumentsService.UpdateDocumentApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/documents/{id}", requestedAt, _jsonSerializerOptions);
                // Fires for any returned status.
                Events?.ExecuteOnUpdateDocument(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Runs for any failure inside the try, then the exception is rethrown unchanged.
                Events?.ExecuteOnErrorUpdateDocument(e);
                throw;
            }
        }

        public async Task<IDeleteDocumentApiResponse> DeleteDocumentAsync(string id, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Same flow as the get method, but with DELETE.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/documents/{id}" : HttpClient.BaseAddress.AbsolutePath + "/documents/{id}";
                // The escaped template braces are replaced by the escaped id.
                uriBuilder.Path = uriBuilder.Path.Replace("%7Bid%7D", Uri.EscapeDataString(id));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // The token is added before RequestUri is set; the order of these two steps does
                // not matter before sending.
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // A DELETE carries no content and no library headers.
                httpRequestMessage.Method = HttpMethod.Delete;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<DocumentsService.DeleteDocumentApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<DocumentsService.DeleteDocumentApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The response class still offers a Document read on 200, so a 200 with an empty
                // or non-JSON body fails only when read.
                DocumentsService.DeleteDocumentApiResponse apiResponse = new DocumentsService.DeleteDocumentApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/documents/{id}", requestedAt, _jsonSerializerOptions);
                // Fires for any returned status.
                Events?.ExecuteOnDeleteDocument(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Runs for any exception inside the try before the rethrow.
                Events?.ExecuteOnErrorDeleteDocument(e);
                throw;
            }
        }

        /// <summary>
        /// The response of UploadDocumentForVerificationChecks.
        /// </summary>
        public class UploadDocumentForVerificationChecksApiResponse : ApiResponse, IUploadDocumentForVerificationChecksApiResponse
        {
            /// <summary>
            /// Used only by OnDeserializationError, to log bodies that fail to deserialize.
            /// </summary>
            public ILogger<UploadDocumentForVerificationChecksApiResponse> Logger { get; }

            /// <summary>
            /// The service uses this constructor, passing the body it has already read.
            /// </summary>
            public UploadDocumentForVerificationChecksApiResponse(ILogger<UploadDocumentForVerificationChecksApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Takes a stream instead, which the base class reads to a string before this body
            /// runs.
            /// </summary>
            public UploadDocumentForVerificationChecksApiResponse(ILogger<UploadDocumentForVerificationChecksApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Returns null for any status other than 200 without touching the body. On 200 a body
            /// of the JSON literal null also gives null, and a null RawContent makes Deserialize
            /// throw.
            /// </summary>
            public Document? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<Document>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Returns false in three cases: a status other than 200, a body that deserializes to
            /// null, or a body that fails to deserialize. Only the last is logged, and nothing is
            /// rethrown.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out Document? result)
            {
                result = null;
                try
                {
                    result = Ok();
                }
                catch (Exception e)
                {
                    // The exception is logged with the status it was read for and then dropped, so
                    // result stays null.
                    OnDeserializationError(e, HttpStatusCode.OK);
                }
                return result != null;
            }

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Reads the error entity only on 404; any other status gives null.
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
            /// Works like the OK form: false for another status, a null result or a logged
            /// deserialization failure.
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
            /// Reads the error entity only on 422, which HttpStatusCode names UnprocessableEntity.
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
            /// Same Try pattern for the 422 body; failures are logged against UnprocessableEntity.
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
            /// The status goes into the log as a structured value named code, so logs can be
            /// filtered by it.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of GetDocument.
        /// </summary>
        public class GetDocumentApiResponse : ApiResponse, IGetDocumentApiResponse
        {
            /// <summary>
            /// Used only to log deserialization failures.
            /// </summary>
            public ILogger<GetDocumentApiResponse> Logger { get; }

            public GetDocumentApiResponse(ILogger<GetDocumentApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public GetDocumentApiResponse(ILogger<GetDocumentApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Returns the document only on 200, and null for every other status.
            /// </summary>
            public Document? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<Document>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// False for another status, a null body value or a logged failure; never throws on a
            /// bad body.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out Document? result)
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
            /// Reads the error entity on 404 only.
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
            /// Same Try pattern for 404; failures are logged and swallowed.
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
            /// Reads the error entity on 422 only.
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
            /// Same Try pattern for 422.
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
            /// Logs the exception with the status it was read for.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of UpdateDocument.
        /// </summary>
        public class UpdateDocumentApiResponse : ApiResponse, IUpdateDocumentApiResponse
        {
            /// <summary>
            /// Used only to log deserialization failures.
            /// </summary>
            public ILogger<UpdateDocumentApiResponse> Logger { get; }

            public UpdateDocumentApiResponse(ILogger<UpdateDocumentApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public UpdateDocumentApiResponse(ILogger<UpdateDocumentApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Returns the updated document only on 200, and null otherwise.
            /// </summary>
            public Document? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<Document>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// False for another status, a null body value or a logged failure.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out Document? result)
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
            /// Reads the error entity on 404 only.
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
            /// Same Try pattern for 404.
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
            /// Reads the error entity on 422 only.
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
            /// Same Try pattern for 422.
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
            /// Logs the exception with the status it was read for.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of DeleteDocument.
        /// </summary>
        public class DeleteDocumentApiResponse : ApiResponse, IDeleteDocumentApiResponse
        {
            /// <summary>
            /// Used only to log deserialization failures.
            /// </summary>
            public ILogger<DeleteDocumentApiResponse> Logger { get; }

            public DeleteDocumentApiResponse(ILogger<DeleteDocumentApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public DeleteDocumentApiResponse(ILogger<DeleteDocumentApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Returns a document only on 200; another status gives null without reading the body.
            /// </summary>
            public Document? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<Document>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// False for another status, a null body value or a logged failure, so an empty 200
            /// body is reported as false rather than thrown.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out Document? result)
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
            /// Reads the error entity on 404 only.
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
            /// Same Try pattern for 404.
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
            /// Reads the error entity on 422 only.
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
            /// Same Try pattern for 422.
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
                // Logs the exception with the status it was read for; the caller sees only the
                // false result.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }
    }
}
