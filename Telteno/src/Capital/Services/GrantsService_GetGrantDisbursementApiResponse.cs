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
        /// The response of <see cref="GrantsServiceEvents.GetGrantDisbursement"/>
        /// </summary>
        public class GetGrantDisbursementApiResponse : ApiResponse, IGetGrantDisbursementApiResponse
        {
            /// <summary>
            /// Logger
            /// </summary>
            public Microsoft.Extensions.Logging.ILogger<GetGrantDisbursementApiResponse> Logger { get; }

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
            public GetGrantDisbursementApiResponse(Microsoft.Extensions.Logging.ILogger<GetGrantDisbursementApiResponse> logger, System.Net.Http.HttpRequestMessage httpRequestMessage, System.Net.Http.HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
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
            public GetGrantDisbursementApiResponse(Microsoft.Extensions.Logging.ILogger<GetGrantDisbursementApiResponse> logger, System.Net.Http.HttpRequestMessage httpRequestMessage, System.Net.Http.HttpResponseMessage httpResponseMessage, System.IO.Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }
        
            /// <summary>
            /// Returns true if the response has status OK
            /// </summary>
            public bool IsOk => System.Net.HttpStatusCode.OK == StatusCode;
        
            /// <summary>
            /// Returns the object Disbursement - OK
            /// </summary>
            /// <returns></returns>
            public Disbursement? Ok()
            {
                if(!IsOk)
                {
                    return null;
                }

                // Returns null for non-200 statuses; a 200 with an empty body throws instead of
                // returning null.
                return JsonSerializer.Deserialize<Disbursement?>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Returns true if object Disbursement can be deserialized from the response, false otherwise
            /// </summary>
            public bool TryDeserializeOkResponse([System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out Disbursement? result)
            {
                result = default;
                try
                {
                    // Wraps Ok so that parse errors become a false result plus an error log entry.
                    result = Ok();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, System.Net.HttpStatusCode.OK);
                }
                // The result is non-null exactly when this returns true.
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

                // Only a 404 is parsed; other failures return null without inspecting the body.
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
                    // Swallowed after logging; the out value stays null.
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

                // Deserializes on each call; nothing is cached.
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
                    // A bad 422 body is logged with that status code.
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
                // Error-level log; the exception object is attached so the JSON position of the
                // failure is kept.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }
    }
}
