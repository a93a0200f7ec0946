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
        /// The response of <see cref="GrantsServiceEvents.GetAllGrantDisbursements"/>
        /// </summary>
        public class GetAllGrantDisbursementsApiResponse : ApiResponse, IGetAllGrantDisbursementsApiResponse
        {
            /// <summary>
            /// Logger
            /// </summary>
            public Microsoft.Extensions.Logging.ILogger<GetAllGrantDisbursementsApiResponse> Logger { get; }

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
            public GetAllGrantDisbursementsApiResponse(Microsoft.Extensions.Logging.ILogger<GetAllGrantDisbursementsApiResponse> logger, System.Net.Http.HttpRequestMessage httpRequestMessage, System.Net.Http.HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, rawContent, path, requestedAt, jsonSerializerOptions)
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
            public GetAllGrantDisbursementsApiResponse(Microsoft.Extensions.Logging.ILogger<GetAllGrantDisbursementsApiResponse> logger, System.Net.Http.HttpRequestMessage httpRequestMessage, System.Net.Http.HttpResponseMessage httpResponseMessage, System.IO.Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions) : base(httpRequestMessage, httpResponseMessage, contentStream, path, requestedAt, jsonSerializerOptions)
            {
                Logger = logger;
            }
        
            /// <summary>
            /// Returns true if the response has status OK
            /// </summary>
            public bool IsOk => System.Net.HttpStatusCode.OK == StatusCode;
        
            /// <summary>
            /// Returns the object Disbursements - OK
            /// </summary>
            /// <returns></returns>
            public Disbursements? Ok()
            {
                if(!IsOk)
                {
                    return null;
                }

                // RawContent is asserted non-null. An empty 200 body makes Deserialize throw
                // JsonException, which callers see unless they use TryDeserializeOkResponse.
                return JsonSerializer.Deserialize<Disbursements?>(RawContent!, _jsonSerializerOptions);
            }

            /// <summary>
            /// Returns true if object Disbursements can be deserialized from the response, false otherwise
            /// </summary>
            public bool TryDeserializeOkResponse([System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out Disbursements? result)
            {
                result = default;
                try
                {
                    // Any deserialization failure is logged and swallowed, and the method then
                    // reports false. A literal JSON "null" body also yields false, without
                    // logging.
                    result = Ok();
                }
                catch(Exception e)
                {
                    OnDeserializationError(e, System.Net.HttpStatusCode.OK);
                }
                // False covers three cases: a wrong status, a parse failure, or a null result. The
                // status check properties tell them apart.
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

                // Only a 404 is parsed as the error entity. Other error statuses return null
                // without reading the body.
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
                    // Logged with the status being attempted, not the actual status, but that path
                    // is reached only when the two match.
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

                // A 422 body is parsed with the same shared options as the success model.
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
                // The status goes into the structured "code" field, so log queries can filter
                // deserialization failures by status.
                Logger.LogError(exception, "An error occurred while deserializing the {code} response.", httpStatusCode);
            }
        }
    }
}
