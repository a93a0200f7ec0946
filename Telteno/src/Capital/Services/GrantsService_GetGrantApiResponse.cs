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
        /// The response of <see cref="GrantsServiceEvents.GetGrant"/>
        /// </summary>
        public class GetGrantApiResponse : ApiResponse, IGetGrantApiResponse
        {
            /// <summary>
            /// Logger
            /// </summary>
            public Microsoft.Extensions.Logging.ILogger<GetGrantApiResponse> Logger { get; }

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
            public GetGrantApiResponse(Microsoft.Extensions.Logging.ILogger<GetGrantApiResponse> logger, System.Net.Http.HttpRequestMessage httpRequestMessage, System.Net.Http.HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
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
            public GetGrantApiResponse(Microsoft.Extensions.Logging.ILogger<GetGrantApiResponse> logger, System.Net.Http.HttpRequestMessage httpRequestMessage, System.Net.Http.HttpResponseMessage httpResponseMessage, System.IO.Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }
        
            /// <summary>
            /// Returns true if the response has status OK
            /// </summary>
            public bool IsOk => System.Net.HttpStatusCode.OK == StatusCode;
        
            /// <summary>
            /// Returns the object Grant - OK
            /// </summary>
            /// <returns></returns>
            public Grant? Ok()
            {
                if(!IsOk)
                {
                    return null;
                }

                // Parsing is repeated on every call; callers that need the value more than once
                // should keep the result.
                return JsonSerializer.Deserialize<Grant?>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Returns true if object Grant can be deserialized from the response, false otherwise
            /// </summary>
            public bool TryDeserializeOkResponse([System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out Grant? result)
            {
                result = default;
                try
                {
                    // Catches every exception, not only JsonException, so a missing RawContent is
                    // also reported as false.
                    result = Ok();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, System.Net.HttpStatusCode.OK);
                }
                // False does not distinguish a wrong status from a bad body; check IsOk for that.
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

                // A null RawContent would reach Deserialize through the null-forgiving assertion
                // and throw ArgumentNullException.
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
                    // Logged, not rethrown, so the caller's flow continues with a false result.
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

                // Same shared options as the success body, so naming policy and converters apply
                // to error entities too.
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
                    // The status passed in is fixed to 422, matching the only case in which
                    // parsing is attempted.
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
                // Structured template; the status enum value fills the "code" placeholder.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }
    }
}
