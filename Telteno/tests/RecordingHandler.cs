/*
 * Acts as a test HttpMessageHandler. It records each outgoing request and its body, then answers
 * with a configured status and JSON body, or throws a configured exception. Create builds a
 * service on an HttpClient over this handler, with options holding the key "test-key", so every
 * call the service makes lands here. Tests set Status, Body or Failure before a call and read
 * Request and RequestBody after it.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Telteno.Core.Auth;
using Telteno.Core.Client;
using Telteno.Core.Options;

namespace Telteno.Tests
{
    /// <summary>
    /// Answers every request with the status and body the test set, and keeps the last request.
    /// </summary>
    internal sealed class RecordingHandler : HttpMessageHandler
    {
        public HttpStatusCode Status { get; set; } = HttpStatusCode.OK;
        public string Body { get; set; } = "{}";
        public Exception? Failure { get; set; }
        public HttpRequestMessage? Request { get; private set; }
        public string? RequestBody { get; private set; }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Request = request;
            // The body is read now, as text, so a test can compare it after the call. A request
            // without content records null.
            RequestBody = request.Content == null ? null : await request.Content.ReadAsStringAsync(cancellationToken);
            // Failure is thrown only after recording, so a test of a failing call can still
            // inspect what was sent.
            if (Failure != null)
            {
                throw Failure;
            }
            // A new response is built on every call, so the same Status and Body answer repeated
            // calls until a test changes them.
            return new HttpResponseMessage(Status) { Content = new StringContent(Body, Encoding.UTF8, "application/json") };
        }

        /// <summary>
        /// GetValues throws when the header is absent, and several values are joined with commas.
        /// Calling this before any request fails on the null Request.
        /// </summary>
        public string Header(string name) => string.Join(",", Request!.Headers.GetValues(name));

        /// <summary>
        /// Builds a service the way the DI container does: options, logger, factory, client, JSON options, key, events.
        /// </summary>
        public T Create<T, TLogger>(Func<TeltenoOptionsProvider, NullLogger<TLogger>, NullLoggerFactory, HttpClient, JsonSerializerOptionsProvider, ITokenProvider<ApiKeyToken>, T> constructor)
        {
            // The same options instance goes to both the service and ApiKeyTokenProvider, so the
            // key the service sends is the one set here.
            var options = new TeltenoOptionsProvider(new TeltenoOptions { ApiKey = "test-key" });
            return constructor(options, NullLogger<TLogger>.Instance, NullLoggerFactory.Instance, new HttpClient(this),
                new JsonSerializerOptionsProvider(new JsonSerializerOptions()), new ApiKeyTokenProvider(options));
        }
    }
}
