/*
 * Keeps the parts of an HTTP reply that later reads need: the status code, the body as text, the
 * request path and the request time. It also keeps the serializer options that subclasses use to
 * turn the body into models. Both constructors end in the same state, because the stream form
 * reads the stream to a string and hands it to the string form.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;

namespace Telteno.Core.Client
{
    /// <summary>
    /// A response of the API: its status, its body and the request it answers.
    /// </summary>
    public interface IApiResponse
    {
        HttpStatusCode StatusCode { get; }
        string? RawContent { get; }
    }

    /// <summary>
    /// Base of every response wrapper; the subclasses deserialize RawContent by status.
    /// </summary>
    public class ApiResponse : IApiResponse
    {
        /// <summary>
        /// Shared with subclasses so response bodies are read with the same settings the service
        /// used to write requests.
        /// </summary>
        protected readonly JsonSerializerOptions _jsonSerializerOptions;

        /// <summary>
        /// Only the status code is taken from the response message and the request message is not
        /// kept, so neither has to outlive this object.
        /// </summary>
        public ApiResponse(HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, string? rawContent, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions)
        {
            StatusCode = httpResponseMessage.StatusCode;
            RawContent = rawContent;
            Path = path;
            RequestedAt = requestedAt;
            _jsonSerializerOptions = jsonSerializerOptions;
        }

        /// <summary>
        /// A null stream leaves RawContent null; otherwise the whole stream is read as text before
        /// the other constructor runs.
        /// </summary>
        public ApiResponse(HttpRequestMessage httpRequestMessage, HttpResponseMessage httpResponseMessage, Stream? contentStream, string path, DateTime requestedAt, JsonSerializerOptions jsonSerializerOptions)
            : this(httpRequestMessage, httpResponseMessage, contentStream == null ? null : new StreamReader(contentStream).ReadToEnd(), path, requestedAt, jsonSerializerOptions)
        {
        }

        public HttpStatusCode StatusCode { get; }
        public string? RawContent { get; }
        public string Path { get; }
        public DateTime RequestedAt { get; }
    }
}
