using System;

namespace Telteno.Core.Options
{
    /// <summary>
    /// Settings of the client: the API key and, to point every service at another host (such as
    /// this machine), the host that replaces the one in each service's base URL.
    /// </summary>
    public class TeltenoOptions
    {
        public string? ApiKey { get; set; }

        /// <summary>
        /// scheme://host[:port], e.g. "http://127.0.0.1:5080"; null keeps each service's own host.
        /// </summary>
        public string? Host { get; set; }

        /// <summary>
        /// The URL with its scheme, host and port replaced by Host when one is set; the path is kept.
        /// </summary>
        public string ConstructHostUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(Host))
            {
                return url;
            }

            var host = new Uri(Host);
            return new UriBuilder(url) { Scheme = host.Scheme, Host = host.Host, Port = host.Port }.Uri.ToString().TrimEnd('/');
        }
    }
}
