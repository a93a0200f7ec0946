using System;
using System.Collections.Generic;
using System.Text;

namespace zaltelin.Payments.eService.Services
{
    /// <summary>
    /// Turns the hex-text values of the TLV tags the parser reads into text: DF01 and DF02 hold
    /// ASCII, DF05 holds the card expiry as BCD digits, of which "YYMM" is kept. A value that
    /// cannot be read is dropped, so a bad tag never voids the whole reply.
    /// </summary>
    internal static class TlvInteroreter
    {
        public static Dictionary<string, string> ConvertTags(Dictionary<string, string> tags)
        {
            var converted = new Dictionary<string, string>(tags);
            foreach (var tag in new[] { "DF01", "DF02", "DF05" })
            {
                if (!tags.TryGetValue(tag, out var value))
                {
                    continue;
                }

                try
                {
                    converted[tag] = tag == "DF05"
                        ? ExpiryDate(value)
                        : Encoding.ASCII.GetString(Convert.FromHexString(value));
                }
                catch (Exception)
                {
                    converted.Remove(tag);
                }
            }
            return converted;
        }

        private static string ExpiryDate(string value)
        {
            if (value.Length < 4 || !int.TryParse(value.Substring(0, 4), out _))
            {
                throw new FormatException($"Nieprawidłowa data ważności karty '{value}'");
            }
            return value.Substring(0, 4);
        }
    }
}
