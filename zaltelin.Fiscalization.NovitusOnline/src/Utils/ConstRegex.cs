using System.Text.RegularExpressions;

namespace zaltelin.Fiscalization.NovitusOnline.Utils
{
    /// <summary>
    /// Layouts of the printer's reply payloads (between ESC 'P' and ESC '\').
    /// </summary>
    public static class ConstRegex
    {
        /// <summary>
        /// Reply to a command: "E" error code ";" the parameters and command echoed, e.g. "E0;2;1$l".
        /// </summary>
        public static readonly Regex Result = new Regex(@"^E(\d+);(.*)$", RegexOptions.Singleline);

        /// <summary>
        /// Reply to DLE: "S" last error ";" last print number ";" last receipt number ";" four flag
        /// bytes as hex, the highest first ";" the device clock.
        /// </summary>
        public static readonly Regex ExtStatus = new Regex(@"^S(\d+);(\d+);(\d+);([0-9A-F]{2})([0-9A-F]{2})([0-9A-F]{2})([0-9A-F]{2});(.*)$");

        /// <summary>
        /// Reply to "22#s": "I" then, separated by ';': 1 device name, 2 firmware version,
        /// 3 fiscal mode, 4 receipt counter, 5 print counter, 6 invoice counter, 7 date, 8 time,
        /// 9–15 VAT rates of PTU A–G (100 = exempt, 101 = not used), 16–22 sales totals of PTU A–G,
        /// 23 daily reports made, 24 tax id (NIP), 25 unique number.
        /// </summary>
        public static readonly Regex CashRegisterInformation = new Regex(
            @"^I([^;]*);([^;]*);(\d);(\d+);(\d+);(\d+);([^;]*);([^;]*);"
            + @"(\d+(?:\.\d+)?);(\d+(?:\.\d+)?);(\d+(?:\.\d+)?);(\d+(?:\.\d+)?);(\d+(?:\.\d+)?);(\d+(?:\.\d+)?);(\d+(?:\.\d+)?);"
            + @"(\d+\.\d\d);(\d+\.\d\d);(\d+\.\d\d);(\d+\.\d\d);(\d+\.\d\d);(\d+\.\d\d);(\d+\.\d\d);"
            + @"(\d+);([^;]*);([A-Z]{3}\d+)$");
    }
}
