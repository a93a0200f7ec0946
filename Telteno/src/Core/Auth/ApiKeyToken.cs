using System.Net.Http;
using Telteno.Core.Client;

namespace Telteno.Core.Auth
{
    /// <summary>
    /// Hands out a token for each request.
    /// </summary>
    public interface ITokenProvider<TTokenBase>
    {
        TTokenBase Get();
    }

    /// <summary>
    /// The API key, sent in the X-API-Key header.
    /// </summary>
    public class ApiKeyToken
    {
        public const string HeaderName = "X-API-Key";

        public ApiKeyToken(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public void AddTokenToHttpRequestMessageHeader(HttpRequestMessage httpRequestMessage)
        {
            httpRequestMessage.Headers.Remove(HeaderName);
            httpRequestMessage.Headers.Add(HeaderName, Value);
        }
    }

    /// <summary>
    /// Hands out the API key of the options.
    /// </summary>
    public class ApiKeyTokenProvider : ITokenProvider<ApiKeyToken>
    {
        private readonly ApiKeyToken apiKeyToken;

        public ApiKeyTokenProvider(TeltenoOptionsProvider teltenoOptionsProvider)
        {
            apiKeyToken = new ApiKeyToken(teltenoOptionsProvider.Options.ApiKey ?? string.Empty);
        }

        public ApiKeyToken Get() => apiKeyToken;
    }
}
