using System.Collections.Generic;
using System.Net.Http;
using Telteno.Core.Auth;
using Telteno.Core.Client;
using Telteno.Core.Options;
using Xunit;

namespace Telteno.Tests
{
    public class CoreTests
    {
        [Fact]
        public void ConstructHostUrl_ReplacesSchemeHostAndPort_KeepingThePath()
        {
            const string url = "https://balanceplatform-api-test.telteno.com/capital/v1";

            Assert.Equal(url, new TeltenoOptions().ConstructHostUrl(url));
            Assert.Equal("http://127.0.0.1:5080/capital/v1", new TeltenoOptions { Host = "http://127.0.0.1:5080" }.ConstructHostUrl(url));
        }

        [Fact]
        public void ApiKeyAndCallerHeaders_GoOnTheRequest()
        {
            var request = new HttpRequestMessage();
            new RequestOptions { Headers = new Dictionary<string, string> { ["Idempotency-Key"] = "abc" } }.AddHeadersToHttpRequestMessage(request);
            new ApiKeyTokenProvider(new TeltenoOptionsProvider(new TeltenoOptions { ApiKey = "secret" })).Get().AddTokenToHttpRequestMessageHeader(request);

            Assert.Equal(new[] { "secret" }, request.Headers.GetValues("X-API-Key"));
            Assert.Equal(new[] { "abc" }, request.Headers.GetValues("Idempotency-Key"));
        }
    }
}
