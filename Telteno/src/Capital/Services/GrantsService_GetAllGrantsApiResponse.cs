using Telteno.Core.Client;
using Telteno.Capital.Client;
using Telteno.Capital.Models;
using System;
using System.Text.Json;
using Microsoft.Extensions.Logging;

namespace Telteno.Capital.Services
{
    public sealed partial class GrantsService
    {
        /// <summary>
        /// The response of <see cref="GrantsServiceEvents.GetAllGrants"/>
        /// </summary>
        public class GetAllGrantsApiResponse : ApiResponse, IGetAllGrantsApiResponse
        {
            /// <summary>
            /// Logger
            /// </summary>
            public Microsoft.Extensions.Logging.ILogger<GetAllGrantsApiResponse> Logger { get; }

            /// <summary>
            /// The <see cref="ApiResponse"/> for all 2XX code statuses.
            /// </summary>
            /// <param name="logger"></param>
            /// <param name="httpRequestMessage"></param>
            /// <param name="httpResponseMessage"></param>
            /// <param name="rawContent"></param>
            /// <param name="path"></param>
            /// <param name="requestedAt"></param>
            /// <param name="jsonSerializerOptions"></param>
            public GetAllGrantsApiResponse(Microsoft.Extensions.Logging.ILogger<GetAllGrantsApiResponse> logger, System.Net.Http.HttpRequestMessage httpRequestMessage, System.Net.Http.HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }

            /// <summary>
            /// The <see cref="ApiResponse"/> for all 2XX code statuses.
            /// </summary>
            /// <param name="logger"></param>
            /// <param name="httpRequestMessage"></param>
            /// <param name="httpResponseMessage"></param>
            /// <param name="contentStream"></param>
            /// <param name="path"></param>
            /// <param name="requestedAt"></param>
            /// <param name="jsonSerializerOptions"></param>
            public GetAllGrantsApiResponse(Microsoft.Extensions.Logging.ILogger<GetAllGrantsApiResponse> logger, System.Net.Http.HttpRequestMessage httpRequestMessage, System.Net.Http.HttpResponseMessage httpResponseMessage, System.IO.Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }
        
            /// <summary>
            /// Returns true if the response has status OK
            /// </summary>
            public bool IsOk => System.Net.HttpStatusCode.OK == StatusCode;
        
            /// <summary>
            /// Returns the object Grants - OK
            /// </summary>
            /// <returns></returns>
            public Grants? Ok()
            {
                if(!IsOk)
                {
                    return null;
                }

                // Returns null for any status other than 200, including other 2xx codes, without
                // touching the body.
                return JsonSerializer.Deserialize<Grants?>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Returns true if object Grants can be deserialized from the response, false otherwise
            /// </summary>
            public bool TryDeserializeOkResponse([System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out Grants? result)
            {
                result = default;
                try
                {
                    // Exceptions from Ok are caught here, so a malformed body never propagates out
                    // of this method.
                    result = Ok();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, System.Net.HttpStatusCode.OK);
                }
                // A true result guarantees a non-null value, matching the NotNullWhen attribute on
                // the out parameter.
                return result != null;
            }

            /// <summary>
            /// Returns true if the response code is 404, false otherwise.
            /// </summary>
            public bool IsNotFound => System.Net.HttpStatusCode.NotFound == StatusCode;

            /// <summary>
            /// Returns the object DefaultErrorResponseEntity - Not found
            /// </summary>
            /// <returns></returns>
            public DefaultErrorResponseEntity? NotFound()
            {
                if (!IsNotFound)
                {
                    return null;
                }

                // Parses the error body only on a 404; any other status short-circuits to null.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity?>(RawContent!, _jsonSerializerOptions);
            }
            
            /// <summary>
            /// Returns true if object DefaultErrorResponseEntity can be deserialized from the response, false otherwise
            /// </summary>
            public bool TryDeserializeNotFoundResponse([System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                result = default;
                try
                {
                    result = NotFound();
                }
                catch(Exception e)
                {
                    // A malformed 404 body is logged at error level and reported as false, not
                    // thrown.
                    OnDeserializationError(e, System.Net.HttpStatusCode.NotFound);
                }
                return result != null;
            }

            /// <summary>
            /// Returns true if the response code is 422, false otherwise.
            /// </summary>
            public bool IsUnprocessableContent => System.Net.HttpStatusCode.UnprocessableEntity == StatusCode;

            /// <summary>
            /// Returns the object DefaultErrorResponseEntity - Unprocessable Entity
            /// </summary>
            /// <returns></returns>
            public DefaultErrorResponseEntity? UnprocessableContent()
            {
                if (!IsUnprocessableContent)
                {
                    return null;
                }

                // Lazy parse of the 422 body. Each call deserializes again, so repeated calls
                // allocate new objects.
                return JsonSerializer.Deserialize<DefaultErrorResponseEntity?>(RawContent!, _jsonSerializerOptions);
            }
            
            /// <summary>
            /// Returns true if object DefaultErrorResponseEntity can be deserialized from the response, false otherwise
            /// </summary>
            public bool TryDeserializeUnprocessableContentResponse([System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out DefaultErrorResponseEntity? result)
            {
                result = default;
                try
                {
                    result = UnprocessableContent();
                }
                catch(Exception e)
                {
                    // Failure to parse a 422 body is logged and swallowed; the out value stays
                    // null.
                    OnDeserializationError(e, System.Net.HttpStatusCode.UnprocessableEntity);
                }
                return result != null;
            }
                    
            /// <summary>
            /// Logs a JSON deserialization error.
            /// </summary>
            /// <param name="exception"></param>
            /// <param name="httpStatusCode"></param>
            private void OnDeserializationError(Exception exception, System.Net.HttpStatusCode httpStatusCode)
            {
                // The logger comes from the factory per response type, so its category names this
                // response class rather than the service.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }
    }
}
