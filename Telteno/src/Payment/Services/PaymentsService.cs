using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Telteno.Core.Client;
using Telteno.Core.Client.Extensions;
using Telteno.Payment.Client;
using Telteno.Core.Auth;
using Telteno.Payment.Models;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
namespace Telteno.Payment.Services
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public sealed class PaymentsService : IPaymentsService, ITeltenoApiService
    {
        /// <summary>
        /// Default base address, used only when the injected HttpClient has no BaseAddress of its
        /// own. Its path part is kept and each endpoint name is appended to it.
        /// </summary>
        private const string BASE_URL = "https://pal-test.telteno.com/pal/servlet/Payment/v68";

        /// <summary>
        /// Holds reference to <see cref="JsonSerializerOptions"/> which are used when serializing and deserializing models. Set at constructor.
        /// </summary>
        private JsonSerializerOptions _jsonSerializerOptions;
        /// <summary>
        /// The version of the service.
        /// </summary>
        public static string ApiVersion => "68";

        /// <summary>
        /// Logger. Will be set from DI.
        /// </summary>
        public ILoggerFactory LoggerFactory { get; }

        /// <summary>
        /// Logger. Will be set from DI.
        /// </summary>
        public ILogger<PaymentsService> Logger { get; }

        public HttpClient HttpClient { get; }

        /// <summary>
        /// Gets the events collection
        /// </summary>
        public PaymentsServiceEvents Events { get; }

        /// <summary>
        /// A token provider
        /// </summary>
        public ITokenProvider<ApiKeyToken> ApiKeyProvider { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentsService"/> class,
        /// using Configuration object
        /// </summary>
        /// <param name="logger">The Logger.</param>
        /// <param name="loggerFactory">The LoggerFactory.</param>
        /// <param name="httpClient">An HTTP client.</param>
        /// <param name="teltenoOptionsProvider">The provider for Telteno options.</param>
        /// <param name="jsonSerializerOptionsProvider">The options for JSON serialization and deserialization</param>
        /// <param name="apiKeyProvider">A token provider</param>
        /// <param name="paymentsServiceEvents">The request events configuration.</param>
        public PaymentsService(
            TeltenoOptionsProvider teltenoOptionsProvider,
            ILogger<PaymentsService> logger, ILoggerFactory loggerFactory,
            HttpClient httpClient,
            JsonSerializerOptionsProvider jsonSerializerOptionsProvider,
            ITokenProvider<ApiKeyToken> apiKeyProvider,
            PaymentsServiceEvents? paymentsServiceEvents = null)
        {
            // Requests and every response wrapper share this one options instance, so request and
            // response JSON use the same naming and converter rules.
            _jsonSerializerOptions = jsonSerializerOptionsProvider.Options;

            // Each call creates a typed logger for its response wrapper from this factory, so the
            // factory must be non-null before any request is sent.
            LoggerFactory = loggerFactory;
            // A null logger becomes a no-op logger, so logging calls in this class need no null
            // checks.
            Logger = logger ?? NullLogger<PaymentsService>.Instance;

            // A BaseAddress set elsewhere, for example by a named or typed client registration,
            // takes priority and is never overwritten. The default applies only when nothing was
            // configured.
            if (httpClient.BaseAddress == null)
            {
                // ConstructHostUrl must return an absolute URI, or the Uri constructor throws and
                // the service cannot be built. The result becomes the source of host, port, scheme
                // and base path for every endpoint below.
                httpClient.BaseAddress = new Uri(teltenoOptionsProvider.Options.ConstructHostUrl(BASE_URL));
            }

            // From here on every endpoint reads HttpClient.BaseAddress and dereferences it with
            // '!', so it has to be non-null. The branch above guarantees that.
            HttpClient = httpClient;
            // Events may be null. Every call site uses '?.', so without handlers the requests
            // still run and simply raise no notifications.
            Events = paymentsServiceEvents;
            // The provider is asked for a key on every request, not once here, so a key that
            // changes between calls is picked up.
            ApiKeyProvider = apiKeyProvider;
        }

        /// <summary>
        /// A successful authorisation returns a pspReference. Use this reference for all further transaction requests. Also, authorisations can have three different outcomes:  **Authorised** – The authorisation was successful **Refused** – The issuer rejects the authorisation due to, for example, incorrect payment details or insufficient funds **Error** – An error occurred during the authorisation, for example due to incorrect input or a timeout at the issuer  See the [refusalReason](https://docs.telteno.com/api-explorer/#/Payment/v68/authorise__resParam_refusalReason) field in the response for more information.
        /// </summary>
        /// <param name="paymentRequest"></param>
        /// <param name="requestOptions">The request options.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns><see cref="Task{T}"/> of <see cref="IAuthoriseApiResponse"/></returns>
        public async Task<IAuthoriseApiResponse> AuthoriseAsync(PaymentRequest paymentRequest, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Only host, port, scheme and path are copied into this builder. Any query string or
            // user info on BaseAddress is dropped from the request URI.
            UriBuilder uriBuilder = new UriBuilder();
            try
            {
                // Disposing the request message also disposes its content. A Stream body passed in
                // is therefore disposed when this call ends.
                using (HttpRequestMessage httpRequestMessage = new HttpRequestMessage())
                {
                    uriBuilder.Host = HttpClient.BaseAddress!.Host;
                    uriBuilder.Port = HttpClient.BaseAddress.Port;
                    uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                    // Joins the base path with the endpoint name. With root "/" the path becomes
                    // "/authorise". With "/pal/servlet/Payment/v68" it becomes
                    // "/pal/servlet/Payment/v68/authorise". The "/" check keeps a root base from
                    // producing "//authorise".
                    uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/"
                        ? $"/authorise"
                        : HttpClient.BaseAddress.AbsolutePath + $"/authorise";

                    // Caller headers go on before the key and library headers, so the headers
                    // added later follow them on the same message.
                    if(requestOptions != null)
                        requestOptions.AddHeadersToHttpRequestMessage(httpRequestMessage);

                    // The cast to object lets the Stream pattern compile whatever the model type
                    // is. At run time the check matches only when the argument is a Stream
                    // subclass, which is sent as-is. Anything else is serialized to JSON with the
                    // shared options.
                    httpRequestMessage.Content = (object)paymentRequest is Stream stream
                        ? new StreamContent(stream)
                        : new StringContent(JsonSerializer.Serialize(paymentRequest, _jsonSerializerOptions));

                    // Adds the API key header on every call. If the provider throws, the catch
                    // below raises the error event and rethrows before anything is sent.
                    ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);

                    // Set after the path is built. Reading uriBuilder.Uri earlier would capture an
                    // incomplete path.
                    httpRequestMessage.RequestUri = uriBuilder.Uri;

                    // Only JSON bodies are offered for this endpoint. The selector below picks the
                    // value actually sent.
                    string[] contentTypes = new string[] {
                        "application/json"
                    };
                    // User agent, library name and library version headers identify the client to
                    // the API. They are added on every request, not as HttpClient defaults.
                    httpRequestMessage.AddUserAgentToHeaders();
                    httpRequestMessage.AddLibraryNameToHeader();
                    httpRequestMessage.AddLibraryVersionToHeader();

                    // StringContent defaults to text/plain. Replacing it with the selected JSON
                    // media type is what makes the body read as JSON. A null selection leaves that
                    // default in place.
                    var contentType = ClientUtils.SelectHeaderContentType(contentTypes);
                    // The Content null check keeps this safe if the body assignment above is ever
                    // made conditional. Today Content is always set before this point.
                    if (contentType != null && httpRequestMessage.Content != null)
                        httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                    // Asks for JSON replies only. If the selector returns null, no Accept header
                    // is added and the server chooses the format.
                    var accepts = ClientUtils.SelectHeaderAccept(new string[]{"application/json"});
                    if (accepts != null)
                        httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(accepts));

                    // Every endpoint in this service is a POST with a JSON body.
                    httpRequestMessage.Method = new HttpMethod("POST");

                    // Taken in UTC just before sending, so the response's recorded time leaves out
                    // request building and includes only the wait for the send.
                    DateTime requestedAt = DateTime.UtcNow;
                    // SendAsync does not throw on 4xx or 5xx statuses. Those come back as a normal
                    // wrapper that callers inspect with IsOk, IsBadRequest and the like. Only
                    // transport failures, timeouts and cancellation reach the catch.
                    using (HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false))
                    {
                        
                        // A logger typed to the wrapper class, so deserialization errors logged by
                        // the wrapper carry its category.
                        ILogger<AuthoriseApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<AuthoriseApiResponse>();

                        var statusCode = httpResponseMessage.StatusCode;

                        // The body is read fully into a string before the response is disposed by
                        // the using block. The wrapper therefore works from RawContent, not from a
                        // live stream. Cancelling during the read throws into the catch below.
                        var responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                        // The path argument is the relative endpoint name, not the full URI built
                        // above.
                        var apiResponse = new AuthoriseApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/authorise", requestedAt, _jsonSerializerOptions);
                        // Handlers run before the caller receives the response. An exception
                        // thrown by a handler goes to the catch and fires the error event as well.
                        Events?.ExecuteOnAuthorise(apiResponse);
                        return apiResponse;
                    }
                }
            }
            catch(Exception e)
            {
                // The error event fires even when no response exists, so a handler must not expect
                // one.
                Events?.ExecuteOnErrorAuthorise(e);
                throw;
            }
        }

        /// <summary>
        /// Completes an authorisation after a 3D Secure authentication by posting to /authorise3d.
        /// </summary>
        /// <param name="paymentRequest3d"></param>
        /// <param name="requestOptions">The request options.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns><see cref="Task{T}"/> of <see cref="IAuthorise3dApiResponse"/></returns>
        public async Task<IAuthorise3dApiResponse> Authorise3dAsync(PaymentRequest3d paymentRequest3d, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Only host, port, scheme and path are copied. Any query string on BaseAddress is not
            // carried into the /authorise3d URI.
            UriBuilder uriBuilder = new UriBuilder();
            try
            {
                using (HttpRequestMessage httpRequestMessage = new HttpRequestMessage())
                {
                    uriBuilder.Host = HttpClient.BaseAddress!.Host;
                    uriBuilder.Port = HttpClient.BaseAddress.Port;
                    uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                    // Root base gives "/authorise3d". A base path gives that path plus
                    // "/authorise3d".
                    uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/"
                        ? $"/authorise3d"
                        : HttpClient.BaseAddress.AbsolutePath + $"/authorise3d";

                    if(requestOptions != null)
                        requestOptions.AddHeadersToHttpRequestMessage(httpRequestMessage);

                    // A Stream subclass is sent unchanged. Any other value is serialized with the
                    // shared JSON options.
                    httpRequestMessage.Content = (object)paymentRequest3d is Stream stream
                        ? new StreamContent(stream)
                        : new StringContent(JsonSerializer.Serialize(paymentRequest3d, _jsonSerializerOptions));

                    // The key is fetched for each call. A provider failure is reported through the
                    // 3D error event and rethrown.
                    ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);

                    httpRequestMessage.RequestUri = uriBuilder.Uri;

                    string[] contentTypes = new string[] {
                        "application/json"
                    };
                    httpRequestMessage.AddUserAgentToHeaders();
                    httpRequestMessage.AddLibraryNameToHeader();
                    httpRequestMessage.AddLibraryVersionToHeader();

                    // Replaces the text/plain default of StringContent with the JSON media type
                    // when one is selected.
                    var contentType = ClientUtils.SelectHeaderContentType(contentTypes);
                    if (contentType != null && httpRequestMessage.Content != null)
                        httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                    var accepts = ClientUtils.SelectHeaderAccept(new string[]{"application/json"});
                    if (accepts != null)
                        httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(accepts));

                    httpRequestMessage.Method = new HttpMethod("POST");

                    // UTC timestamp taken just before sending, for the response wrapper.
                    DateTime requestedAt = DateTime.UtcNow;
                    // 4xx and 5xx replies return normally and do not throw. Only transport errors
                    // and cancellation reach the catch.
                    using (HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false))
                    {
                        
                        ILogger<Authorise3dApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<Authorise3dApiResponse>();

                        var statusCode = httpResponseMessage.StatusCode;

                        // The whole body is buffered as a string before the response is disposed.
                        var responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                        var apiResponse = new Authorise3dApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/authorise3d", requestedAt, _jsonSerializerOptions);
                        // Handler exceptions also fall through to the error event below.
                        Events?.ExecuteOnAuthorise3d(apiResponse);
                        return apiResponse;
                    }
                }
            }
            catch(Exception e)
            {
                Events?.ExecuteOnErrorAuthorise3d(e);
                throw;
            }
        }

        /// <summary>
        /// Completes an authorisation after a 3D Secure 2 authentication by posting to /authorise3ds2.
        /// </summary>
        /// <param name="paymentRequest3ds2"></param>
        /// <param name="requestOptions">The request options.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns><see cref="Task{T}"/> of <see cref="IAuthorise3ds2ApiResponse"/></returns>
        public async Task<IAuthorise3ds2ApiResponse> Authorise3ds2Async(PaymentRequest3ds2 paymentRequest3ds2, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Host, port, scheme and path come from BaseAddress. Its query string is not kept.
            UriBuilder uriBuilder = new UriBuilder();
            try
            {
                using (HttpRequestMessage httpRequestMessage = new HttpRequestMessage())
                {
                    uriBuilder.Host = HttpClient.BaseAddress!.Host;
                    uriBuilder.Port = HttpClient.BaseAddress.Port;
                    uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                    // Root base gives "/authorise3ds2". Otherwise the endpoint name is appended to
                    // the base path.
                    uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/"
                        ? $"/authorise3ds2"
                        : HttpClient.BaseAddress.AbsolutePath + $"/authorise3ds2";

                    if(requestOptions != null)
                        requestOptions.AddHeadersToHttpRequestMessage(httpRequestMessage);

                    // Stream arguments pass through unchanged. Models are serialized as JSON.
                    httpRequestMessage.Content = (object)paymentRequest3ds2 is Stream stream
                        ? new StreamContent(stream)
                        : new StringContent(JsonSerializer.Serialize(paymentRequest3ds2, _jsonSerializerOptions));

                    // An API key header is added on each call.
                    ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);

                    httpRequestMessage.RequestUri = uriBuilder.Uri;

                    string[] contentTypes = new string[] {
                        "application/json"
                    };
                    httpRequestMessage.AddUserAgentToHeaders();
                    httpRequestMessage.AddLibraryNameToHeader();
                    httpRequestMessage.AddLibraryVersionToHeader();

                    // The JSON content type replaces the text/plain default when selected.
                    var contentType = ClientUtils.SelectHeaderContentType(contentTypes);
                    if (contentType != null && httpRequestMessage.Content != null)
                        httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                    var accepts = ClientUtils.SelectHeaderAccept(new string[]{"application/json"});
                    if (accepts != null)
                        httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(accepts));

                    httpRequestMessage.Method = new HttpMethod("POST");

                    // UTC time just before sending.
                    DateTime requestedAt = DateTime.UtcNow;
                    // Non-success statuses come back in the wrapper and are not thrown.
                    using (HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false))
                    {
                        
                        ILogger<Authorise3ds2ApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<Authorise3ds2ApiResponse>();

                        var statusCode = httpResponseMessage.StatusCode;

                        // Buffers the body before the response is disposed.
                        var responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                        var apiResponse = new Authorise3ds2ApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/authorise3ds2", requestedAt, _jsonSerializerOptions);
                        Events?.ExecuteOnAuthorise3ds2(apiResponse);
                        return apiResponse;
                    }
                }
            }
            catch(Exception e)
            {
                Events?.ExecuteOnErrorAuthorise3ds2(e);
                throw;
            }
        }

        /// <summary>
        /// Retrieves the result of an authentication by posting to /getAuthenticationResult.
        /// </summary>
        /// <param name="authenticationResultRequest"></param>
        /// <param name="requestOptions">The request options.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns><see cref="Task{T}"/> of <see cref="IGetAuthenticationResultApiResponse"/></returns>
        public async Task<IGetAuthenticationResultApiResponse> GetAuthenticationResultAsync(AuthenticationResultRequest authenticationResultRequest, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Only host, port, scheme and path are taken from BaseAddress.
            UriBuilder uriBuilder = new UriBuilder();
            try
            {
                using (HttpRequestMessage httpRequestMessage = new HttpRequestMessage())
                {
                    uriBuilder.Host = HttpClient.BaseAddress!.Host;
                    uriBuilder.Port = HttpClient.BaseAddress.Port;
                    uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                    // Root base gives "/getAuthenticationResult". Otherwise the name is appended
                    // to the base path.
                    uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/"
                        ? $"/getAuthenticationResult"
                        : HttpClient.BaseAddress.AbsolutePath + $"/getAuthenticationResult";

                    if(requestOptions != null)
                        requestOptions.AddHeadersToHttpRequestMessage(httpRequestMessage);

                    // A Stream is sent as-is. Anything else is serialized with the shared options.
                    httpRequestMessage.Content = (object)authenticationResultRequest is Stream stream
                        ? new StreamContent(stream)
                        : new StringContent(JsonSerializer.Serialize(authenticationResultRequest, _jsonSerializerOptions));

                    // The API key is attached per request.
                    ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);

                    httpRequestMessage.RequestUri = uriBuilder.Uri;

                    string[] contentTypes = new string[] {
                        "application/json"
                    };
                    httpRequestMessage.AddUserAgentToHeaders();
                    httpRequestMessage.AddLibraryNameToHeader();
                    httpRequestMessage.AddLibraryVersionToHeader();

                    // Overrides the text/plain default of StringContent.
                    var contentType = ClientUtils.SelectHeaderContentType(contentTypes);
                    if (contentType != null && httpRequestMessage.Content != null)
                        httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                    var accepts = ClientUtils.SelectHeaderAccept(new string[]{"application/json"});
                    if (accepts != null)
                        httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(accepts));

                    httpRequestMessage.Method = new HttpMethod("POST");

                    // UTC timestamp taken just before sending.
                    DateTime requestedAt = DateTime.UtcNow;
                    // HTTP error statuses do not throw here. Callers check the wrapper.
                    using (HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false))
                    {
                        
                        ILogger<GetAuthenticationResultApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<GetAuthenticationResultApiResponse>();

                        var statusCode = httpResponseMessage.StatusCode;

                        // Body buffered as a string before disposal.
                        var responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                        var apiResponse = new GetAuthenticationResultApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/getAuthenticationResult", requestedAt, _jsonSerializerOptions);
                        Events?.ExecuteOnGetAuthenticationResult(apiResponse);
                        return apiResponse;
                    }
                }
            }
            catch(Exception e)
            {
                Events?.ExecuteOnErrorGetAuthenticationResult(e);
                throw;
            }
        }

        /// <summary>
        /// Retrieves the 3D Secure 2 result by posting to /retrieve3ds2Result.
        /// </summary>
        /// <param name="threeDS2ResultRequest"></param>
        /// <param name="requestOptions">The request options.</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns><see cref="Task{T}"/> of <see cref="IRetrieve3ds2ResultApiResponse"/></returns>
        public async Task<IRetrieve3ds2ResultApiResponse> Retrieve3ds2ResultAsync(ThreeDS2ResultRequest threeDS2ResultRequest, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Only host, port, scheme and path are copied from BaseAddress.
            UriBuilder uriBuilder = new UriBuilder();
            try
            {
                using (HttpRequestMessage httpRequestMessage = new HttpRequestMessage())
                {
                    uriBuilder.Host = HttpClient.BaseAddress!.Host;
                    uriBuilder.Port = HttpClient.BaseAddress.Port;
                    uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                    // Root base gives "/retrieve3ds2Result". Otherwise the name is appended to the
                    // base path.
                    uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/"
                        ? $"/retrieve3ds2Result"
                        : HttpClient.BaseAddress.AbsolutePath + $"/retrieve3ds2Result";

                    if(requestOptions != null)
                        requestOptions.AddHeadersToHttpRequestMessage(httpRequestMessage);

                    // Stream passthrough, or JSON serialization for models.
                    httpRequestMessage.Content = (object)threeDS2ResultRequest is Stream stream
                        ? new StreamContent(stream)
                        : new StringContent(JsonSerializer.Serialize(threeDS2ResultRequest, _jsonSerializerOptions));

                    // The API key is attached per request.
                    ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);

                    httpRequestMessage.RequestUri = uriBuilder.Uri;

                    string[] contentTypes = new string[] {
                        "application/json"
                    };
                    httpRequestMessage.AddUserAgentToHeaders();
                    httpRequestMessage.AddLibraryNameToHeader();
                    httpRequestMessage.AddLibraryVersionToHeader();

                    // Overrides the text/plain default with JSON.
                    var contentType = ClientUtils.SelectHeaderContentType(contentTypes);
                    if (contentType != null && httpRequestMessage.Content != null)
                        httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                    var accepts = ClientUtils.SelectHeaderAccept(new string[]{"application/json"});
                    if (accepts != null)
                        httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(accepts));

                    httpRequestMessage.Method = new HttpMethod("POST");

                    // UTC time just before sending.
                    DateTime requestedAt = DateTime.UtcNow;
                    // HTTP error statuses return normally inside the wrapper.
                    using (HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false))
                    {
                        
                        ILogger<Retrieve3ds2ResultApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<Retrieve3ds2ResultApiResponse>();

                        var statusCode = httpResponseMessage.StatusCode;

                        // Body buffered as a string before disposal.
                        var responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                        var apiResponse = new Retrieve3ds2ResultApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/retrieve3ds2Result", requestedAt, _jsonSerializerOptions);
                        Events?.ExecuteOnRetrieve3ds2Result(apiResponse);
                        return apiResponse;
                    }
                }
            }
            catch(Exception e)
            {
                Events?.ExecuteOnErrorRetrieve3ds2Result(e);
                throw;
            }
        }
        /// <summary>
        /// A successful authorisation returns a pspReference. Use this reference for all further transaction requests. Also, authorisations can have three different outcomes:  **Authorised** – The authorisation was successful **Refused** – The issuer rejects the authorisation due to, for example, incorrect payment details or insufficient funds **Error** – An error occurred during the authorisation, for example due to incorrect input or a timeout at the issuer  See the [refusalReason](https://docs.telteno.com/api-explorer/#/Payment/v68/authorise__resParam_refusalReason) field in the response for more information.
        /// </summary>
        public class AuthoriseApiResponse : ApiResponse, IAuthoriseApiResponse, IApiResponse, IOk<PaymentResult>, IBadRequest<ServiceError>, IUnauthorized<ServiceError>, IForbidden<ServiceError>, IUnprocessableContent<ServiceError>, IInternalServerError<ServiceError>
        {
            /// <summary>
            /// A successful authorisation returns a pspReference. Use this reference for all further transaction requests. Also, authorisations can have three different outcomes:  **Authorised** – The authorisation was successful **Refused** – The issuer rejects the authorisation due to, for example, incorrect payment details or insufficient funds **Error** – An error occurred during the authorisation, for example due to incorrect input or a timeout at the issuer  See the [refusalReason](https://docs.telteno.com/api-explorer/#/Payment/v68/authorise__resParam_refusalReason) field in the response for more information.
            /// </summary>
            /// <param name="logger"></param>
            /// <param name="httpRequestMessage"></param>
            /// <param name="httpResponseMessage"></param>
            /// <param name="rawContent"></param>
            /// <param name="path"></param>
            /// <param name="requestedAt"></param>
            /// <param name="jsonSerializerOptions"></param>
            public AuthoriseApiResponse(
                ILogger<AuthoriseApiResponse> logger,
                HttpRequestMessage httpRequestMessage,
                HttpResponseMessage httpResponseMessage,
                string rawContent,
                string path,
                DateTime requestedAt,
                JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                // Used only to report deserialization failures from the TryDeserialize methods.
                Logger = logger;
            }

            /// <summary>
            /// /// A successful authorisation returns a pspReference. Use this reference for all further transaction requests. Also, authorisations can have three different outcomes:  **Authorised** – The authorisation was successful **Refused** – The issuer rejects the authorisation due to, for example, incorrect payment details or insufficient funds **Error** – An error occurred during the authorisation, for example due to incorrect input or a timeout at the issuer  See the [refusalReason](https://docs.telteno.com/api-explorer/#/Payment/v68/authorise__resParam_refusalReason) field in the response for more information.
            /// </summary>
            /// <param name="logger"></param>
            /// <param name="httpRequestMessage"></param>
            /// <param name="httpResponseMessage"></param>
            /// <param name="contentStream"></param>
            /// <param name="path"></param>
            /// <param name="requestedAt"></param>
            /// <param name="jsonSerializerOptions"></param>
            public AuthoriseApiResponse(
                ILogger<AuthoriseApiResponse> logger,
                HttpRequestMessage httpRequestMessage,
                HttpResponseMessage httpResponseMessage,
                Stream? contentStream,
                string path,
                DateTime requestedAt,
                JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                // This constructor takes a content stream instead of a string. The service methods
                // above always use the string constructor.
                Logger = logger;
            }

            ///<inheritdoc cref="ApiResponse"/>
            public ILogger<AuthoriseApiResponse> Logger { get; }

            /// <summary>
            /// Returns true if the response was OK (200)
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// <see cref="PaymentResult"/> get the OK (200) response as the actual deserialized model object using <see cref="PaymentResult"/>
            /// </summary>
            /// <summary>
            /// <see cref="PaymentResult"/> - OK
            /// </summary>
            public PaymentResult? Ok()
            {
                // A body is parsed only for a 200 status. Any other status returns null without
                // reading the body, so null does not by itself mean a failed parse.
                if (!IsOk)
                    return null;

                // Throws JsonException on malformed JSON. Returns null when the body is the JSON
                // literal null. The '!' means RawContent is expected to be set, which the string
                // constructor does.
                return JsonSerializer.Deserialize<PaymentResult>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="PaymentResult"/> - OK
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out PaymentResult? result)
            {
                // Makes sure the out value is null on every path that fails or has a mismatched
                // status.
                result = default;

                // Exceptions from parsing are logged and swallowed, so this method never throws
                // for a bad body.
                try
                {
                    result = Ok();
                }
                catch(Exception e)
                {
                    // Logged under the 200 status so the log shows which reading failed.
                    OnDeserializationError(e, HttpStatusCode.OK);
                }

                // False in three cases: a different status, a null JSON body, or a parse error.
                // Only the parse error is logged.
                return result != null;
            }

            /// <summary>
            /// Returns true if the response is BadRequest (400)
            /// </summary>
            public bool IsBadRequest => HttpStatusCode.BadRequest == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the BadRequest (400) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <remarks>
            /// Json Path: $.errorType=validation;
            /// </remarks> /// <summary>
            /// <see cref="ServiceError"/> - Bad Request
            /// </summary>
            public ServiceError? BadRequest()
            {
                // Any status other than 400 returns null without parsing.
                if (!IsBadRequest)
                    return null;

                // The same ServiceError model is used for every error status. A non-JSON error
                // body throws here.
                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Bad Request
            /// </summary>
            public bool TryDeserializeBadRequestResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    // A parse failure is logged and gives false.
                    result = BadRequest();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.BadRequest);
                }

                // False also when the status is not 400, and that case is not logged.
                return result != null;
            }


            /// <summary>
            /// Returns true if the response is Unauthorized (401)
            /// </summary>
            public bool IsUnauthorized => HttpStatusCode.Unauthorized == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the Unauthorized (401) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Unauthorized
            /// </summary>
            public ServiceError? Unauthorized()
            {
                // Any status other than 401 returns null without parsing.
                if (!IsUnauthorized)
                    return null;

                // A 401 body that is empty or not JSON makes this throw.
                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Unauthorized
            /// </summary>
            public bool TryDeserializeUnauthorizedResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = Unauthorized();
                }
                catch(Exception e)
                {
                    // Logged with the 401 code, then the method returns false.
                    OnDeserializationError(e, HttpStatusCode.Unauthorized);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is Forbidden (403)
            /// </summary>
            public bool IsForbidden => HttpStatusCode.Forbidden == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the Forbidden (403) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Forbidden
            /// </summary>
            public ServiceError? Forbidden()
            {
                // Any status other than 403 returns null without parsing.
                if (!IsForbidden)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Forbidden
            /// </summary>
            public bool TryDeserializeForbiddenResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = Forbidden();
                }
                catch(Exception e)
                {
                    // Logged with the 403 code, then the method returns false.
                    OnDeserializationError(e, HttpStatusCode.Forbidden);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is UnprocessableContent (422)
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the UnprocessableContent (422) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Unprocessable Content
            /// </summary>
            public ServiceError? UnprocessableContent()
            {
                // Any status other than 422 returns null without parsing.
                if (!IsUnprocessableContent)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Unprocessable Content
            /// </summary>
            public bool TryDeserializeUnprocessableContentResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = UnprocessableContent();
                }
                catch(Exception e)
                {
                    // UnprocessableEntity is the enum name for 422.
                    OnDeserializationError(e, HttpStatusCode.UnprocessableEntity);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is InternalServerError (500)
            /// </summary>
            public bool IsInternalServerError => HttpStatusCode.InternalServerError == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the InternalServerError (500) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Internal Server Error
            /// </summary>
            public ServiceError? InternalServerError()
            {
                // Any status other than 500 returns null without parsing.
                if (!IsInternalServerError)
                    return null;

                // A 500 reply may not carry a JSON body. If it does not, this throws and the Try
                // method returns false.
                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Internal Server Error
            /// </summary>
            public bool TryDeserializeInternalServerErrorResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = InternalServerError();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.InternalServerError);
                }

                return result != null;
            }

            /// <summary>
            /// The status goes in as the structured {code} value, so logs can be filtered by
            /// status.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of a 3D Secure authorisation posted to /authorise3d.
        /// </summary>
        public class Authorise3dApiResponse : ApiResponse, IAuthorise3dApiResponse, IApiResponse, IOk<PaymentResult>, IBadRequest<ServiceError>, IUnauthorized<ServiceError>, IForbidden<ServiceError>, IUnprocessableContent<ServiceError>, IInternalServerError<ServiceError>
        {
            /// <summary>
            /// The response of a 3D Secure authorisation posted to /authorise3d.
            /// </summary>
            /// <param name="logger"></param>
            /// <param name="httpRequestMessage"></param>
            /// <param name="httpResponseMessage"></param>
            /// <param name="rawContent"></param>
            /// <param name="path"></param>
            /// <param name="requestedAt"></param>
            /// <param name="jsonSerializerOptions"></param>
            public Authorise3dApiResponse(
                ILogger<Authorise3dApiResponse> logger,
                HttpRequestMessage httpRequestMessage,
                HttpResponseMessage httpResponseMessage,
                string rawContent,
                string path,
                DateTime requestedAt,
                JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                // The logger is used only for deserialization errors.
                Logger = logger;
            }

            /// <summary>
            /// The response of a 3D Secure authorisation posted to /authorise3d.
            /// </summary>
            /// <param name="logger"></param>
            /// <param name="httpRequestMessage"></param>
            /// <param name="httpResponseMessage"></param>
            /// <param name="contentStream"></param>
            /// <param name="path"></param>
            /// <param name="requestedAt"></param>
            /// <param name="jsonSerializerOptions"></param>
            public Authorise3dApiResponse(
                ILogger<Authorise3dApiResponse> logger,
                HttpRequestMessage httpRequestMessage,
                HttpResponseMessage httpResponseMessage,
                Stream? contentStream,
                string path,
                DateTime requestedAt,
                JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            ///<inheritdoc cref="ApiResponse"/>
            public ILogger<Authorise3dApiResponse> Logger { get; }

            /// <summary>
            /// Returns true if the response was OK (200)
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// <see cref="PaymentResult"/> get the OK (200) response as the actual deserialized model object using <see cref="PaymentResult"/>
            /// </summary>
            /// <summary>
            /// <see cref="PaymentResult"/> - OK
            /// </summary>
            public PaymentResult? Ok()
            {
                // A non-200 status gives null without parsing.
                if (!IsOk)
                    return null;

                // Throws on malformed JSON. A JSON null body gives null.
                return JsonSerializer.Deserialize<PaymentResult>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="PaymentResult"/> - OK
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out PaymentResult? result)
            {
                result = default;

                try
                {
                    result = Ok();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.OK);
                }

                return result != null;
            }

            /// <summary>
            /// Returns true if the response is BadRequest (400)
            /// </summary>
            public bool IsBadRequest => HttpStatusCode.BadRequest == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the BadRequest (400) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <remarks>
            /// Json Path: $.errorType=validation;
            /// </remarks> /// <summary>
            /// <see cref="ServiceError"/> - Bad Request
            /// </summary>
            public ServiceError? BadRequest()
            {
                // Anything other than 400 gives null.
                if (!IsBadRequest)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Bad Request
            /// </summary>
            public bool TryDeserializeBadRequestResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = BadRequest();
                }
                catch(Exception e)
                {
                    // The parse error is logged and false is returned.
                    OnDeserializationError(e, HttpStatusCode.BadRequest);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is Unauthorized (401)
            /// </summary>
            public bool IsUnauthorized => HttpStatusCode.Unauthorized == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the Unauthorized (401) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Unauthorized
            /// </summary>
            public ServiceError? Unauthorized()
            {
                // Anything other than 401 gives null.
                if (!IsUnauthorized)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Unauthorized
            /// </summary>
            public bool TryDeserializeUnauthorizedResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = Unauthorized();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.Unauthorized);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is Forbidden (403)
            /// </summary>
            public bool IsForbidden => HttpStatusCode.Forbidden == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the Forbidden (403) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Forbidden
            /// </summary>
            public ServiceError? Forbidden()
            {
                // Anything other than 403 gives null.
                if (!IsForbidden)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Forbidden
            /// </summary>
            public bool TryDeserializeForbiddenResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = Forbidden();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.Forbidden);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is UnprocessableContent (422)
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the UnprocessableContent (422) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Unprocessable Content
            /// </summary>
            public ServiceError? UnprocessableContent()
            {
                // Anything other than 422 gives null.
                if (!IsUnprocessableContent)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Unprocessable Content
            /// </summary>
            public bool TryDeserializeUnprocessableContentResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = UnprocessableContent();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.UnprocessableEntity);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is InternalServerError (500)
            /// </summary>
            public bool IsInternalServerError => HttpStatusCode.InternalServerError == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the InternalServerError (500) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Internal Server Error
            /// </summary>
            public ServiceError? InternalServerError()
            {
                // Anything other than 500 gives null.
                if (!IsInternalServerError)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Internal Server Error
            /// </summary>
            public bool TryDeserializeInternalServerErrorResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = InternalServerError();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.InternalServerError);
                }

                return result != null;
            }

            /// <summary>
            /// Logs the status as the structured {code} value.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of a 3D Secure 2 authorisation posted to /authorise3ds2.
        /// </summary>
        public class Authorise3ds2ApiResponse : ApiResponse, IAuthorise3ds2ApiResponse, IApiResponse, IOk<PaymentResult>, IBadRequest<ServiceError>, IUnauthorized<ServiceError>, IForbidden<ServiceError>, IUnprocessableContent<ServiceError>, IInternalServerError<ServiceError>
        {
            /// <summary>
            /// The response of a 3D Secure 2 authorisation posted to /authorise3ds2.
            /// </summary>
            /// <param name="logger"></param>
            /// <param name="httpRequestMessage"></param>
            /// <param name="httpResponseMessage"></param>
            /// <param name="rawContent"></param>
            /// <param name="path"></param>
            /// <param name="requestedAt"></param>
            /// <param name="jsonSerializerOptions"></param>
            public Authorise3ds2ApiResponse(
                ILogger<Authorise3ds2ApiResponse> logger,
                HttpRequestMessage httpRequestMessage,
                HttpResponseMessage httpResponseMessage,
                string rawContent,
                string path,
                DateTime requestedAt,
                JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                // The logger is used only for deserialization errors.
                Logger = logger;
            }

            /// <summary>
            /// The response of a 3D Secure 2 authorisation posted to /authorise3ds2.
            /// </summary>
            /// <param name="logger"></param>
            /// <param name="httpRequestMessage"></param>
            /// <param name="httpResponseMessage"></param>
            /// <param name="contentStream"></param>
            /// <param name="path"></param>
            /// <param name="requestedAt"></param>
            /// <param name="jsonSerializerOptions"></param>
            public Authorise3ds2ApiResponse(
                ILogger<Authorise3ds2ApiResponse> logger,
                HttpRequestMessage httpRequestMessage,
                HttpResponseMessage httpResponseMessage,
                Stream? contentStream,
                string path,
                DateTime requestedAt,
                JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            ///<inheritdoc cref="ApiResponse"/>
            public ILogger<Authorise3ds2ApiResponse> Logger { get; }

            /// <summary>
            /// Returns true if the response was OK (200)
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// <see cref="PaymentResult"/> get the OK (200) response as the actual deserialized model object using <see cref="PaymentResult"/>
            /// </summary>
            /// <summary>
            /// <see cref="PaymentResult"/> - OK
            /// </summary>
            public PaymentResult? Ok()
            {
                // A non-200 status gives null without parsing.
                if (!IsOk)
                    return null;

                // Throws on malformed JSON. A JSON null body gives null.
                return JsonSerializer.Deserialize<PaymentResult>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="PaymentResult"/> - OK
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out PaymentResult? result)
            {
                result = default;

                try
                {
                    result = Ok();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.OK);
                }

                // False for a mismatched status, a null body or a logged parse error.
                return result != null;
            }

            /// <summary>
            /// Returns true if the response is BadRequest (400)
            /// </summary>
            public bool IsBadRequest => HttpStatusCode.BadRequest == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the BadRequest (400) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <remarks>
            /// Json Path: $.errorType=validation;
            /// </remarks> /// <summary>
            /// <see cref="ServiceError"/> - Bad Request
            /// </summary>
            public ServiceError? BadRequest()
            {
                // Anything other than 400 gives null.
                if (!IsBadRequest)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Bad Request
            /// </summary>
            public bool TryDeserializeBadRequestResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = BadRequest();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.BadRequest);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is Unauthorized (401)
            /// </summary>
            public bool IsUnauthorized => HttpStatusCode.Unauthorized == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the Unauthorized (401) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Unauthorized
            /// </summary>
            public ServiceError? Unauthorized()
            {
                // Anything other than 401 gives null.
                if (!IsUnauthorized)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Unauthorized
            /// </summary>
            public bool TryDeserializeUnauthorizedResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = Unauthorized();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.Unauthorized);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is Forbidden (403)
            /// </summary>
            public bool IsForbidden => HttpStatusCode.Forbidden == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the Forbidden (403) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Forbidden
            /// </summary>
            public ServiceError? Forbidden()
            {
                // Anything other than 403 gives null.
                if (!IsForbidden)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Forbidden
            /// </summary>
            public bool TryDeserializeForbiddenResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = Forbidden();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.Forbidden);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is UnprocessableContent (422)
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the UnprocessableContent (422) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Unprocessable Content
            /// </summary>
            public ServiceError? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Unprocessable Content
            /// </summary>
            public bool TryDeserializeUnprocessableContentResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = UnprocessableContent();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.UnprocessableEntity);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is InternalServerError (500)
            /// </summary>
            public bool IsInternalServerError => HttpStatusCode.InternalServerError == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the InternalServerError (500) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Internal Server Error
            /// </summary>
            public ServiceError? InternalServerError()
            {
                // Anything other than 500 gives null.
                if (!IsInternalServerError)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Internal Server Error
            /// </summary>
            public bool TryDeserializeInternalServerErrorResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = InternalServerError();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.InternalServerError);
                }

                return result != null;
            }

            /// <summary>
            /// Logs the status as the structured {code} value.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of an authentication result request posted to /getAuthenticationResult.
        /// </summary>
        public class GetAuthenticationResultApiResponse : ApiResponse, IGetAuthenticationResultApiResponse, IApiResponse, IOk<AuthenticationResultResponse>, IBadRequest<ServiceError>, IUnauthorized<ServiceError>, IForbidden<ServiceError>, IUnprocessableContent<ServiceError>, IInternalServerError<ServiceError>
        {
            /// <summary>
            /// The response of an authentication result request posted to /getAuthenticationResult.
            /// </summary>
            /// <param name="logger"></param>
            /// <param name="httpRequestMessage"></param>
            /// <param name="httpResponseMessage"></param>
            /// <param name="rawContent"></param>
            /// <param name="path"></param>
            /// <param name="requestedAt"></param>
            /// <param name="jsonSerializerOptions"></param>
            public GetAuthenticationResultApiResponse(
                ILogger<GetAuthenticationResultApiResponse> logger,
                HttpRequestMessage httpRequestMessage,
                HttpResponseMessage httpResponseMessage,
                string rawContent,
                string path,
                DateTime requestedAt,
                JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                // The logger is used only for deserialization errors.
                Logger = logger;
            }

            /// <summary>
            /// The response of an authentication result request posted to /getAuthenticationResult.
            /// </summary>
            /// <param name="logger"></param>
            /// <param name="httpRequestMessage"></param>
            /// <param name="httpResponseMessage"></param>
            /// <param name="contentStream"></param>
            /// <param name="path"></param>
            /// <param name="requestedAt"></param>
            /// <param name="jsonSerializerOptions"></param>
            public GetAuthenticationResultApiResponse(
                ILogger<GetAuthenticationResultApiResponse> logger,
                HttpRequestMessage httpRequestMessage,
                HttpResponseMessage httpResponseMessage,
                Stream? contentStream,
                string path,
                DateTime requestedAt,
                JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            ///<inheritdoc cref="ApiResponse"/>
            public ILogger<GetAuthenticationResultApiResponse> Logger { get; }

            /// <summary>
            /// Returns true if the response was OK (200)
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// <see cref="AuthenticationResultResponse"/> get the OK (200) response as the actual deserialized model object using <see cref="AuthenticationResultResponse"/>
            /// </summary>
            /// <summary>
            /// <see cref="AuthenticationResultResponse"/> - OK
            /// </summary>
            public AuthenticationResultResponse? Ok()
            {
                // A 200 status parses into AuthenticationResultResponse, not PaymentResult. Any
                // other status gives null.
                if (!IsOk)
                    return null;

                // Throws on malformed JSON. A JSON null body gives null.
                return JsonSerializer.Deserialize<AuthenticationResultResponse>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="AuthenticationResultResponse"/> - OK
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out AuthenticationResultResponse? result)
            {
                result = default;

                try
                {
                    result = Ok();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.OK);
                }

                // False for a mismatched status, a null body or a logged parse error.
                return result != null;
            }

            /// <summary>
            /// Returns true if the response is BadRequest (400)
            /// </summary>
            public bool IsBadRequest => HttpStatusCode.BadRequest == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the BadRequest (400) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <remarks>
            /// Json Path: $.errorType=validation;
            /// </remarks> /// <summary>
            /// <see cref="ServiceError"/> - Bad Request
            /// </summary>
            public ServiceError? BadRequest()
            {
                // Anything other than 400 gives null.
                if (!IsBadRequest)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Bad Request
            /// </summary>
            public bool TryDeserializeBadRequestResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = BadRequest();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.BadRequest);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is Unauthorized (401)
            /// </summary>
            public bool IsUnauthorized => HttpStatusCode.Unauthorized == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the Unauthorized (401) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Unauthorized
            /// </summary>
            public ServiceError? Unauthorized()
            {
                // Anything other than 401 gives null.
                if (!IsUnauthorized)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Unauthorized
            /// </summary>
            public bool TryDeserializeUnauthorizedResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = Unauthorized();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.Unauthorized);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is Forbidden (403)
            /// </summary>
            public bool IsForbidden => HttpStatusCode.Forbidden == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the Forbidden (403) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Forbidden
            /// </summary>
            public ServiceError? Forbidden()
            {
                // Anything other than 403 gives null.
                if (!IsForbidden)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Forbidden
            /// </summary>
            public bool TryDeserializeForbiddenResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = Forbidden();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.Forbidden);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is UnprocessableContent (422)
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the UnprocessableContent (422) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Unprocessable Content
            /// </summary>
            public ServiceError? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Unprocessable Content
            /// </summary>
            public bool TryDeserializeUnprocessableContentResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = UnprocessableContent();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.UnprocessableEntity);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is InternalServerError (500)
            /// </summary>
            public bool IsInternalServerError => HttpStatusCode.InternalServerError == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the InternalServerError (500) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Internal Server Error
            /// </summary>
            public ServiceError? InternalServerError()
            {
                // Anything other than 500 gives null.
                if (!IsInternalServerError)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Internal Server Error
            /// </summary>
            public bool TryDeserializeInternalServerErrorResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = InternalServerError();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.InternalServerError);
                }

                return result != null;
            }

            /// <summary>
            /// Logs the status as the structured {code} value.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of a 3D Secure 2 result request posted to /retrieve3ds2Result.
        /// </summary>
        public class Retrieve3ds2ResultApiResponse : ApiResponse, IRetrieve3ds2ResultApiResponse, IApiResponse, IOk<ThreeDS2ResultResponse>, IBadRequest<ServiceError>, IUnauthorized<ServiceError>, IForbidden<ServiceError>, IUnprocessableContent<ServiceError>, IInternalServerError<ServiceError>
        {
            /// <summary>
            /// The response of a 3D Secure 2 result request posted to /retrieve3ds2Result.
            /// </summary>
            /// <param name="logger"></param>
            /// <param name="httpRequestMessage"></param>
            /// <param name="httpResponseMessage"></param>
            /// <param name="rawContent"></param>
            /// <param name="path"></param>
            /// <param name="requestedAt"></param>
            /// <param name="jsonSerializerOptions"></param>
            public Retrieve3ds2ResultApiResponse(
                ILogger<Retrieve3ds2ResultApiResponse> logger,
                HttpRequestMessage httpRequestMessage,
                HttpResponseMessage httpResponseMessage,
                string rawContent,
                string path,
                DateTime requestedAt,
                JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                // The logger is used only for deserialization errors.
                Logger = logger;
            }

            /// <summary>
            /// The response of a 3D Secure 2 result request posted to /retrieve3ds2Result.
            /// </summary>
            /// <param name="logger"></param>
            /// <param name="httpRequestMessage"></param>
            /// <param name="httpResponseMessage"></param>
            /// <param name="contentStream"></param>
            /// <param name="path"></param>
            /// <param name="requestedAt"></param>
            /// <param name="jsonSerializerOptions"></param>
            public Retrieve3ds2ResultApiResponse(
                ILogger<Retrieve3ds2ResultApiResponse> logger,
                HttpRequestMessage httpRequestMessage,
                HttpResponseMessage httpResponseMessage,
                Stream? contentStream,
                string path,
                DateTime requestedAt,
                JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            ///<inheritdoc cref="ApiResponse"/>
            public ILogger<Retrieve3ds2ResultApiResponse> Logger { get; }

            /// <summary>
            /// Returns true if the response was OK (200)
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// <see cref="ThreeDS2ResultResponse"/> get the OK (200) response as the actual deserialized model object using <see cref="ThreeDS2ResultResponse"/>
            /// </summary>
            /// <summary>
            /// <see cref="ThreeDS2ResultResponse"/> - OK
            /// </summary>
            public ThreeDS2ResultResponse? Ok()
            {
                // A 200 status parses into ThreeDS2ResultResponse. Any other status gives null.
                if (!IsOk)
                    return null;

                // Throws on malformed JSON. A JSON null body gives null.
                return JsonSerializer.Deserialize<ThreeDS2ResultResponse>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ThreeDS2ResultResponse"/> - OK
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out ThreeDS2ResultResponse? result)
            {
                result = default;

                try
                {
                    result = Ok();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.OK);
                }

                // False for a mismatched status, a null body or a logged parse error.
                return result != null;
            }

            /// <summary>
            /// Returns true if the response is BadRequest (400)
            /// </summary>
            public bool IsBadRequest => HttpStatusCode.BadRequest == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the BadRequest (400) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <remarks>
            /// Json Path: $.errorType=validation;
            /// </remarks> /// <summary>
            /// <see cref="ServiceError"/> - Bad Request
            /// </summary>
            public ServiceError? BadRequest()
            {
                // Anything other than 400 gives null.
                if (!IsBadRequest)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Bad Request
            /// </summary>
            public bool TryDeserializeBadRequestResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = BadRequest();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.BadRequest);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is Unauthorized (401)
            /// </summary>
            public bool IsUnauthorized => HttpStatusCode.Unauthorized == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the Unauthorized (401) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Unauthorized
            /// </summary>
            public ServiceError? Unauthorized()
            {
                // Anything other than 401 gives null.
                if (!IsUnauthorized)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Unauthorized
            /// </summary>
            public bool TryDeserializeUnauthorizedResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = Unauthorized();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.Unauthorized);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is Forbidden (403)
            /// </summary>
            public bool IsForbidden => HttpStatusCode.Forbidden == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the Forbidden (403) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Forbidden
            /// </summary>
            public ServiceError? Forbidden()
            {
                // Anything other than 403 gives null.
                if (!IsForbidden)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Forbidden
            /// </summary>
            public bool TryDeserializeForbiddenResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = Forbidden();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.Forbidden);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is UnprocessableContent (422)
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the UnprocessableContent (422) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Unprocessable Content
            /// </summary>
            public ServiceError? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Unprocessable Content
            /// </summary>
            public bool TryDeserializeUnprocessableContentResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = UnprocessableContent();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.UnprocessableEntity);
                }

                return result != null;
            }


            /// <summary>
            /// Returns true if the response is InternalServerError (500)
            /// </summary>
            public bool IsInternalServerError => HttpStatusCode.InternalServerError == StatusCode;

            /// <summary>
            /// <see cref="ServiceError"/> get the InternalServerError (500) response as the actual deserialized model object using <see cref="ServiceError"/>
            /// </summary>
            /// <summary>
            /// <see cref="ServiceError"/> - Internal Server Error
            /// </summary>
            public ServiceError? InternalServerError()
            {
                // Anything other than 500 gives null.
                if (!IsInternalServerError)
                    return null;

                return JsonSerializer.Deserialize<ServiceError>(RawContent!, _jsonSerializerOptions);
            }

            ///<summary>
            /// <see cref="ServiceError"/> - Internal Server Error
            /// </summary>
            public bool TryDeserializeInternalServerErrorResponse([NotNullWhen(true)] out ServiceError? result)
            {
                result = default;

                try
                {
                    result = InternalServerError();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.InternalServerError);
                }

                return result != null;
            }

            /// <summary>
            /// Logs the status as the structured {code} value.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }
    }
}
