/*
 * Checks that ConstructHostUrl returns the URL unchanged with default options, and that with Host
 * set it swaps scheme, host and port but keeps the path.
 */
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
    }
}
