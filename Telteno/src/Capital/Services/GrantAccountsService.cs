using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Net;
using System.Net.Http;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Telteno.Core;
using Telteno.Core.Auth;
using Telteno.Core.Client;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Telteno.Capital.Client;
using Telteno.Capital.Models;

namespace Telteno.Capital.Services
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public sealed class GrantAccountsService : IGrantAccountsService, ITeltenoApiService
    {
        /// <summary>
        /// Default service root, used only when the supplied HttpClient has no BaseAddress yet; the
        /// options provider may rewrite the host through ConstructHostUrl.
        /// </summary>
        private const string BASE_URL = "https://balanceplatform-api-test.telteno.com/capital/v1";
        private JsonSerializerOptions _jsonSerializerOptions;

        /// <summary>
        /// The API version to use for this service.
        /// </summary>
        public static string ApiVersion => "1";

        /// <summary>
        /// The logger factory.
        /// </summary>
        public ILoggerFactory LoggerFactory { get; }

        /// <summary>
        /// A logger.
        /// </summary>
        public ILogger<GrantAccountsService> Logger { get; }

        /// <summary>
        /// The <see cref="HttpClient" /> to use when making requests. Can be the <see cref="HttpClient" /> used when creating this instance or the <see cref="HttpClient" /> injected via HttpClientFactory.
        /// </summary>
        public HttpClient HttpClient { get; }

        /// <summary>
        /// An event to track the health of the service.
        /// </summary>
        public GrantAccountsServiceEvents Events { get; }

        /// <summary>
        /// Gets the token provider for this service.
        /// </summary>
        public ITokenProvider<ApiKeyToken> ApiKeyProvider { get; }

        /// <summary>
        /// Constructs a new <see cref="GrantAccountsService" />, the <see cref="HttpClient.BaseAddress" /> will also be set.
        /// </summary>
        /// <param name="teltenoOptionsProvider"></param>
        /// <param name="logger"></param>
        /// <param name="httpClient"></param>
        /// <param name="jsonSerializerOptionsProvider"></param>
        /// <param name="loggerFactory"></param>
        /// <param name="grantAccountsServiceEvents">Used to consume Api events in your own application.</param>
        /// <param name="apiKeyProvider"></param>
        /// <exception cref="NullReferenceException"></exception>
        public GrantAccountsService(TeltenoOptionsProvider teltenoOptionsProvider, ILogger<GrantAccountsService> logger, ILoggerFactory loggerFactory, HttpClient httpClient, JsonSerializerOptionsProvider jsonSerializerOptionsProvider, ITokenProvider<ApiKeyToken> apiKeyProvider, GrantAccountsServiceEvents grantAccountsServiceEvents = null)
        {
            // The options object is shared with every response wrapper this service creates, so
            // all of them deserialize with the same settings.
            _jsonSerializerOptions = jsonSerializerOptionsProvider.Options;

            LoggerFactory = loggerFactory;

            // A null logger is replaced with the no-op logger so later logging calls never need a
            // null check.
            Logger = logger == null ? NullLogger<GrantAccountsService>.Instance : logger;

            // An existing BaseAddress wins, so a client configured through HttpClientFactory keeps
            // its own host and path. This sets the property on the caller's HttpClient instance,
            // which any other code sharing that client will also see.
            if (httpClient.BaseAddress == null)
            {
                httpClient.BaseAddress = new Uri(teltenoOptionsProvider.Options.ConstructHostUrl(BASE_URL));
            }

            HttpClient = httpClient;

            // May be null; every event call below uses ?. so the service works without listeners.
            Events = grantAccountsServiceEvents;

            ApiKeyProvider = apiKeyProvider;
        }

        /// <summary>
        /// Get Grant Account information 
        /// </summary>
        /// <remarks>
        /// Retrieves details about a specific grant account.
        /// </remarks>
        /// <param name="id">The unique identifier of the grant account to retrieve information about.</param>
        /// <param name="requestOptions">.</param>
        /// <param name="cancellationToken">.</param>
        /// <returns></returns>
        public async Task<IGetGrantAccountInformationApiResponse> GetGrantAccountInformationAsync(string id, RequestOptions requestOptions = default, CancellationToken cancellationToken = default)
        {
            // Created outside the try so the same builder is in scope for the whole request, but
            // all work that can throw happens inside the try so error listeners see every failure.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                // Only host, port, scheme and path are copied from BaseAddress; any query or
                // fragment on the base address is dropped.
                uriBuilder.Host = HttpClient.BaseAddress.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // A root base path ("/") is not prefixed, which avoids a double slash. For
                // example, base "/capital/v1" gives "/capital/v1/grantAccounts/{id}".
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/grantAccounts/{id}" : HttpClient.BaseAddress.AbsolutePath + "/grantAccounts/{id}";
                // The UriBuilder.Path setter escapes the braces, so the placeholder is stored as
                // "%7Bid%7D" and must be matched in that form. The id is escaped so a value
                // containing "/" or "?" stays a single path segment. A null id throws here and is
                // reported through the error event.
                uriBuilder.Path = uriBuilder.Path.Replace("%7Bid%7D", Uri.EscapeDataString(id.ToString()));

                // Caller headers are added before the API key, so the key header is applied last.
                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);

                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                // The URI is read only after the path is fully built, because UriBuilder.Uri takes
                // a snapshot of its current state.
                httpRequestMessage.RequestUri = uriBuilder.Uri;
                string[] acceptHeaders = new string[]{
                     "application/json"
                };
                string acceptHeader = ClientUtils.SelectHeaderAccept(acceptHeaders);
                // When no Accept value is chosen, the request is sent without an Accept header
                // instead of failing.
                if (acceptHeader != null)
                {
                    httpRequestMessage.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(acceptHeader));
                }

                httpRequestMessage.Method = HttpMethod.Get;

                // The timestamp is taken in UTC immediately before sending, so the stored request
                // time excludes URI and header setup.
                DateTime requestedAt = DateTime.UtcNow;

                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<GetGrantAccountInformationApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<GetGrantAccountInformationApiResponse>();
                HttpStatusCode _statusCode = httpResponseMessage.StatusCode;
                GetGrantAccountInformationApiResponse apiResponse;
                // The body is read completely into a string while the response is still open. The
                // wrapper can then deserialize later from RawContent, after the using block has
                // disposed the response message.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);

                // The path template is passed unexpanded, so the wrapper records the route rather
                // than the concrete id.
                apiResponse = new GetGrantAccountInformationApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/grantAccounts/{id}", requestedAt, _jsonSerializerOptions);
                // Listeners run before the caller receives the response. An exception thrown by a
                // listener is caught below and reported as a request error.
                Events?.ExecuteOnGetGrantAccountInformation(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Network failures, cancellation and listener exceptions are all reported here,
                // and then rethrown with "throw;" so the original stack trace is kept.
                Events?.ExecuteOnErrorGetGrantAccountInformation(e);
                throw;
            }
        }

        /// <summary>
        /// Wrapper for Get Grant Account information response
        /// </summary>
        public class GetGrantAccountInformationApiResponse : ApiResponse, IGetGrantAccountInformationApiResponse
        {
            /// <summary>
            /// The logger
            /// </summary>
            public ILogger<GetGrantAccountInformationApiResponse> Logger { get; }

            /// <summary>
            /// The event args
            /// </summary>
            /// <param name="logger"></param>
            /// <param name="httpRequestMessage"></param>
            /// <param name="httpResponseMessage"></param>
            /// <param name="rawContent"></param>
            /// <param name="path"></param>
            /// <param name="requestedAt"></param>
            /// <param name="jsonSerializerOptions"></param>
            public GetGrantAccountInformationApiResponse(ILogger<GetGrantAccountInformationApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// The content stream event args
            /// </summary>
            /// <param name="logger"></param>
            /// <param name="httpRequestMessage"></param>
            /// <param name="httpResponseMessage"></param>
            /// <param name="contentStream"></param>
            /// <param name="path"></param>
            /// <param name="requestedAt"></param>
            /// <param name="jsonSerializerOptions"></param>
            public GetGrantAccountInformationApiResponse(ILogger<GetGrantAccountInformationApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Returns true if the response is 200 OK.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Deserializes the response to <see cref="GrantAccount"/>
            /// </summary>
            /// <returns><see cref="GrantAccount"/></returns>
            public GrantAccount Ok()
            {
                // A status mismatch returns null without trying to parse, so an error body is
                // never parsed as a GrantAccount.
                if (!IsOk)
                {                                     
                    return null;
                }
              
                // This throws JsonException on a malformed body. A literal JSON null gives null.
                return JsonSerializer.Deserialize<GrantAccount>(RawContent, _jsonSerializerOptions);
            }
 
            /// <summary>
            /// Tries to deserialize the response to <see cref="GrantAccount"/>
            /// </summary>
            /// <param name="result"></param>
            /// <returns></returns>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out GrantAccount result)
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
                // Success is decided by a non-null result, so a body of JSON null also counts as a
                // failure.
                return result != null;
            }
            /// <summary>
            /// Returns true if the response code is 404 - Not Found.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Deserializes the response to <see cref="DefaultErrorResponseEntity"/>
            /// </summary>
            /// <returns><see cref="DefaultErrorResponseEntity"/></returns>
            public DefaultErrorResponseEntity NotFound()
            {
                if (!IsNotFound)
                {                                     
                    return null;
                }
              
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent, _jsonSerializerOptions);
            }
             
            /// <summary>
            /// Tries to deserialize the response to <see cref="DefaultErrorResponseEntity"/>
            /// </summary>
            /// <param name="result"></param>
            /// <returns></returns>
            public bool TryDeserializeNotFoundResponse([NotNullWhen(true)] out DefaultErrorResponseEntity result)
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
            /// Returns true if the response is 422 Unprocessable Content.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Deserializes the response to <see cref="DefaultErrorResponseEntity"/>
            /// </summary>
            /// <returns><see cref="DefaultErrorResponseEntity"/></returns>
            public DefaultErrorResponseEntity UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {                                     
                    return null;
                }
              
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent, _jsonSerializerOptions);
            }
             
            /// <summary>
            /// Tries to deserialize the response to <see cref="DefaultErrorResponseEntity"/>
            /// </summary>
            /// <param name="result"></param>
            /// <returns></returns>
            public bool TryDeserializeUnprocessableContentResponse([NotNullWhen(true)] out DefaultErrorResponseEntity result)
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
            /// The status code is logged so that failures from the different typed accessors can be
            /// told apart.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }
    }
}
