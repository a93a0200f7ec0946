/*
 * Turns raw Elzab replies into WeightResult values. An extended eleven-byte frame with a status
 * byte is tried first. Next comes a basic frame of ten bytes, or eleven when the last is zero.
 * Bytes that match neither, or any exception while parsing, give an unsuccessful result that still
 * carries a hex dump of the bytes.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;

namespace zaltelin.Scale.Services
{
    internal class ElzabMessageParseService : IMessageParserService
    {
        public WeightResult ReadWeight(byte[] msg)
        {
            try
            {
                if (IsValidElzabExtended(msg))
                {
                    // Bytes 2 to 8 hold the weight text with spaces removed, so ' 12.500' becomes
                    // '12.500' and parses to 12.5.
                    var weightText = new string(msg
                            .Skip(2)    //<ESC> + status
                            .Take(7)    //WEIGHT DATA UNITS
                            .ToArray()
                            .Where(b => b != 0x20)
                            .Select(b => Convert.ToChar(b))
                            .ToArray());

                    // The status byte decides Stable; Zero holds only for the exact text 0.000, so
                    // 0.00 or -0.000 leave it false.
                    var stable = msg[1] == 0x53;
                    var zero = weightText == "0.000";

                    var result = new WeightResult
                    {
                        IsSucced = true,
                        RawMessage = ByteArrayToString(msg),
                        Stable = stable,
                        Zero = zero
                    };

                    // en-US makes the point the decimal separator whatever the current culture.
                    var numberFormatInfo = new CultureInfo("en-US");

                    if (decimal.TryParse(weightText, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite, numberFormatInfo, out var weight))
                    {
                        result.Weight = weight;
                    }
                    // A weight field of only spaces yields 0 rather than null; other text that
                    // fails to parse leaves Weight null.
                    if (string.IsNullOrEmpty(weightText)) result.Weight = 0;

                    return result;
                }
                else if (IsValidElzabBasic(msg))
                {
                    // The first eight bytes hold sign and weight, so '-  1.250' becomes '-1.250',
                    // giving -1.25 and Minus true below.
                    var weightText = new string(msg
                            .Take(8)    //WEIGHT DATA UNITS
                            .ToArray()
                            .Where(b => b != 0x20)
                            .Select(b => Convert.ToChar(b))
                            .ToArray());

                    // This layout carries no status, so every basic frame counts as stable and
                    // Zero stays false.
                    var stable = true;

                    var result = new WeightResult
                    {
                        IsSucced = true,
                        RawMessage = ByteArrayToString(msg),
                        Stable = stable
                    };


                    var numberFormatInfo = new CultureInfo("en-US");

                    if (decimal.TryParse(weightText, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite, numberFormatInfo, out var weight))
                    {
                        result.Weight = weight;
                    }

                    result.Minus = result.Weight < 0;
                    return result;
                }

                return new WeightResult { IsSucced = false, RawMessage = ByteArrayToString(msg) };
            }
            catch
            {
                return new WeightResult { IsSucced = false, RawMessage = ByteArrayToString(msg) };
            }
        }

        private bool IsValidElzabExtended(byte[] msg)
        {
            return msg.Length == 11 && msg[0] == 0x1B && msg[9] == 0x0D && msg[10] == 0x0A;
        }
        private bool IsValidElzabBasic(byte[] msg)
        {
            // && binds before ||, so this accepts length 10, or length 11 with a zero last byte as
            // left by an eleven-byte read of a ten-byte frame.
            if (msg.Length == 10 || msg.Length == 11 && msg[10] == 0)
            {
                if (msg[0] == 32 || msg[0] == 45) //32 SP or 45 '-'
                {
                    if (msg[8] == 13)
                    {
                        return msg[9] == 10;
                    }
                }
            }

            return false;
        }

        public bool IsValid(byte[] msg)
        {
            return IsValidElzabExtended(msg) || IsValidElzabBasic(msg);
        }

        public string ParseUnknownMessage(byte[] msg)
        {
            return $"Nieznane {msg.Length} bajtów '{ByteArrayToString(msg)}'";
        }

        /// <summary>
        /// Each byte becomes 0x plus two lowercase hex digits and a space, five characters each, so
        /// 27 gives '0x1b '.
        /// </summary>
        private string ByteArrayToString(byte[] ba)
        {
            var hex = new StringBuilder(ba.Length * 5);
            foreach (byte b in ba)
            {
                hex.AppendFormat("0x{0:x2} ", b);
            }

            return hex.ToString();
        }
    }
}
