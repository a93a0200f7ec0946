/*
 * Sends merchant-scoped terminal-ordering requests to the management REST API and wraps each HTTP
 * reply in a typed response object. The constructor fixes the HttpClient base address once. Every
 * method then follows the same sequence: rebuild the URI from that base, substitute escaped path
 * identifiers, add caller headers and the API key, and set Accept. Methods with a body also
 * serialize JSON and set Content-Type. The request is then sent, the body is read as a string, a
 * response object is built and the optional events object is notified. Response wrapping reuses
 * the nested response classes of TerminalOrdersCompanyLevelService, and any exception is reported
 * to the matching error hook and rethrown unchanged.
 */
using System;
using System.Collections.Specialized;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Telteno.Core.Auth;
using Telteno.Core.Client;
using Telteno.Core.Client.Extensions;
using Telteno.Management.Client;
using Telteno.Management.Models;

namespace Telteno.Management.Services
{
    /// <summary>
    /// Terminal orders at merchant level: billing entities, shipping locations, models, products and orders.
    /// </summary>
    public interface ITerminalOrdersMerchantLevelService
    {
        /// <summary>
        /// All members are asynchronous and take the merchant identifier as the first path value.
        /// The optional RequestOptions supply extra headers, and the token cancels both the send
        /// and the body read.
        /// </summary>
        Task<IListBillingEntitiesApiResponse> ListBillingEntitiesAsync(string merchantId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Shares its path with CreateShippingLocationAsync; the two differ only by HTTP method and
        /// body.
        /// </summary>
        Task<IListShippingLocationsApiResponse> ListShippingLocationsAsync(string merchantId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// shippingLocation may be null, in which case the implementation sends a JSON body of null
        /// rather than omitting the body.
        /// </summary>
        Task<ICreateShippingLocationApiResponse> CreateShippingLocationAsync(string merchantId, ShippingLocation? shippingLocation, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        Task<IListTerminalModelsApiResponse> ListTerminalModelsAsync(string merchantId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// country is optional and is added to the query string only when it is non-null.
        /// </summary>
        Task<IListTerminalProductsApiResponse> ListTerminalProductsAsync(string merchantId, string? country, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        Task<IListOrdersApiResponse> ListOrdersAsync(string merchantId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// A null terminalOrder is serialized and sent as the JSON literal null.
        /// </summary>
        Task<ICreateOrderApiResponse> CreateOrderAsync(string merchantId, TerminalOrder? terminalOrder, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        Task<IGetOrderApiResponse> GetOrderAsync(string merchantId, string orderId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends PATCH to the same single-order path that GetOrderAsync reads.
        /// </summary>
        Task<IUpdateOrderApiResponse> UpdateOrderAsync(string merchantId, string orderId, TerminalOrder? terminalOrder, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Cancels by POSTing to a cancel subpath of the order, with no request body.
        /// </summary>
        Task<ICancelOrderApiResponse> CancelOrderAsync(string merchantId, string orderId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Terminal orders at merchant level: billing entities, shipping locations, models, products and orders.
    /// </summary>
    public sealed class TerminalOrdersMerchantLevelService : ITerminalOrdersMerchantLevelService, ITeltenoApiService
    {
        /// <summary>
        /// Used only when the injected HttpClient arrives without a BaseAddress, and even then only
        /// after passing through the options provider's ConstructHostUrl.
        /// </summary>
        private const string BASE_URL = "https://management-test.telteno.com/management/v1";
        /// <summary>
        /// Serves both request-body serialization and the response objects, which receive this same
        /// instance.
        /// </summary>
        private readonly JsonSerializerOptions _jsonSerializerOptions;

        /// <summary>
        /// Used on every call to create a logger whose category is the response class being built.
        /// </summary>
        public ILoggerFactory LoggerFactory { get; }

        public ILogger<TerminalOrdersMerchantLevelService> Logger { get; }

        /// <summary>
        /// Its BaseAddress supplies the scheme, host, port and base path for every request this
        /// class sends.
        /// </summary>
        public HttpClient HttpClient { get; }

        /// <summary>
        /// Optional; when it is null, every success and error hook call below is skipped by the
        /// null-conditional operator.
        /// </summary>
        public TerminalOrdersMerchantLevelServiceEvents? Events { get; }

        /// <summary>
        /// Get() is called once per request, so the provider is consulted each time rather than
        /// once at construction.
        /// </summary>
        public ITokenProvider<ApiKeyToken> ApiKeyProvider { get; }

        /// <summary>
        /// Dependencies are stored as given; only the logger gets a fallback, and the events object
        /// may be omitted.
        /// </summary>
        public TerminalOrdersMerchantLevelService(TeltenoOptionsProvider teltenoOptionsProvider, ILogger<TerminalOrdersMerchantLevelService> logger, ILoggerFactory loggerFactory, HttpClient httpClient, JsonSerializerOptionsProvider jsonSerializerOptionsProvider, ITokenProvider<ApiKeyToken> apiKeyProvider, TerminalOrdersMerchantLevelServiceEvents? terminalOrdersMerchantLevelServiceEvents = null)
        {
            _jsonSerializerOptions = jsonSerializerOptionsProvider.Options;
            LoggerFactory = loggerFactory;
            // A null logger is replaced by the no-op NullLogger instance, so later logging needs
            // no null checks.
            Logger = logger ?? NullLogger<TerminalOrdersMerchantLevelService>.Instance;
            // An address already set on the client is kept, so a client configured elsewhere
            // overrides the built-in base. When none is set, this assignment changes the client
            // that was passed in, which is visible to anyone else holding the same instance.
            if (httpClient.BaseAddress == null)
            {
                httpClient.BaseAddress = new Uri(teltenoOptionsProvider.Options.ConstructHostUrl(BASE_URL));
            }
            HttpClient = httpClient;
            Events = terminalOrdersMerchantLevelServiceEvents;
            ApiKeyProvider = apiKeyProvider;
        }

        /// <summary>
        /// Sends GET to merchants/{merchantId}/billingEntities under the base path and returns the
        /// wrapped reply. A non-success status code does not throw, because SendAsync throws only
        /// on transport failure, so callers must inspect the returned response.
        /// </summary>
        public async Task<IListBillingEntitiesApiResponse> ListBillingEntitiesAsync(string merchantId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            // Starts empty and receives only the scheme, host, port and path from the base
            // address, so any query or fragment on BaseAddress is not carried into the request.
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                // The null-forgiving operator relies on the constructor having assigned
                // BaseAddress when it was missing.
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                // Comparing with "/" avoids a doubled slash when the base has no path. With a base
                // path of /api the result is /api/merchants/{merchantId}/billingEntities, and with
                // a bare host it is /merchants/{merchantId}/billingEntities.
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/merchants/{merchantId}/billingEntities" : HttpClient.BaseAddress.AbsolutePath + "/merchants/{merchantId}/billingEntities";
                // Assigning to UriBuilder.Path escapes the braces, so the placeholder must be
                // matched in its escaped form %7BmerchantId%7D; the raw {merchantId} would never
                // be found. EscapeDataString keeps the identifier a single segment, for example
                // a/b becomes a%2Fb instead of adding a path level.
                uriBuilder.Path = uriBuilder.Path.Replace("%7BmerchantId%7D", Uri.EscapeDataString(merchantId));

                // Caller-supplied headers are added first, then the API key from a fresh Get()
                // call.
                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                // The URI is read from the builder at this point, so every path and query change
                // has to happen before this line.
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                // SelectHeaderAccept can return null, and in that case no Accept header is sent.
                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Get;

                // The UTC timestamp is taken just before sending and is handed to the response
                // object together with the request and the reply.
                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                // The logger category is the response type, so response-level logging can be
                // filtered separately from this service's own Logger.
                ILogger<TerminalOrdersCompanyLevelService.ListBillingEntitiesApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TerminalOrdersCompanyLevelService.ListBillingEntitiesApiResponse>();
                // The body is read into a string now because the using declarations dispose both
                // the request and the response message when this method returns; the string
                // remains usable after that.
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The unsubstituted path template is passed, so every response for this operation
                // carries the same path string whichever merchant was used.
                TerminalOrdersCompanyLevelService.ListBillingEntitiesApiResponse apiResponse = new TerminalOrdersCompanyLevelService.ListBillingEntitiesApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/merchants/{merchantId}/billingEntities", requestedAt, _jsonSerializerOptions);
                // The success hook runs before returning. If a handler throws, control moves to
                // the catch below, so the error hook also fires and the caller gets the exception
                // instead of the response.
                Events?.ExecuteOnListBillingEntities(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // Catches everything, including OperationCanceledException from the token, reports
                // it, and rethrows with a bare throw so the original stack trace is kept.
                Events?.ExecuteOnErrorListBillingEntities(e);
                throw;
            }
        }

        /// <summary>
        /// Same steps as ListBillingEntitiesAsync on the shippingLocations path. This GET and the
        /// POST in CreateShippingLocationAsync address the identical URI.
        /// </summary>
        public async Task<IListShippingLocationsApiResponse> ListShippingLocationsAsync(string merchantId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/merchants/{merchantId}/shippingLocations" : HttpClient.BaseAddress.AbsolutePath + "/merchants/{merchantId}/shippingLocations";
                uriBuilder.Path = uriBuilder.Path.Replace("%7BmerchantId%7D", Uri.EscapeDataString(merchantId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Get;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TerminalOrdersCompanyLevelService.ListShippingLocationsApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TerminalOrdersCompanyLevelService.ListShippingLocationsApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                TerminalOrdersCompanyLevelService.ListShippingLocationsApiResponse apiResponse = new TerminalOrdersCompanyLevelService.ListShippingLocationsApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/merchants/{merchantId}/shippingLocations", requestedAt, _jsonSerializerOptions);
                // Only the list-shipping-locations hooks fire here, so listeners for create calls
                // are not triggered by this read.
                Events?.ExecuteOnListShippingLocations(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                Events?.ExecuteOnErrorListShippingLocations(e);
                throw;
            }
        }

        /// <summary>
        /// POST variant. Besides the common steps, it serializes a body and adds the client
        /// identification headers, which the GET methods in this class do not send.
        /// </summary>
        public async Task<ICreateShippingLocationApiResponse> CreateShippingLocationAsync(string merchantId, ShippingLocation? shippingLocation, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/merchants/{merchantId}/shippingLocations" : HttpClient.BaseAddress.AbsolutePath + "/merchants/{merchantId}/shippingLocations";
                uriBuilder.Path = uriBuilder.Path.Replace("%7BmerchantId%7D", Uri.EscapeDataString(merchantId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // Serialized with the shared options. A null shippingLocation becomes the text
                // null, not an empty body. StringContent starts as text/plain with UTF-8, which
                // the Content-Type step below replaces.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(shippingLocation, _jsonSerializerOptions));
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                // The user agent, library name and library version headers are added in this class
                // only on requests that carry a body.
                httpRequestMessage.AddUserAgentToHeaders();
                httpRequestMessage.AddLibraryNameToHeader();
                httpRequestMessage.AddLibraryVersionToHeader();
                // Content-Type is a content header, so it is set on Content, which must already
                // have been assigned above. A null selection leaves StringContent's text/plain
                // default in place.
                string? contentType = ClientUtils.SelectHeaderContentType(new string[] { "application/json" });
                if (contentType != null)
                    httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Post;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TerminalOrdersCompanyLevelService.CreateShippingLocationApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TerminalOrdersCompanyLevelService.CreateShippingLocationApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                TerminalOrdersCompanyLevelService.CreateShippingLocationApiResponse apiResponse = new TerminalOrdersCompanyLevelService.CreateShippingLocationApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/merchants/{merchantId}/shippingLocations", requestedAt, _jsonSerializerOptions);
                Events?.ExecuteOnCreateShippingLocation(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                Events?.ExecuteOnErrorCreateShippingLocation(e);
                throw;
            }
        }

        /// <summary>
        /// GET for terminal models with the same structure as the other list calls; it accepts no
        /// filters.
        /// </summary>
        public async Task<IListTerminalModelsApiResponse> ListTerminalModelsAsync(string merchantId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/merchants/{merchantId}/terminalModels" : HttpClient.BaseAddress.AbsolutePath + "/merchants/{merchantId}/terminalModels";
                uriBuilder.Path = uriBuilder.Path.Replace("%7BmerchantId%7D", Uri.EscapeDataString(merchantId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Get;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TerminalOrdersCompanyLevelService.ListTerminalModelsApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TerminalOrdersCompanyLevelService.ListTerminalModelsApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                TerminalOrdersCompanyLevelService.ListTerminalModelsApiResponse apiResponse = new TerminalOrdersCompanyLevelService.ListTerminalModelsApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/merchants/{merchantId}/terminalModels", requestedAt, _jsonSerializerOptions);
                Events?.ExecuteOnListTerminalModels(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                Events?.ExecuteOnErrorListTerminalModels(e);
                throw;
            }
        }

        /// <summary>
        /// The only call in this class that builds a query string; otherwise it matches the other
        /// GET methods.
        /// </summary>
        public async Task<IListTerminalProductsApiResponse> ListTerminalProductsAsync(string merchantId, string? country, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/merchants/{merchantId}/terminalProducts" : HttpClient.BaseAddress.AbsolutePath + "/merchants/{merchantId}/terminalProducts";
                uriBuilder.Path = uriBuilder.Path.Replace("%7BmerchantId%7D", Uri.EscapeDataString(merchantId));

                // Parsing an empty string yields an empty, writable name-value collection that
                // serves as the query builder.
                NameValueCollection parseQueryStringResult = System.Web.HttpUtility.ParseQueryString(string.Empty);
                // A null country leaves the parameter out entirely. An empty string is not null,
                // so it is still added, with an empty value.
                if (country != null)
                    parseQueryStringResult["country"] = ClientUtils.ParameterToString(country);
                // The query is set on the builder before RequestUri is read further down; setting
                // it afterwards would not reach the request.
                uriBuilder.Query = ClientUtils.BuildQueryString(parseQueryStringResult);

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Get;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TerminalOrdersCompanyLevelService.ListTerminalProductsApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TerminalOrdersCompanyLevelService.ListTerminalProductsApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                TerminalOrdersCompanyLevelService.ListTerminalProductsApiResponse apiResponse = new TerminalOrdersCompanyLevelService.ListTerminalProductsApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/merchants/{merchantId}/terminalProducts", requestedAt, _jsonSerializerOptions);
                Events?.ExecuteOnListTerminalProducts(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                Events?.ExecuteOnErrorListTerminalProducts(e);
                throw;
            }
        }

        /// <summary>
        /// Lists orders on the same path that CreateOrderAsync posts to; the two differ by HTTP
        /// method and body.
        /// </summary>
        public async Task<IListOrdersApiResponse> ListOrdersAsync(string merchantId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/merchants/{merchantId}/terminalOrders" : HttpClient.BaseAddress.AbsolutePath + "/merchants/{merchantId}/terminalOrders";
                uriBuilder.Path = uriBuilder.Path.Replace("%7BmerchantId%7D", Uri.EscapeDataString(merchantId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Get;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TerminalOrdersCompanyLevelService.ListOrdersApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TerminalOrdersCompanyLevelService.ListOrdersApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                TerminalOrdersCompanyLevelService.ListOrdersApiResponse apiResponse = new TerminalOrdersCompanyLevelService.ListOrdersApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/merchants/{merchantId}/terminalOrders", requestedAt, _jsonSerializerOptions);
                Events?.ExecuteOnListOrders(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                Events?.ExecuteOnErrorListOrders(e);
                throw;
            }
        }

        /// <summary>
        /// Creates an order by POSTing a JSON-serialized TerminalOrder; otherwise it runs the same
        /// steps as CreateShippingLocationAsync.
        /// </summary>
        public async Task<ICreateOrderApiResponse> CreateOrderAsync(string merchantId, TerminalOrder? terminalOrder, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/merchants/{merchantId}/terminalOrders" : HttpClient.BaseAddress.AbsolutePath + "/merchants/{merchantId}/terminalOrders";
                uriBuilder.Path = uriBuilder.Path.Replace("%7BmerchantId%7D", Uri.EscapeDataString(merchantId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // The same serializer options are used as for shipping locations, and a null
                // terminalOrder is sent as the JSON literal null.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(terminalOrder, _jsonSerializerOptions));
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
                ILogger<TerminalOrdersCompanyLevelService.CreateOrderApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TerminalOrdersCompanyLevelService.CreateOrderApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                TerminalOrdersCompanyLevelService.CreateOrderApiResponse apiResponse = new TerminalOrdersCompanyLevelService.CreateOrderApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/merchants/{merchantId}/terminalOrders", requestedAt, _jsonSerializerOptions);
                Events?.ExecuteOnCreateOrder(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                Events?.ExecuteOnErrorCreateOrder(e);
                throw;
            }
        }

        /// <summary>
        /// Fetches one order; the merchant and order placeholders are substituted one after the
        /// other.
        /// </summary>
        public async Task<IGetOrderApiResponse> GetOrderAsync(string merchantId, string orderId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/merchants/{merchantId}/terminalOrders/{orderId}" : HttpClient.BaseAddress.AbsolutePath + "/merchants/{merchantId}/terminalOrders/{orderId}";
                uriBuilder.Path = uriBuilder.Path.Replace("%7BmerchantId%7D", Uri.EscapeDataString(merchantId));
                // orderId is escaped the same way as merchantId, so it stays one path segment even
                // if it contains a slash.
                uriBuilder.Path = uriBuilder.Path.Replace("%7BorderId%7D", Uri.EscapeDataString(orderId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                httpRequestMessage.Method = HttpMethod.Get;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TerminalOrdersCompanyLevelService.GetOrderApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TerminalOrdersCompanyLevelService.GetOrderApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                TerminalOrdersCompanyLevelService.GetOrderApiResponse apiResponse = new TerminalOrdersCompanyLevelService.GetOrderApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/merchants/{merchantId}/terminalOrders/{orderId}", requestedAt, _jsonSerializerOptions);
                Events?.ExecuteOnGetOrder(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                Events?.ExecuteOnErrorGetOrder(e);
                throw;
            }
        }

        /// <summary>
        /// PATCH with the whole serialized TerminalOrder as body, the same model type that
        /// CreateOrderAsync sends.
        /// </summary>
        public async Task<IUpdateOrderApiResponse> UpdateOrderAsync(string merchantId, string orderId, TerminalOrder? terminalOrder, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/merchants/{merchantId}/terminalOrders/{orderId}" : HttpClient.BaseAddress.AbsolutePath + "/merchants/{merchantId}/terminalOrders/{orderId}";
                uriBuilder.Path = uriBuilder.Path.Replace("%7BmerchantId%7D", Uri.EscapeDataString(merchantId));
                uriBuilder.Path = uriBuilder.Path.Replace("%7BorderId%7D", Uri.EscapeDataString(orderId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                // The body is built before the API key header is added; the header steps below do
                // not depend on its content.
                httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(terminalOrder, _jsonSerializerOptions));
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

                // This is the only PATCH request in the class; the other writes use POST.
                httpRequestMessage.Method = HttpMethod.Patch;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TerminalOrdersCompanyLevelService.UpdateOrderApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TerminalOrdersCompanyLevelService.UpdateOrderApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                TerminalOrdersCompanyLevelService.UpdateOrderApiResponse apiResponse = new TerminalOrdersCompanyLevelService.UpdateOrderApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/merchants/{merchantId}/terminalOrders/{orderId}", requestedAt, _jsonSerializerOptions);
                Events?.ExecuteOnUpdateOrder(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                Events?.ExecuteOnErrorUpdateOrder(e);
                throw;
            }
        }

        /// <summary>
        /// POST to the cancel subpath with no body. Unlike the other POST methods, it sets no
        /// Content, no Content-Type and no client identification headers.
        /// </summary>
        public async Task<ICancelOrderApiResponse> CancelOrderAsync(string merchantId, string orderId, RequestOptions? requestOptions = null, CancellationToken cancellationToken = default)
        {
            UriBuilder uriBuilder = new UriBuilder();

            try
            {
                using HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                uriBuilder.Host = HttpClient.BaseAddress!.Host;
                uriBuilder.Port = HttpClient.BaseAddress.Port;
                uriBuilder.Scheme = HttpClient.BaseAddress.Scheme;
                uriBuilder.Path = HttpClient.BaseAddress.AbsolutePath == "/" ? "/merchants/{merchantId}/terminalOrders/{orderId}/cancel" : HttpClient.BaseAddress.AbsolutePath + "/merchants/{merchantId}/terminalOrders/{orderId}/cancel";
                uriBuilder.Path = uriBuilder.Path.Replace("%7BmerchantId%7D", Uri.EscapeDataString(merchantId));
                // Both identifiers are substituted into the escaped template before the cancel
                // suffix reaches the URI.
                uriBuilder.Path = uriBuilder.Path.Replace("%7BorderId%7D", Uri.EscapeDataString(orderId));

                requestOptions?.AddHeadersToHttpRequestMessage(httpRequestMessage);
                ApiKeyProvider.Get().AddTokenToHttpRequestMessageHeader(httpRequestMessage);
                httpRequestMessage.RequestUri = uriBuilder.Uri;

                string? acceptHeader = ClientUtils.SelectHeaderAccept(new string[] { "application/json" });
                if (acceptHeader != null)
                    httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));

                // A POST with no Content assigned goes out with an empty body.
                httpRequestMessage.Method = HttpMethod.Post;

                DateTime requestedAt = DateTime.UtcNow;
                using HttpResponseMessage httpResponseMessage = await HttpClient.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
                ILogger<TerminalOrdersCompanyLevelService.CancelOrderApiResponse> apiResponseLogger = LoggerFactory.CreateLogger<TerminalOrdersCompanyLevelService.CancelOrderApiResponse>();
                string responseContent = await httpResponseMessage.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                // The path template includes /cancel, which distinguishes these responses from
                // those of the get and update operations on the same order.
                TerminalOrdersCompanyLevelService.CancelOrderApiResponse apiResponse = new TerminalOrdersCompanyLevelService.CancelOrderApiResponse(apiResponseLogger, httpRequestMessage, httpResponseMessage, responseContent, "/merchants/{merchantId}/terminalOrders/{orderId}/cancel", requestedAt, _jsonSerializerOptions);
                Events?.ExecuteOnCancelOrder(apiResponse);
                return apiResponse;
            }
            catch (Exception e)
            {
                // A cancelled token also ends up here: it is reported as an error for this
                // operation and then rethrown to the caller.
                Events?.ExecuteOnErrorCancelOrder(e);
                throw;
            }
        }
    }
}
