/*
 * Holds extra headers for one call and copies each onto an outgoing request message, which the
 * caller supplies and still owns.
 */
using System.Collections.Generic;
using System.Net.Http;

namespace Telteno.Core.Client
{
    /// <summary>
    /// Per-call options: extra headers to put on the request.
    /// </summary>
    public class RequestOptions
    {
        public Dictionary<string, string> Headers { get; set; } = new Dictionary<string, string>();

        public void AddHeadersToHttpRequestMessage(HttpRequestMessage httpRequestMessage)
        {
            foreach (var header in Headers)
            {
                // TryAddWithoutValidation skips format checks and returns false instead of
                // throwing when a header is rejected, so any failure here is silent.
                httpRequestMessage.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
        }
    }
}
