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
        /// The response of <see cref="GrantsServiceEvents.RequestGrant"/>
        /// </summary>
        public class RequestGrantApiResponse : ApiResponse, IRequestGrantApiResponse
        {
            /// <summary>
            /// Logger
            /// </summary>
            public Microsoft.Extensions.Logging.ILogger<RequestGrantApiResponse> Logger { get; }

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
            public RequestGrantApiResponse(Microsoft.Extensions.Logging.ILogger<RequestGrantApiResponse> logger, System.Net.Http.HttpRequestMessage httpRequestMessage, System.Net.Http.HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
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
            public RequestGrantApiResponse(Microsoft.Extensions.Logging.ILogger<RequestGrantApiResponse> logger, System.Net.Http.HttpRequestMessage httpRequestMessage, System.Net.Http.HttpResponseMessage httpResponseMessage, System.IO.Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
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

                // A 201 or other 2xx status returns null here; only exactly 200 is parsed.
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
                    // Parse errors are converted to a false result and logged.
                    result = Ok();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, System.Net.HttpStatusCode.OK);
                }
                // This type has no 404 accessors; a 404 from this call can be detected only
                // through StatusCode.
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

                // Parses the 422 body with the shared options; other statuses return null.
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
                    // Logged against 422, the only status for which parsing is attempted.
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
                // The exception and status are recorded together, so each failed parse leaves one
                // log entry.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }
    }
}
