/*
 * Stores an HttpClient and an optional events object, and defines one response wrapper per
 * terminal-order operation. Each wrapper is built from the request, the response and either the
 * body text or a content stream. These are passed to ApiResponse together with the request path,
 * the request time and the JSON options. Callers test the status with IsOk, IsNotFound or
 * IsUnprocessableContent, then read the body with the matching method. That method deserializes
 * RawContent into the operation's model for 200, or into DefaultErrorResponseEntity for 404 and
 * 422. The TryDeserialize methods wrap those readers, log any exception through the wrapper's own
 * logger, and report success as a non-null result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Telteno.Capital.Models;
using Telteno.Core.Client;
using Telteno.Management.Client;
using Telteno.Management.Models;

namespace Telteno.Management.Services
{
    /// <summary>
    /// The client of the Terminal Orders Company Level API, registered by AddTerminalOrdersCompanyLevelService.
    /// </summary>
    public interface ITerminalOrdersCompanyLevelService
    {
    }

    /// <summary>
    /// The client of the Terminal Orders Company Level API, registered by AddTerminalOrdersCompanyLevelService.
    /// It holds the responses of the merchant-level terminal order operations, which
    /// <see cref="TerminalOrdersMerchantLevelService"/> returns.
    /// </summary>
    public sealed class TerminalOrdersCompanyLevelService : ITerminalOrdersCompanyLevelService, ITeltenoApiService
    {
        /// <summary>
        /// Kept exactly as passed to the constructor; this class itself never sends a request with
        /// it or disposes it.
        /// </summary>
        public HttpClient HttpClient { get; }

        /// <summary>
        /// Null whenever the constructor's second argument is omitted, so any code that reads
        /// Events has to allow for null.
        /// </summary>
        public TerminalOrdersCompanyLevelServiceEvents? Events { get; }

        /// <summary>
        /// Stores both arguments without checking them, so a null httpClient is accepted here and
        /// only surfaces where HttpClient is later used.
        /// </summary>
        public TerminalOrdersCompanyLevelService(HttpClient httpClient, TerminalOrdersCompanyLevelServiceEvents? terminalOrdersCompanyLevelServiceEvents = null)
        {
            HttpClient = httpClient;
            Events = terminalOrdersCompanyLevelServiceEvents;
        }

        /// <summary>
        /// The response of ListBillingEntities.
        /// </summary>
        public class ListBillingEntitiesApiResponse : ApiResponse, IListBillingEntitiesApiResponse
        {
            /// <summary>
            /// Used only by OnDeserializationError, so it is the one place where exceptions caught
            /// and swallowed by the TryDeserialize methods become visible.
            /// </summary>
            public ILogger<ListBillingEntitiesApiResponse> Logger { get; }

            /// <summary>
            /// Builds the wrapper from body text that has already been read; the text goes to
            /// ApiResponse, and Ok, NotFound and UnprocessableContent later parse it back out as
            /// RawContent.
            /// </summary>
            public ListBillingEntitiesApiResponse(ILogger<ListBillingEntitiesApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Same as the text overload but hands a content stream to ApiResponse; the readers
            /// below still parse RawContent, so for this overload they rely on what ApiResponse
            /// exposes there.
            /// </summary>
            public ListBillingEntitiesApiResponse(ILogger<ListBillingEntitiesApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// True only for exactly 200; any other success code, such as 201 or 204, leaves it
            /// false and makes Ok return null.
            /// </summary>
            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Returns null without parsing when the status is not 200, so a null result alone does
            /// not tell a wrong status apart from a body that is the JSON literal null.
            /// </summary>
            public BillingEntities? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // Parses with the options passed to the constructor; the null-forgiving mark only
                // quiets the compiler, so a null RawContent makes Deserialize throw
                // ArgumentNullException and malformed JSON throws JsonException.
                return JsonSerializer.Deserialize<BillingEntities>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Never lets a parse error escape; true means Ok produced an object, while false
            /// covers a non-200 status, a thrown exception and a null body alike.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out BillingEntities? result)
            {
                // Assigned before the try so the out value is defined on every path, including the
                // one through the catch.
                result = null;
                try
                {
                    result = Ok();
                }
                catch (Exception e)
                {
                    // Every exception type is caught here, not only JsonException; it is logged
                    // with the status code and then dropped, leaving result null.
                    OnDeserializationError(e, HttpStatusCode.OK);
                }
                // The NotNullWhen(true) promise on the parameter rests on this check, letting
                // callers use result without a null test after a true return.
                return result != null;
            }

            /// <summary>
            /// Matches 404 only; the error entity is read from the body only when this holds.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// For a 404 reply, reads the body as the shared error entity; any other status gives
            /// null without touching RawContent.
            /// </summary>
            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                // An empty 404 body is not valid JSON, so Deserialize throws JsonException here;
                // callers who want no exception should use TryDeserializeNotFoundResponse.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Example: a 404 reply with valid error JSON returns true; the same body under status
            /// 422 returns false, because NotFound checks the status before parsing.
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
                    // Passes NotFound as the code so the log entry names the reader that failed
                    // rather than the actual status of the reply.
                    OnDeserializationError(e, HttpStatusCode.NotFound);
                }
                return result != null;
            }

            /// <summary>
            /// HttpStatusCode.UnprocessableEntity is 422; the property name says Content, but the
            /// comparison is against that single code.
            /// </summary>
            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Uses the same error entity as NotFound; only the status test differs, so a 422 body
            /// is never read by NotFound and the reverse.
            /// </summary>
            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                // Throws on malformed or null content, like the other readers; the catch in
                // TryDeserializeUnprocessableContentResponse is the only place that absorbs this.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Example: status 422 with body "null" gives false with nothing logged, since the
            /// literal null parses without error into a null object.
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
                    // Logs under 422 whatever the failure was, including an exception thrown by
                    // the null-forgiven RawContent.
                    OnDeserializationError(e, HttpStatusCode.UnprocessableEntity);
                }
                return result != null;
            }

            /// <summary>
            /// Shared sink for the three TryDeserialize methods; the {code} placeholder is filled
            /// with the HttpStatusCode value as a structured log field.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                // Logged at Error level with the exception attached, so the stack trace is kept
                // even though the caller only sees false.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of ListShippingLocations.
        /// </summary>
        public class ListShippingLocationsApiResponse : ApiResponse, IListShippingLocationsApiResponse
        {
            /// <summary>
            /// Typed by this wrapper, so its log entries carry their own category, separate from
            /// those of the other wrappers in this file.
            /// </summary>
            public ILogger<ListShippingLocationsApiResponse> Logger { get; }

            /// <summary>
            /// Text overload; the body string is passed on to ApiResponse and not parsed until a
            /// reader is called.
            /// </summary>
            public ListShippingLocationsApiResponse(ILogger<ListShippingLocationsApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// Stream overload; nothing is read here, so building the wrapper costs no parsing even
            /// when the body is large.
            /// </summary>
            public ListShippingLocationsApiResponse(ILogger<ListShippingLocationsApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Yields the list model ShippingLocations for a 200 reply; the single-item model
            /// belongs to CreateShippingLocationApiResponse.
            /// </summary>
            public ShippingLocations? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // Example: status 200 with body "null" returns null here without an exception, so
                // TryDeserializeOkResponse returns false and logs nothing.
                return JsonSerializer.Deserialize<ShippingLocations>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Calling this twice parses RawContent twice; no result is cached between calls.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out ShippingLocations? result)
            {
                result = null;
                try
                {
                    result = Ok();
                }
                catch (Exception e)
                {
                    // Recorded under 200 because only the Ok reader runs inside this try.
                    OnDeserializationError(e, HttpStatusCode.OK);
                }
                // False here also when the status simply was not 200, which is never logged.
                return result != null;
            }

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            public DefaultErrorResponseEntity? NotFound()
            {
                // Status test first, so a wrong-status wrapper never pays for a parse.
                if (!IsNotFound)
                {
                    return null;
                }

                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Example: a 404 reply whose body is plain text makes NotFound throw JsonException;
            /// this method logs it under 404 and returns false.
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
                // True only with a non-null DefaultErrorResponseEntity in result.
                return result != null;
            }

            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Answers null for every status but 422, including 404 and 200.
            /// </summary>
            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                // Same parse and the same failure modes as the NotFound reader; only the guard
                // above differs.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Swallows every exception from UnprocessableContent and reports it only through the
            /// log.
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
            /// Logs under this wrapper's own logger category, so failures in shipping-location
            /// lists can be filtered apart from the other operations.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of CreateShippingLocation.
        /// </summary>
        public class CreateShippingLocationApiResponse : ApiResponse, ICreateShippingLocationApiResponse
        {
            /// <summary>
            /// Separate logger category for the create-shipping-location wrapper.
            /// </summary>
            public ILogger<CreateShippingLocationApiResponse> Logger { get; }

            /// <summary>
            /// The text given here is what every reader of this wrapper parses.
            /// </summary>
            public CreateShippingLocationApiResponse(ILogger<CreateShippingLocationApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public CreateShippingLocationApiResponse(ILogger<CreateShippingLocationApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Returns a single ShippingLocation for a 200 reply; a 201 reply is not 200, so this
            /// returns null for it.
            /// </summary>
            public ShippingLocation? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // A JSON array body cannot become a single ShippingLocation, so Deserialize throws
                // JsonException for one.
                return JsonSerializer.Deserialize<ShippingLocation>(RawContent!, _jsonSerializerOptions);
            }

            public bool TryDeserializeOkResponse([NotNullWhen(true)] out ShippingLocation? result)
            {
                result = null;
                try
                {
                    // Any throw from Ok jumps to the catch before result is set, so result stays
                    // at the null assigned above.
                    result = Ok();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.OK);
                }
                // Example: status 200 with a valid object body returns true and result holds the
                // parsed ShippingLocation.
                return result != null;
            }

            /// <summary>
            /// Only 404; other client errors such as 400 match none of the three status tests in
            /// this wrapper.
            /// </summary>
            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                // Parses the error entity from the same RawContent the Ok reader would use; only
                // the status decides which model is tried.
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
                    // Logged under 404 with the exception, then swallowed.
                    OnDeserializationError(e, HttpStatusCode.NotFound);
                }
                return result != null;
            }

            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Null for any status other than 422, with no parse attempted.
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
            /// Reports false without logging when the status is not 422, since the guard returns
            /// null before any exception can occur.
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
            /// Same message template as the other wrappers; only the logger category tells them
            /// apart.
            /// </summary>
            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of ListTerminalModels.
        /// </summary>
        public class ListTerminalModelsApiResponse : ApiResponse, IListTerminalModelsApiResponse
        {
            /// <summary>
            /// Logger for the terminal-model list wrapper, used only on failed parses.
            /// </summary>
            public ILogger<ListTerminalModelsApiResponse> Logger { get; }

            public ListTerminalModelsApiResponse(ILogger<ListTerminalModelsApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public ListTerminalModelsApiResponse(ILogger<ListTerminalModelsApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Reads the TerminalModels list for a 200 reply and null otherwise.
            /// </summary>
            public TerminalModels? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // A fresh object is produced on every call, so two calls give two separate
                // instances.
                return JsonSerializer.Deserialize<TerminalModels>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Wraps Ok so that bad JSON or a null RawContent becomes false plus one Error log
            /// entry.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TerminalModels? result)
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
                // True only when a TerminalModels instance was produced.
                return result != null;
            }

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            public DefaultErrorResponseEntity? NotFound()
            {
                // Returns before parsing unless the status is exactly 404.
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
                // False for a 404 whose body parsed to null or failed to parse, and for any other
                // status.
                return result != null;
            }

            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// A 422 reply is read into the same error entity type the 404 path uses.
            /// </summary>
            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                // Uses the JSON options given to the constructor, so property naming follows them.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            public bool TryDeserializeUnprocessableContentResponse([NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                // Result stays null if UnprocessableContent throws, since the assignment never
                // completes.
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
                // The HttpStatusCode enum value fills the {code} field.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of ListTerminalProducts.
        /// </summary>
        public class ListTerminalProductsApiResponse : ApiResponse, IListTerminalProductsApiResponse
        {
            /// <summary>
            /// Logger for the terminal-product list wrapper.
            /// </summary>
            public ILogger<ListTerminalProductsApiResponse> Logger { get; }

            public ListTerminalProductsApiResponse(ILogger<ListTerminalProductsApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public ListTerminalProductsApiResponse(ILogger<ListTerminalProductsApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Reads TerminalProducts only for 200; status 404 or 422 make it return null even if
            /// the body is valid JSON.
            /// </summary>
            public TerminalProducts? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // Throws JsonException when the body does not match the TerminalProducts shape.
                return JsonSerializer.Deserialize<TerminalProducts>(RawContent!, _jsonSerializerOptions);
            }

            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TerminalProducts? result)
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
                // Example: 200 with a malformed body logs one Error entry under OK and returns
                // false.
                return result != null;
            }

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                // Same shared error model as the 404 readers of the other wrappers.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Never throws for parse errors; false either means not 404, a null body or a logged
            /// failure.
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
            /// Only 422 selects the UnprocessableContent reader.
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

            /// <summary>
            /// Logs under 422 and returns false when UnprocessableContent throws.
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
                // Called only from inside catch blocks, never on a normal path.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of ListOrders.
        /// </summary>
        public class ListOrdersApiResponse : ApiResponse, IListOrdersApiResponse
        {
            /// <summary>
            /// Logger for the order-list wrapper.
            /// </summary>
            public ILogger<ListOrdersApiResponse> Logger { get; }

            public ListOrdersApiResponse(ILogger<ListOrdersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public ListOrdersApiResponse(ILogger<ListOrdersApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Reads the TerminalOrders list for a 200 reply; the single TerminalOrder belongs to
            /// the create, get, update and cancel wrappers.
            /// </summary>
            public TerminalOrders? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // Parses RawContent in one pass into the list model using the stored options.
                return JsonSerializer.Deserialize<TerminalOrders>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Example: 404 reply gives false with no log entry, because Ok returns null before
            /// parsing.
            /// </summary>
            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TerminalOrders? result)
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

                // A 404 body that is the JSON literal null gives a null error entity here without
                // an exception.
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

            /// <summary>
            /// Returns null for every status except 422.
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
            /// The only exceptions reaching the caller from this method would come from the logger
            /// itself.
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
                // Records the failed status code alongside the exception.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of CreateOrder.
        /// </summary>
        public class CreateOrderApiResponse : ApiResponse, ICreateOrderApiResponse
        {
            /// <summary>
            /// Logger for the create-order wrapper.
            /// </summary>
            public ILogger<CreateOrderApiResponse> Logger { get; }

            public CreateOrderApiResponse(ILogger<CreateOrderApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public CreateOrderApiResponse(ILogger<CreateOrderApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Returns the created TerminalOrder only for status 200; a 201 reply makes this null.
            /// </summary>
            public TerminalOrder? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // Same TerminalOrder model as GetOrder, UpdateOrder and CancelOrder use.
                return JsonSerializer.Deserialize<TerminalOrder>(RawContent!, _jsonSerializerOptions);
            }

            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TerminalOrder? result)
            {
                result = null;
                try
                {
                    // A thrown exception leaves result null and sends control to the catch.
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

                // Parses the error entity only after the 404 check above has passed.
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

            /// <summary>
            /// Gives null unless the status is 422.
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
            /// Example: 422 with valid error JSON sets result and returns true with nothing logged.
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
                // Error-level log with the exception, under this wrapper's own category.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of GetOrder.
        /// </summary>
        public class GetOrderApiResponse : ApiResponse, IGetOrderApiResponse
        {
            /// <summary>
            /// Logger for the get-order wrapper.
            /// </summary>
            public ILogger<GetOrderApiResponse> Logger { get; }

            public GetOrderApiResponse(ILogger<GetOrderApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public GetOrderApiResponse(ILogger<GetOrderApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Reads one TerminalOrder for a 200 reply.
            /// </summary>
            public TerminalOrder? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // Throws ArgumentNullException if RawContent is null, and JsonException for
                // malformed content.
                return JsonSerializer.Deserialize<TerminalOrder>(RawContent!, _jsonSerializerOptions);
            }

            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TerminalOrder? result)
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
                // False also when the body was the JSON literal null, and in that case nothing is
                // logged.
                return result != null;
            }

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Reads the error entity only for a 404 reply.
            /// </summary>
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
                // True only when a non-null error entity was parsed.
                return result != null;
            }

            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Null for any status other than 422.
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
            /// Catches and logs failures under 422, then reports false.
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
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of UpdateOrder.
        /// </summary>
        public class UpdateOrderApiResponse : ApiResponse, IUpdateOrderApiResponse
        {
            /// <summary>
            /// Logger for the update-order wrapper.
            /// </summary>
            public ILogger<UpdateOrderApiResponse> Logger { get; }

            public UpdateOrderApiResponse(ILogger<UpdateOrderApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public UpdateOrderApiResponse(ILogger<UpdateOrderApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Returns the updated TerminalOrder for 200 and null otherwise.
            /// </summary>
            public TerminalOrder? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // Each call parses RawContent again; no result is kept.
                return JsonSerializer.Deserialize<TerminalOrder>(RawContent!, _jsonSerializerOptions);
            }

            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TerminalOrder? result)
            {
                result = null;
                try
                {
                    result = Ok();
                }
                catch (Exception e)
                {
                    // Logged under 200 because only Ok runs inside this try.
                    OnDeserializationError(e, HttpStatusCode.OK);
                }
                return result != null;
            }

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Reads the error entity only for a 404 reply.
            /// </summary>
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

            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                // Same error model and parse as the 404 reader; only the status guard differs.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Example: 422 with a plain-text body logs a JsonException under 422 and returns
            /// false.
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
                // The structured {code} field lets these log entries be grouped by status.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }

        /// <summary>
        /// The response of CancelOrder.
        /// </summary>
        public class CancelOrderApiResponse : ApiResponse, ICancelOrderApiResponse
        {
            /// <summary>
            /// Logger for the cancel-order wrapper.
            /// </summary>
            public ILogger<CancelOrderApiResponse> Logger { get; }

            public CancelOrderApiResponse(ILogger<CancelOrderApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public CancelOrderApiResponse(ILogger<CancelOrderApiResponse> logger, HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            public bool IsOk => HttpStatusCode.OK == StatusCode;

            /// <summary>
            /// Returns the cancelled TerminalOrder for 200 and null for any other code.
            /// </summary>
            public TerminalOrder? Ok()
            {
                if (!IsOk)
                {
                    return null;
                }

                // Uses the stored JSON options, like every other reader in this file.
                return JsonSerializer.Deserialize<TerminalOrder>(RawContent!, _jsonSerializerOptions);
            }

            public bool TryDeserializeOkResponse([NotNullWhen(true)] out TerminalOrder? result)
            {
                // Reset to null before the try, so a call on a non-200 reply gives false and a
                // null result.
                result = null;
                try
                {
                    result = Ok();
                }
                catch (Exception e)
                {
                    OnDeserializationError(e, HttpStatusCode.OK);
                }
                // The true return guarantees a non-null TerminalOrder in result.
                return result != null;
            }

            public bool IsNotFound => HttpStatusCode.NotFound == StatusCode;

            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                // Throws for malformed or null content; the Try wrapper below absorbs this.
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
                // False for non-404 replies without any log entry.
                return result != null;
            }

            public bool IsUnprocessableContent => HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Returns null unless the status is exactly 422.
            /// </summary>
            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                // Parses into the same shared error entity as the 404 reader.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Never throws for parse errors; any exception is logged once and turned into false.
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
                // True only with a parsed, non-null error entity in result.
                return result != null;
            }

            private void OnDeserializationError(Exception exception, HttpStatusCode httpStatusCode)
            {
                // Error-level entry under this wrapper's logger category, with the exception and
                // status code attached.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }
    }

    /// <summary>
    /// Events of <see cref="TerminalOrdersCompanyLevelService"/>.
    /// </summary>
    public class TerminalOrdersCompanyLevelServiceEvents
    {
    }
}
