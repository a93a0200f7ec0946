/*
 * Wraps the grant and disbursement endpoints of the capital API as async methods. Each method
 * builds one HttpRequestMessage, sends it through the injected HttpClient and wraps the reply in a
 * response type made for that endpoint. Every method follows the same order: compose the URI from
 * HttpClient.BaseAddress plus a path template, add request-option headers, the API key token and
 * an Accept header, set the verb, send, then read the body as a string and hand it, with the
 * shared JSON options, to the response type. The response goes to the matching Events callback
 * before it is returned, whatever its status code. Exceptions go to the matching error callback
 * and are rethrown. The four reads use GET, RequestGrant posts a JSON body and
 * UpdateGrantDisbursement patches one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Telteno.Capital.Client;
using Telteno.Capital.Models;
using Telteno.Core.Auth;
using Telteno.Core.Client;
using Telteno.Core.Client.Extensions;

using Microsoft.Extensions.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Telteno.Capital.Services
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public sealed partial class GrantsService : IGrantsService, ITeltenoApiService
    {
        /// <summary>
        /// Used only by the constructor, and only when the injected HttpClient has no BaseAddress.
        /// The address built from it then supplies the path prefix that every method puts in front
        /// of its route.
        /// </summary>
        private const string BASE_URL = "https://balanceplatform-api-test.telteno.com/capital/v1";

        /// <summary>
        /// Set once in the constructor and passed into every response object, so request bodies and
        /// response parsing share the same serializer settings.
        /// </summary>
        private JsonSerializerOptions _jsonSerializerOptions;
        
        /// <summary>
        /// The logger factory
        /// </summary>
        public ILoggerFactory LoggerFactory { get; }

        /// <summary>
        /// The logger
        /// </summary>
        public ILogger<GrantsService> Logger {get; }

        /// <summary>
        /// The HttpClient
        /// </summary>
        public HttpClient HttpClient { get; }

        /// <summary>
        /// The grants service events.
        /// </summary>
        public GrantsServiceEvents Events { get; }

        /// <summary>
        /// The API key provider.
        /// </summary>
        public ITokenProvider<ApiKeyToken> ApiKeyProvider { get; }

    /// <summary>
    /// The current API version.
    /// </summary>
    public static string ApiVersion
    {
        // Static and constant; it does not change with the configured base address.
        get
        {
            return "1";
        }
    }

        /// <summary>
        /// Initializes a new instance of the <see cref="GrantsService" />.
        /// </summary>
        /// <param name="teltenoOptionsProvider"></param>
        /// <param name="logger"></param>
        /// <param name="loggerFactory"></param>
        /// <param name="httpClient"></param>
        /// <param name="jsonSerializerOptionsProvider"></param>
        /// <param name="apiKeyProvider"></param>
        /// <param name="grantsServiceEvents"></param>
        public GrantsService(TeltenoOptionsProvider teltenoOptionsProvider, ILogger<GrantsService> logger, ILoggerFactory loggerFactory, HttpClient httpClient, JsonSerializerOptionsProvider jsonSerializerOptionsProvider, ITokenProvider<ApiKeyToken> apiKeyProvider, GrantsServiceEvents? grantsServiceEvents = null)
        {
            // The options object is captured once here and reused for the lifetime of this
            // service.
            _jsonSerializerOptions = jsonSerializerOptionsProvider.Options;
            this.LoggerFactory = loggerFactory;
            // A null logger is replaced with a no-op instance, so logging calls need no null
            // checks.
            this.Logger = logger ?? NullLogger<GrantsService>.Instance;
            // The injected client is changed in place. A BaseAddress the caller already set wins,
            // and only an empty one is filled from the options and BASE_URL. Because the same
            // HttpClient instance is kept, any other user of that client sees the change too.
            if (httpClient.BaseAddress == null)
            {
                httpClient.BaseAddress = new Uri(teltenoOptionsProvider.Options.ConstructHostUrl(BASE_URL));
            }
            this.HttpClient = httpClient;
            // May be null (the default argument), which is why every method calls it through the
            // ?. operator.
            this.Events = grantsServiceEvents;
            this.ApiKeyProvider = apiKeyProvider;
        }

        /// <summary>
        /// Get a list of disbursements under a grant
        /// </summary>
        /// <exception cref="TeltenoException">Thrown when fails to make API call</exception>
        /// <param name="grantId">The unique identifier of the Grant.</param>
        /// <param name="requestOptions">Request options for the grants service.</param>
        /// <param name="cancellationToken">Cancellation cancellationToken for the grants service.</param>
        /// <returns><see cref="Task"/>A task that represents the asynchronous GetAllGrantDisbursements operation.</returns>
        public async Task<IGetAllGrantDisbursementsApiResponse> GetAllGrantDisbursementsAsync(string grantId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Starts empty and takes scheme, host and port from BaseAddress below. Because
            // RequestUri ends up absolute, HttpClient does not resolve it against BaseAddress
            // again. The query and fragment of the base are not copied.
            UriBuilder uriBuilder = new UriBuilder();
            try
            {
                // Disposed when the method exits, after the response object has been built; the
                // returned response still holds a reference to this message.
                using (HttpRequestMessage httpRequestMessage = new HttpRequestMessage())
                {
                    // BaseAddress is expected to be non-null here, which the constructor arranges
                    // when it starts out empty.
                    uriBuilder.Host = HttpClient.BaseAddress!.Host;
                    uriBuilder.Port = HttpClient.BaseAddress!.Port;
                    uriBuilder.Scheme = HttpClient.BaseAddress!.Scheme;
                    // When the base path is just "/", the template is used alone, so the path does
                    // not start with "//". Otherwise it is appended: a base path "/capital/v1"
                    // gives "/capital/v1/grants/{grantId}/disbursements".
                    uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/grants/{grantId}/disbursements" : HttpClient.BaseAddress.AbsolutePath + "/grants/{grantId}/disbursements";
                    // The Path setter percent-escapes the braces, so the placeholder is searched
                    // as "%7BgrantId%7D" rather than "{grantId}". The id goes through
                    // Uri.EscapeDataString, so characters such as '/' or '?' are encoded instead
                    // of acting as delimiters. A null grantId makes ToString throw a
                    // NullReferenceException, which reaches the error callback below.
                    uriBuilder.Path = uriBuilder.Path.Replace("%7BgrantId%7D", Uri.EscapeDataString(grantId.ToString()));
                


                    // Caller-supplied headers go on first; the API key token and the Accept header
                    // are added afterwards.
                    requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);

                    // The provider's Get() runs synchronously on every call, before anything is
                    // sent.
                    ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);

                    httpRequestMessage.RequestUri = uriBuilder.Uri;

                    // Only a non-null choice from SelectHeaderAccept becomes an Accept header;
                    // otherwise the request goes out without one.
                    string? acceptContent = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                    if (acceptContent != null)
                    {
                        httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptContent));
                    }
            #pragma warning disable IDE0017 // Simplify object initialization
                    httpRequestMessage.Method = HttpMethod.Get;

            #pragma warning restore IDE0017

                    // UTC timestamp taken just before sending and handed to the response. It
                    // excludes the time spent building the URI and headers.
                    var requestedAt = DateTime.UtcNow;
                    // ConfigureAwait(false) keeps continuations off the caller's synchronization
                    // context. Network failures and cancellation throw out of SendAsync into the
                    // catch below; HTTP error statuses do not throw here.
                    using (HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false))
                    {
                        var apiResponseLogger = LoggerFactory.CreateLogger<GetAllGrantDisbursementsApiResponse>();
                        var statusCode = httpResponseMessage.StatusCode;

                        // The body is read fully into a string while the response is still
                        // undisposed. The response types deserialize from RawContent, so their
                        // accessors keep working after this using block disposes the HTTP
                        // response.
                        var content = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);

                        // The unsubstituted template is passed as the path, so every call to this
                        // endpoint reports the same route label whatever the id.
                        var apiResponse = new GetAllGrantDisbursementsApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, content, "/grants/{grantId}/disbursements", requestedAt, _jsonSerializerOptions);
                        // Fires for every status code, including 404 and 422; callers tell the
                        // outcomes apart through IsOk, IsNotFound and IsUnprocessableContent.
                        Events?.ExecuteOnGetAllGrantDisbursements(apiResponse);
                        return apiResponse;
                    }
                }
            }
            catch(Exception e)
            {
                // Runs for any exception raised in the try block: URI building, token lookup,
                // sending, reading or cancellation. The bare throw then rethrows it with its
                // original stack trace, so the notification never swallows the failure.
                Events?.ExecuteOnErrorGetAllGrantDisbursements(e);
                throw;
            }
        }

        /// <summary>
        /// Get grants by counterpartyAccountHolderId
        /// </summary>
        /// <exception cref="TeltenoException">Thrown when fails to make API call</exception>
        /// <param name="counterpartyAccountHolderId">The identifier of the account holder associated with the resource.</param>
        /// <param name="requestOptions">Request options for the grants service.</param>
        /// <param name="cancellationToken">Cancellation cancellationToken for the grants service.</param>
        /// <returns><see cref="Task"/>A task that represents the asynchronous GetAllGrants operation.</returns>
        public async Task<IGetAllGrantsApiResponse> GetAllGrantsAsync(string counterpartyAccountHolderId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();
            try
            {
                using (HttpRequestMessage httpRequestMessage = new HttpRequestMessage())
                {
                    uriBuilder.Host = HttpClient.BaseAddress!.Host;
                    uriBuilder.Port = HttpClient.BaseAddress!.Port;
                    uriBuilder.Scheme = HttpClient.BaseAddress!.Scheme;
                    // Same base-path rule, with the fixed route "/grants" and no placeholders; the
                    // account holder id travels in the query string instead.
                    uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/grants" : HttpClient.BaseAddress.AbsolutePath + "/grants";

                    // Parsing an empty string yields an empty, writable name/value collection that
                    // only gathers the query parameters.
                    var parseQueryString = System.Web.HttpUtility.ParseQueryString(String.Empty);

                    // The indexer sets rather than appends, so the key appears once.
                    // ClientUtils.ParameterToString converts the value, with the format "o",
                    // before it is encoded.
                    parseQueryString["counterpartyAccountHolderId"] = ClientUtils.ParameterToString(counterpartyAccountHolderId, "o");
                






                    // BuildQueryString turns the collection into query text; UriBuilder supplies
                    // the leading '?' when it forms the Uri.
                    uriBuilder.Query = ClientUtils.BuildQueryString(parseQueryString);

                    requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);

                    // The token is added after the query has been built; the order matters only in
                    // that the token must be in place before SendAsync.
                    ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);

                    httpRequestMessage.RequestUri = uriBuilder.Uri;

                    string? acceptContent = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                    if (acceptContent != null)
                    {
                        httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptContent));
                    }
            #pragma warning disable IDE0017 // Simplify object initialization
                    httpRequestMessage.Method = HttpMethod.Get;

            #pragma warning restore IDE0017

                    var requestedAt = DateTime.UtcNow;
                    using (HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false))
                    {
                        var apiResponseLogger = LoggerFactory.CreateLogger<GetAllGrantsApiResponse>();
                        var statusCode = httpResponseMessage.StatusCode;

                        var content = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);

                        // "/grants" is also the label that RequestGrant reports; the verb and the
                        // response type are what separate the two calls.
                        var apiResponse = new GetAllGrantsApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, content, "/grants", requestedAt, _jsonSerializerOptions);
                        Events?.ExecuteOnGetAllGrants(apiResponse);
                        return apiResponse;
                    }
                }
            }
            catch(Exception e)
            {
                // Notifies listeners of the failure for this endpoint only, then lets the
                // exception propagate unchanged.
                Events?.ExecuteOnErrorGetAllGrants(e);
                throw;
            }
        }

        /// <summary>
        /// Get a grant
        /// </summary>
        /// <exception cref="TeltenoException">Thrown when fails to make API call</exception>
        /// <param name="grantId">The unique identifier of the Grant.</param>
        /// <param name="requestOptions">Request options for the grants service.</param>
        /// <param name="cancellationToken">Cancellation cancellationToken for the grants service.</param>
        /// <returns><see cref="Task"/>A task that represents the asynchronous GetGrant operation.</returns>
        public async Task<IGetGrantApiResponse> GetGrantAsync(string grantId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();
            try
            {
                using (HttpRequestMessage httpRequestMessage = new HttpRequestMessage())
                {
                    uriBuilder.Host = HttpClient.BaseAddress!.Host;
                    uriBuilder.Port = HttpClient.BaseAddress!.Port;
                    uriBuilder.Scheme = HttpClient.BaseAddress!.Scheme;
                    // Single-placeholder route: with base path "/capital/v1" and id "g1", the path
                    // ends as "/capital/v1/grants/g1".
                    uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/grants/{grantId}" : HttpClient.BaseAddress.AbsolutePath + "/grants/{grantId}";
                    // The search uses the escaped form of the braces, for the same reason as in
                    // the disbursements listing.
                    uriBuilder.Path = uriBuilder.Path.Replace("%7BgrantId%7D", Uri.EscapeDataString(grantId.ToString()));
                



                    requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);

                    ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);

                    httpRequestMessage.RequestUri = uriBuilder.Uri;

                    string? acceptContent = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                    if (acceptContent != null)
                    {
                        httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptContent));
                    }
            #pragma warning disable IDE0017 // Simplify object initialization
                    httpRequestMessage.Method = HttpMethod.Get;

            #pragma warning restore IDE0017

                    var requestedAt = DateTime.UtcNow;
                    using (HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false))
                    {
                        var apiResponseLogger = LoggerFactory.CreateLogger<GetGrantApiResponse>();
                        var statusCode = httpResponseMessage.StatusCode;

                        var content = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);

                        // The OK body of this response type is a single Grant, read from the
                        // buffered string.
                        var apiResponse = new GetGrantApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, content, "/grants/{grantId}", requestedAt, _jsonSerializerOptions);
                        // Called before returning, so a listener sees the response before the
                        // caller does.
                        Events?.ExecuteOnGetGrant(apiResponse);
                        return apiResponse;
                    }
                }
            }
            catch(Exception e)
            {
                Events?.ExecuteOnErrorGetGrant(e);
                throw;
            }
        }

        /// <summary>
        /// Get a disbursement
        /// </summary>
        /// <exception cref="TeltenoException">Thrown when fails to make API call</exception>
        /// <param name="grantId">The unique identifier of the Grant.</param>
        /// <param name="disbursementId">The unique identifier of the Disbursement.</param>
        /// <param name="requestOptions">Request options for the grants service.</param>
        /// <param name="cancellationToken">Cancellation cancellationToken for the grants service.</param>
        /// <returns><see cref="Task"/>A task that represents the asynchronous GetGrantDisbursement operation.</returns>
        public async Task<IGetGrantDisbursementApiResponse> GetGrantDisbursementAsync(string grantId, string disbursementId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();
            try
            {
                using (HttpRequestMessage httpRequestMessage = new HttpRequestMessage())
                {
                    uriBuilder.Host = HttpClient.BaseAddress!.Host;
                    uriBuilder.Port = HttpClient.BaseAddress!.Port;
                    uriBuilder.Scheme = HttpClient.BaseAddress!.Scheme;
                    // Two placeholders in one template; both are still in escaped-brace form after
                    // this assignment.
                    uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/grants/{grantId}/disbursements/{disbursementId}" : HttpClient.BaseAddress.AbsolutePath + "/grants/{grantId}/disbursements/{disbursementId}";
                    // The grant id is substituted first.
                    uriBuilder.Path = uriBuilder.Path.Replace("%7BgrantId%7D", Uri.EscapeDataString(grantId.ToString()));
                    // Then the disbursement id, escaped on its own, so a '/' inside it cannot
                    // split the path.
                    uriBuilder.Path = uriBuilder.Path.Replace("%7BdisbursementId%7D", Uri.EscapeDataString(disbursementId.ToString()));
                


                    requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);

                    ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);

                    httpRequestMessage.RequestUri = uriBuilder.Uri;

                    string? acceptContent = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                    if (acceptContent != null)
                    {
                        httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptContent));
                    }
            #pragma warning disable IDE0017 // Simplify object initialization
                    httpRequestMessage.Method = HttpMethod.Get;

            #pragma warning restore IDE0017

                    var requestedAt = DateTime.UtcNow;
                    using (HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false))
                    {
                        var apiResponseLogger = LoggerFactory.CreateLogger<GetGrantDisbursementApiResponse>();
                        var statusCode = httpResponseMessage.StatusCode;

                        var content = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);

                        // The label keeps both placeholders unreplaced.
                        var apiResponse = new GetGrantDisbursementApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, content, "/grants/{grantId}/disbursements/{disbursementId}", requestedAt, _jsonSerializerOptions);
                        Events?.ExecuteOnGetGrantDisbursement(apiResponse);
                        return apiResponse;
                    }
                }
            }
            catch(Exception e)
            {
                // Same pattern as the other reads: notify, then rethrow with the original stack.
                Events?.ExecuteOnErrorGetGrantDisbursement(e);
                throw;
            }
        }

        /// <summary>
        /// Request a grant
        /// </summary>
        /// <exception cref="TeltenoException">Thrown when fails to make API call</exception>
        /// <param name="grantInfo">The request object.</param>
        /// <param name="requestOptions">Request options for the grants service.</param>
        /// <param name="cancellationToken">Cancellation cancellationToken for the grants service.</param>
        /// <returns><see cref="Task"/>A task that represents the asynchronous RequestGrant operation.</returns>
        public async Task<IRequestGrantApiResponse> RequestGrantAsync(GrantInfo? grantInfo, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();
            try
            {
                using (HttpRequestMessage httpRequestMessage = new HttpRequestMessage())
                {
                    uriBuilder.Host = HttpClient.BaseAddress!.Host;
                    uriBuilder.Port = HttpClient.BaseAddress!.Port;
                    uriBuilder.Scheme = HttpClient.BaseAddress!.Scheme;
                    // Same "/grants" route as GetAllGrants but with no query string; the POST verb
                    // set below tells the two apart.
                    uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/grants" : HttpClient.BaseAddress.AbsolutePath + "/grants";
                    requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                    // A Stream is sent as-is. Anything else, null included, is serialized with the
                    // shared options, so a null grantInfo posts the JSON literal null.
                    // StringContent starts with a text/plain type until the content type is
                    // replaced below.
                    httpRequestMessage.Content = (grantInfo as object) is Stream stream
                        ? new StreamContent(stream)
                        : new StringContent(JsonSerializer.Serialize(grantInfo, _jsonSerializerOptions));

                    ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);

                    httpRequestMessage.RequestUri = uriBuilder.Uri;

                    // The only content type offered; it is an array because
                    // SelectHeaderContentType chooses from a list.
                    string[] _contentTypes = new string[] { "application/json" };

                    // These three header helpers run only in the POST and PATCH methods, after the
                    // token and the URI; the GET methods do not call them.
                    httpRequestMessage.AddUserAgentToHeaders();
                    httpRequestMessage.AddLibraryNameToHeader();
                    httpRequestMessage.AddLibraryVersionToHeader();
                
            #pragma warning disable CS0728 // Possibly incorrect assignment to local which is the argument to a using or lock statement
                    string? contentType = ClientUtils.SelectHeaderContentType(_contentTypes);
                    if (contentType != null && httpRequestMessage.Content != null)
                        httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);
            #pragma warning restore CS0728


                    string? acceptContent = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                    if (acceptContent != null)
                    {
                        httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptContent));
                    }
            #pragma warning disable IDE0017 // Simplify object initialization
                    // POST is set last; HttpRequestMessage accepts a verb change at any point
                    // before sending.
                    httpRequestMessage.Method = HttpMethod.Post;

            #pragma warning restore IDE0017

                    var requestedAt = DateTime.UtcNow;
                    using (HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false))
                    {
                        var apiResponseLogger = LoggerFactory.CreateLogger<RequestGrantApiResponse>();
                        var statusCode = httpResponseMessage.StatusCode;

                        var content = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);

                        // The response type offers OK and 422 accessors but no 404 accessor.
                        var apiResponse = new RequestGrantApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, content, "/grants", requestedAt, _jsonSerializerOptions);
                        Events?.ExecuteOnRequestGrant(apiResponse);
                        return apiResponse;
                    }
                }
            }
            catch(Exception e)
            {
                // Fires before rethrowing, including when serializing grantInfo failed before
                // anything was sent.
                Events?.ExecuteOnErrorRequestGrant(e);
                throw;
            }
        }

        /// <summary>
        /// Update a disbursement
        /// </summary>
        /// <exception cref="TeltenoException">Thrown when fails to make API call</exception>
        /// <param name="grantId">The unique identifier of the grant.</param>
        /// <param name="disbursementId">The unique identifier of the disbursement.</param>
        /// <param name="disbursementInfoUpdate">The request object to update a disbursement.</param>
        /// <param name="requestOptions">Request options for the grants service.</param>
        /// <param name="cancellationToken">Cancellation cancellationToken for the grants service.</param>
        /// <returns><see cref="Task"/>A task that represents the asynchronous UpdateGrantDisbursement operation.</returns>
        public async Task<IUpdateGrantDisbursementApiResponse> UpdateGrantDisbursementAsync(string grantId, string disbursementId, DisbursementInfoUpdate? disbursementInfoUpdate, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();
            try
            {
                using (HttpRequestMessage httpRequestMessage = new HttpRequestMessage())
                {
                    uriBuilder.Host = HttpClient.BaseAddress!.Host;
                    uriBuilder.Port = HttpClient.BaseAddress!.Port;
                    uriBuilder.Scheme = HttpClient.BaseAddress!.Scheme;
                    // Same two-placeholder template as GetGrantDisbursement; only the verb and the
                    // body differ.
                    uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/grants/{grantId}/disbursements/{disbursementId}" : HttpClient.BaseAddress.AbsolutePath + "/grants/{grantId}/disbursements/{disbursementId}";
                    // Escaped substitution of the grant id, done before the disbursement id.
                    uriBuilder.Path = uriBuilder.Path.Replace("%7BgrantId%7D", Uri.EscapeDataString(grantId.ToString()));
                    // The disbursement id is escaped separately from the grant id.
                    uriBuilder.Path = uriBuilder.Path.Replace("%7BdisbursementId%7D", Uri.EscapeDataString(disbursementId.ToString()));
                    requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                    // Same body rule as RequestGrant: a Stream is sent unchanged, anything else
                    // becomes JSON, and a null update sends the literal null.
                    httpRequestMessage.Content = (disbursementInfoUpdate as object) is Stream stream
                        ? new StreamContent(stream)
                        : new StringContent(JsonSerializer.Serialize(disbursementInfoUpdate, _jsonSerializerOptions));

                    // The token is added after the body has been attached and before the URI is
                    // set; neither depends on the other.
                    ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);

                    httpRequestMessage.RequestUri = uriBuilder.Uri;

                    string[] _contentTypes = new string[] { "application/json" };

                    // The extra identification headers are applied here as in RequestGrant.
                    httpRequestMessage.AddUserAgentToHeaders();
                    httpRequestMessage.AddLibraryNameToHeader();
                    httpRequestMessage.AddLibraryVersionToHeader();
                
            #pragma warning disable CS0728 // Possibly incorrect assignment to local which is the argument to a using or lock statement
                    string? contentType = ClientUtils.SelectHeaderContentType(_contentTypes);
                    // The content type is set on the content headers, not the request headers,
                    // because HttpRequestMessage keeps the two collections apart.
                    if (contentType != null && httpRequestMessage.Content != null)
                        httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);
            #pragma warning restore CS0728


                    string? acceptContent = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                    if (acceptContent != null)
                    {
                        httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptContent));
                    }
            #pragma warning disable IDE0017 // Simplify object initialization
                    // PATCH, the only verb in this class besides GET and POST.
                    httpRequestMessage.Method = HttpMethod.Patch;

            #pragma warning restore IDE0017

                    var requestedAt = DateTime.UtcNow;
                    using (HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false))
                    {
                        var apiResponseLogger = LoggerFactory.CreateLogger<UpdateGrantDisbursementApiResponse>();
                        var statusCode = httpResponseMessage.StatusCode;

                        var content = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);

                        // Like the reads, this response type exposes OK, 404 and 422 accessors
                        // over the same buffered body.
                        var apiResponse = new UpdateGrantDisbursementApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, content, "/grants/{grantId}/disbursements/{disbursementId}", requestedAt, _jsonSerializerOptions);
                        Events?.ExecuteOnUpdateGrantDisbursement(apiResponse);
                        return apiResponse;
                    }
                }
            }
            catch(Exception e)
            {
                // Notifies the update-specific error listener, then rethrows so the caller still
                // sees the exception.
                Events?.ExecuteOnErrorUpdateGrantDisbursement(e);
                throw;
            }
        }
    }
}
