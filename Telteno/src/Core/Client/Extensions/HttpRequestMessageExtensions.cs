/*
 * Adds three headers naming this library to an outgoing request: a User-Agent of the form
 * name/version, the library name and the library version. TryAddWithoutValidation skips header
 * format checks and does not throw on a value it rejects.
 */
using System.Net.Http;

namespace Telteno.Core.Client.Extensions
{
    /// <summary>
    /// Headers that identify this library to the API.
    /// </summary>
    public static class HttpRequestMessageExtensions
    {
        public const string LibraryName = "telteno-dotnet-api-library";

        public static string LibraryVersion => typeof(HttpRequestMessageExtensions).Assembly.GetName().Version?.ToString(3) ?? "0.0.0";

        public static void AddUserAgentToHeaders(this HttpRequestMessage httpRequestMessage)
        {
            httpRequestMessage.Headers.TryAddWithoutValidation("User-Agent", $"{LibraryName}/{LibraryVersion}");
        }

        public static void AddLibraryNameToHeader(this HttpRequestMessage httpRequestMessage)
        {
            httpRequestMessage.Headers.TryAddWithoutValidation("telteno-library-name", LibraryName);
        }

        public static void AddLibraryVersionToHeader(this HttpRequestMessage httpRequestMessage)
        {
            httpRequestMessage.Headers.TryAddWithoutValidation("telteno-library-version", LibraryVersion);
        }
    }
}
