using Telteno.Core.Options;

namespace Telteno.Core.Client
{
    /// <summary>
    /// Provides the client settings to the services.
    /// </summary>
    public class TeltenoOptionsProvider
    {
        public TeltenoOptionsProvider(TeltenoOptions options)
        {
            Options = options;
        }

        public TeltenoOptions Options { get; }
    }
}
