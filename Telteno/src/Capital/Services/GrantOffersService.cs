using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Net;
using System.Net.Http;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Specialized;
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
    public sealed class GrantOffersService : IGrantOffersService, ITeltenoApiService
    {
        /// <summary>
        /// Default service root, used only when the supplied HttpClient has no BaseAddress yet.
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
        public ILogger<GrantOffersService> Logger { get; }

        /// <summary>
        /// The <see cref="HttpClient" /> to use when making requests. Can be the <see cref="HttpClient" /> used when creating this instance or the <see cref="HttpClient" /> injected via HttpClientFactory.
        /// </summary>
        public HttpClient HttpClient { get; }

        /// <summary>
        /// An event to track the health of the service.
        /// </summary>
        public GrantOffersServiceEvents Events { get; }

        /// <summary>
        /// Gets the token provider for this service.
        /// </summary>
        public ITokenProvider<ApiKeyToken> ApiKeyProvider { get; }

        /// <summary>
        /// Constructs a new <see cref="GrantOffersService" />, the <see cref="HttpClient.BaseAddress" /> will also be set.
        /// </summary>
        /// <param name="teltenoOptionsProvider"></param>
        /// <param name="logger"></param>
        /// <param name="httpClient"></param>
        /// <param name="jsonSerializerOptionsProvider"></param>
        /// <param name="loggerFactory"></param>
        /// <param name="grantOffersServiceEvents">Used to consume Api events in your own application.</param>
        /// <param name="apiKeyProvider"></param>
        /// <exception cref="NullReferenceException"></exception>
        public GrantOffersService(TeltenoOptionsProvider teltenoOptionsProvider, ILogger<GrantOffersService> logger, ILoggerFactory loggerFactory, HttpClient httpClient, JsonSerializerOptionsProvider jsonSerializerOptionsProvider, ITokenProvider<ApiKeyToken> apiKeyProvider, GrantOffersServiceEvents grantOffersServiceEvents = null)
        {
            // The options object is shared with every response wrapper created by this service.
            _jsonSerializerOptions = jsonSerializerOptionsProvider.Options;

            LoggerFactory = loggerFactory;

            // A null logger falls back to the no-op logger.
            Logger = logger == null ? NullLogger<GrantOffersService>.Instance : logger;

            // An existing BaseAddress is kept. If none is set, one is written onto the caller's
            // HttpClient instance.
            if (httpClient.BaseAddress == null)
            {
                httpClient.BaseAddress = new Uri(teltenoOptionsProvider.Options.ConstructHostUrl(BASE_URL));
            }

            HttpClient = httpClient;

            // May be null; every event call uses ?. so the service runs without listeners.
            Events = grantOffersServiceEvents;

            ApiKeyProvider = apiKeyProvider;
        }

        /// <summary>
        /// Get all grant offers 
        /// </summary>
        /// <remarks>
        /// Retrieves a list of grant offers (capital packages) made to the account holder.
        /// </remarks>
        /// <param name="accountHolderId">The unique identifier of the account holder.</param>
        /// <param name="requestOptions">.</param>
        /// <param name="cancellationToken">.</param>
        /// <returns></returns>
        public async Task<IGetAllGrantOffersApiResponse> GetAllGrantOffersAsync(string accountHolderId, RequestOptions requestOptions = default, CancellationToken cancellationToken = default)
        {
            // Built outside the try, while every step that can throw stays inside it so the error
            // event covers them.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // A root base path is not prefixed, which avoids "//grantOffers". For example,
                // base "/capital/v1" gives "/capital/v1/grantOffers".
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/grantOffers" : HttpClient.BaseAddress.AbsolutePath + "/grantOffers";

                // Parsing an empty string gives an empty, writable collection to fill with query
                // parameters.
                NameValueCollection parseQueryStringResult = System.Web.HttpUtility.ParseQueryString(string.Empty);
                // The account holder id goes in the query string, not the path, so no placeholder
                // replacement is needed on this route.
                parseQueryStringResult["accountHolderId"] = ClientUtils.ParameterToString(accountHolderId, "o");

                // This replaces any query taken from the base address. Only accountHolderId is
                // sent.
                uriBuilder.Query = ClientUtils.BuildQueryString(parseQueryStringResult);

                // Caller headers go first, and the API key header is added after them.
                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);

                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                // Assigned after Path and Query are both set, because UriBuilder.Uri takes a
                // snapshot.
                httpRequestMessage.RequestUri = uriBuilder.Uri;
                string[] acceptHeaders = new string[]{
                     "application/json"
                };
                string acceptHeader = ClientUtils.SelectHeaderAccept(acceptHeaders);
                // When no Accept value is chosen, the request goes out without an Accept header.
                if (acceptHeader != null)
                {
                    httpRequestMessage.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(acceptHeader));
                }

                httpRequestMessage.Method = HttpMethod.Get;

                // A UTC timestamp taken just before sending.
                DateTime requestedAt = DateTime.UtcNow;

                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<GetAllGrantOffersApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<GetAllGrantOffersApiResponse>();
                HttpStatusCode _statusCode = httpResponseMessage.StatusCode;
                GetAllGrantOffersApiResponse apiResponse;
                // The whole body is buffered as a string before the using block disposes the
                // response, so the wrapper can deserialize it later.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);

                // Stores the route template "/grantOffers", not the query string.
                apiResponse = new GetAllGrantOffersApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/grantOffers", requestedAt, _jsonSerializerOptions);
                // Listeners run before the caller gets the result. A listener exception falls into
                // the catch below.
                Events?.ExecuteOnGetAllGrantOffers(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Every failure, including cancellation and listener exceptions, is reported and
                // then rethrown with its original stack.
                Events?.ExecuteOnErrorGetAllGrantOffers(e);
                throw;
            }
            
        }

        /// <summary>
        /// Wrapper for Get all grant offers response
        /// </summary>
        public class GetAllGrantOffersApiResponse : ApiResponse, IGetAllGrantOffersApiResponse
        {
            /// <summary>
            /// The logger
            /// </summary>
            public ILogger<GetAllGrantOffersApiResponse> Logger { get; }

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
            public GetAllGrantOffersApiResponse(ILogger<GetAllGrantOffersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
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
            public GetAllGrantOffersApiResponse(ILogger<GetAllGrantOffersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Returns true if the response is 200 OK.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Deserializes the response to <see cref="GrantOffers"/>
            /// </summary>
            /// <returns><see cref="GrantOffers"/></returns>
            public GrantOffers Ok()
            {
                // Any status other than 200 returns null without parsing.
                if (!IsOk)
                {                                     
                    return null;
                }
              
                // This throws JsonException on malformed JSON and returns null for a literal JSON
                // null.
                return JsonSerializer.Deserialize<GrantOffers>(RawContent, _jsonSerializerOptions);
            }
 
            /// <summary>
            /// Tries to deserialize the response to <see cref="GrantOffers"/>
            /// </summary>
            /// <param name="result"></param>
            /// <returns></returns>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out GrantOffers result)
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
                // Success means a non-null result, so a JSON null body returns false without any
                // log entry.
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
            /// Logs which status code's body failed to parse.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }


        /// <summary>
        /// Get grant offer 
        /// </summary>
        /// <remarks>
        /// Retrieves a single grant offer (capital package) made to the account holder.
        /// </remarks>
        /// <param name="id">The unique identifier of the grant offer</param>
        /// <param name="requestOptions">.</param>
        /// <param name="cancellationToken">.</param>
        /// <returns></returns>
        public async Task<IGetGrantOfferApiResponse> GetGrantOfferAsync(string id, RequestOptions requestOptions = default, CancellationToken cancellationToken = default)
        {
            // Built outside the try, while every step that can throw stays inside it.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // A root base path is not prefixed. For example, base "/capital/v1" gives
                // "/capital/v1/grantOffers/{id}".
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/grantOffers/{id}" : HttpClient.BaseAddress.AbsolutePath + "/grantOffers/{id}";
                // The Path setter escapes the braces, so the placeholder must be matched as
                // "%7Bid%7D". Escaping the id keeps "/" or "?" inside a single segment. A null id
                // throws here and is reported through the error event.
                uriBuilder.Path = uriBuilder.Path.Replace("%7Bid%7D", Uri.EscapeDataString(id.ToString()));

                // Caller headers first, then the API key header.
                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);

                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                // Read only after the path is final.
                httpRequestMessage.RequestUri = uriBuilder.Uri;
                string[] acceptHeaders = new string[]{
                     "application/json"
                };
                string acceptHeader = ClientUtils.SelectHeaderAccept(acceptHeaders);
                // When no Accept value is chosen, the request is sent without an Accept header.
                if (acceptHeader != null)
                {
                    httpRequestMessage.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(acceptHeader));
                }

                httpRequestMessage.Method = HttpMethod.Get;

                // A UTC timestamp taken just before sending.
                DateTime requestedAt = DateTime.UtcNow;

                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<GetGrantOfferApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<GetGrantOfferApiResponse>();
                HttpStatusCode _statusCode = httpResponseMessage.StatusCode;
                GetGrantOfferApiResponse apiResponse;
                // The body is buffered before the response is disposed, so later deserialization
                // depends only on RawContent.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);

                // Records the route template, not the concrete id.
                apiResponse = new GetGrantOfferApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/grantOffers/{id}", requestedAt, _jsonSerializerOptions);
                // Listeners run before the caller gets the result. A listener exception falls into
                // the catch below.
                Events?.ExecuteOnGetGrantOffer(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Reported to listeners, then rethrown unchanged.
                Events?.ExecuteOnErrorGetGrantOffer(e);
                throw;
            }
            
        }

        /// <summary>
        /// Wrapper for Get grant offer response
        /// </summary>
        public class GetGrantOfferApiResponse : ApiResponse, IGetGrantOfferApiResponse
        {
            /// <summary>
            /// The logger
            /// </summary>
            public ILogger<GetGrantOfferApiResponse> Logger { get; }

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
            public GetGrantOfferApiResponse(ILogger<GetGrantOfferApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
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
            public GetGrantOfferApiResponse(ILogger<GetGrantOfferApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Returns true if the response is 200 OK.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Deserializes the response to <see cref="GrantOffer"/>
            /// </summary>
            /// <returns><see cref="GrantOffer"/></returns>
            public GrantOffer Ok()
            {
                // Any status other than 200 returns null without parsing.
                if (!IsOk)
                {                                     
                    return null;
                }
              
                // This throws JsonException on malformed JSON and returns null for a literal JSON
                // null.
                return JsonSerializer.Deserialize<GrantOffer>(RawContent, _jsonSerializerOptions);
            }
 
            /// <summary>
            /// Tries to deserialize the response to <see cref="GrantOffer"/>
            /// </summary>
            /// <param name="result"></param>
            /// <returns></returns>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out GrantOffer result)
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
            /// Logs which status code's body failed to parse.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }
    }
}
