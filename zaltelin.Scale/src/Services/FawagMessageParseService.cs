/*
 * Turns a ten-byte Fawag frame into a WeightResult. After the start and end bytes are checked,
 * byte 7 either flags an overloaded or underloaded platform or gives the decimal position for the
 * six weight bytes before it. Byte 8 carries the status bits. Any exception, such as one from a
 * non-digit position byte, is caught and turned into an unsuccessful result.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;

namespace zaltelin.Scale.Services
{
    internal class FawagMessageParseService : IMessageParserService
    {
        public WeightResult ReadWeight(byte[] msg)
        {
            try
            {
                if(!IsValid(msg))
                {
                    return new WeightResult { IsSucced = false, RawMessage = ByteArrayToString(msg) };
                }

                if(msg[7] == 0x4E) //N - pomost przeciążony
                {
                    // Overweight and underweight results carry no Weight, so CheckResult rejects
                    // them.
                    return new WeightResult { IsSucced = true, Overweight = true, RawMessage = ByteArrayToString(msg) };
                }

                if (msg[7] == 0x55) //U - pomost niedociążony
                {
                    return new WeightResult { IsSucced = true, Underweight = true, RawMessage = ByteArrayToString(msg) };
                }

                var weightText = msg
                    .Skip(1) //STX
                    .Take(6) //Waga i kropka
                    .ToArray();

                var dotPositionText = Convert.ToChar(msg[7]);
                var platformStatus = msg[8];

                // BitArray numbers bits from the least significant, so status 0x21 sets Zero and
                // Stable.
                var bits = new BitArray(new byte[] { platformStatus });

                string decimalValue = string.Empty;

                // Weight characters are taken last to first, so the text is reversed. For example,
                // "123456" with position 2 gives "6543,21".
                for (int j = weightText.Count() - 1; j >= 0; j--)
                {
                    // int.Parse throws for a non-digit byte, and the catch turns that into a
                    // failed result. A digit above 5 never matches j, so no comma is added and
                    // '123456' with position 9 parses as 654321.
                    if (j == int.Parse(dotPositionText.ToString()))
                    {
                        // The comma is parsed as the decimal separator of pl-PL, whatever the
                        // current culture.
                        decimalValue += $"{Convert.ToChar(weightText[j])},";
                    }
                    else
                    {
                        decimalValue += $"{Convert.ToChar(weightText[j])}";
                    }
                }

                var result = new WeightResult
                {
                    IsSucced = true,                    
                    RawMessage = ByteArrayToString(msg),
                    Zero = bits[0],
                    Net = bits[2],
                    Bt = bits[3],
                    Minus = bits[4],
                    Stable = bits[5]
                };

                // The sign comes only from the Minus status bit, applied after the unsigned digits
                // are parsed.
                if (decimal.TryParse(decimalValue, NumberStyles.Number, new CultureInfo("pl-PL"), out var weight))
                {
                    result.Weight = result.Minus ? weight * -1 : weight;
                }

                return result;
            }
            catch
            {
                return new WeightResult { IsSucced = false, RawMessage = ByteArrayToString(msg) };
            }
        }

        public bool IsValid(byte[] msg)
        {
            // Only the length and the first and last bytes are checked here; the middle bytes are
            // checked while parsing.
            return msg.Length == 10 && msg[0] == 0x02 && msg[9] == 0x03;
        }

        public string ParseUnknownMessage(byte[] msg)
        {
            return $"Nieznane {msg.Length} bajtów '{ByteArrayToString(msg)}'";
        }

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
