using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;

namespace Telteno.Core.Client
{
    /// <summary>
    /// Helpers the services use to build requests.
    /// </summary>
    public static class ClientUtils
    {
        /// <summary>
        /// The JSON media type when offered, else the first one; null when none is offered.
        /// </summary>
        public static string? SelectHeaderAccept(string[] accepts)
        {
            return accepts.FirstOrDefault(IsJsonMime) ?? accepts.FirstOrDefault();
        }

        public static string? SelectHeaderContentType(string[] contentTypes)
        {
            return contentTypes.FirstOrDefault(IsJsonMime) ?? contentTypes.FirstOrDefault();
        }

        /// <summary>
        /// A parameter as query text: formatted values (dates with "o") in the invariant culture.
        /// </summary>
        public static string? ParameterToString(object? obj, string? format = null)
        {
            return obj is IFormattable formattable ? formattable.ToString(format, CultureInfo.InvariantCulture) : obj?.ToString();
        }

        /// <summary>
        /// Escaped "key=value" pairs joined by '&amp;'; a key with no value is left out.
        /// </summary>
        public static string BuildQueryString(NameValueCollection parameters)
        {
            return string.Join("&", parameters.AllKeys
                .Where(key => key != null && parameters[key] != null)
                .Select(key => Uri.EscapeDataString(key!) + "=" + Uri.EscapeDataString(parameters[key]!)));
        }

        private static bool IsJsonMime(string mime)
        {
            return mime.Equals("application/json", StringComparison.OrdinalIgnoreCase)
                || mime.EndsWith("+json", StringComparison.OrdinalIgnoreCase);
        }
    }
}
