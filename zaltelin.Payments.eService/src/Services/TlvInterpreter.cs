using System;
using System.Collections.Generic;
using System.Text;

namespace zaltelin.Payments.eService.Services
{
    /// <summary>
    /// Turns the hex-text values of the TLV tags DF01 and DF02 into ASCII text; every other tag
    /// is passed as given.
    /// </summary>
    internal static class TlvInterpreter
    {
        public static Dictionary<string, string> ConvertTags(Dictionary<string, string> tags)
        {
            var converted = new Dictionary<string, string>(tags);
            foreach (var tag in new[] { "DF01", "DF02" })
            {
                if (tags.TryGetValue(tag, out var value))
                {
                    converted[tag] = Encoding.ASCII.GetString(Convert.FromHexString(value));
                }
            }
            return converted;
        }
    }
}
