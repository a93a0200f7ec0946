using System.Text.Json;

namespace Telteno.Core.Client
{
    /// <summary>
    /// Provides the JSON settings shared by requests and responses.
    /// </summary>
    public class JsonSerializerOptionsProvider
    {
        public JsonSerializerOptionsProvider(JsonSerializerOptions options)
        {
            Options = options;
        }

        public JsonSerializerOptions Options { get; }
    }
}
