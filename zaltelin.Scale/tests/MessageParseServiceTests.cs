/*
 * Checks the two frame parsers on hand-built byte arrays. The fawag frame is STX, six digits, a
 * dot-position or flag character, a status byte and ETX. The elzab frames are text ending in CRLF,
 * with or without a leading ESC and status letter.
 */
using System.Globalization;
using System.Text;
using Xunit;
using zaltelin.Scale.Services;

namespace zaltelin.Scale.Tests
{
    public class MessageParseServiceTests
    {
        /// <summary>
        /// Digits go in as given and the parser reads them last to first: '005210' becomes 012500,
        /// and dot '3' then gives 012.500, or 12.5.
        /// </summary>
        private static byte[] Fawag(string digitsLastToFirst, char dot, byte status) =>
            Encoding.ASCII.GetBytes($"\u0002{digitsLastToFirst}{dot}{(char)status}\u0003");

        [Fact]
        public void Fawag_OverloadMinusAndDotPosition()
        {
            // Parsing is checked first under a culture whose decimal separator is a comma, and
            // again under en-US below.
            CultureInfo.CurrentCulture = new CultureInfo("pl-PL");
            var parser = new FawagMessageParseService();

            // 'N' and 'U' in the dot position flag overweight and underweight instead of giving a
            // decimal place.
            Assert.True(parser.ReadWeight(Fawag("000000", 'N', 0)).Overweight);
            Assert.True(parser.ReadWeight(Fawag("000000", 'U', 0)).Underweight);

            // Status 0x30 gives both Minus and Stable, and the sign is carried into Weight as
            // -12.5.
            var minus = parser.ReadWeight(Fawag("005210", '3', 0x30));
            Assert.True(minus.Minus && minus.Stable);
            Assert.Equal(-12.5m, minus.Weight);

            // Dot '1' leaves one decimal place: 01250.0 gives 1250.
            Assert.Equal(1250m, parser.ReadWeight(Fawag("005210", '1', 0)).Weight);
            // A dot character that is neither a digit nor a known flag fails the parse.
            Assert.False(parser.ReadWeight(Fawag("005210", 'x', 0)).IsSucced);

            // The comma stays the decimal separator where the current culture groups with it.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Assert.Equal(12.5m, parser.ReadWeight(Fawag("005210", '3', 0)).Weight);
        }

        [Fact]
        public void Elzab_Framing()
        {
            var parser = new ElzabMessageParseService();

            // In the extended frame, 'S' with 0.000 reads as succeeded, stable and zero.
            var extended = parser.ReadWeight(Encoding.ASCII.GetBytes("\u001bS  0.000\r\n"));
            Assert.True(extended.IsSucced && extended.Stable && extended.Zero);
            Assert.Equal(0m, extended.Weight);
            // A blank weight field parses to 0 rather than failing.
            Assert.Equal(0m, parser.ReadWeight(Encoding.ASCII.GetBytes("\u001bU       \r\n")).Weight);

            // A basic frame has no ESC. Its leading '-' sets the sign, it reads as stable, and a
            // NUL after the CRLF is tolerated.
            var basic = parser.ReadWeight(Encoding.ASCII.GetBytes("-  2.500\r\n\0"));
            Assert.True(basic.IsSucced && basic.Stable && basic.Minus);
            Assert.Equal(-2.5m, basic.Weight);

            // An unrecognised first character fails the parse.
            Assert.False(parser.ReadWeight(Encoding.ASCII.GetBytes("X  2.500\r\n")).IsSucced);
        }
    }
}
