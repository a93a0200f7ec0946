/*
 * Records every frame that the code under test sends and answers from settable texts, with no
 * socket involved. SendData strips the framing and any matching checksum, appends the bare payload
 * to Sent, and then picks a reply by payload. Status is framed for a lone DLE byte, nothing for
 * "3#e", Info for "22#s", and otherwise Answer's text or a default echo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using zaltelin.Fiscalization.NovitusOnline.Interface;
using zaltelin.Fiscalization.NovitusOnline.Utils;

namespace zaltelin.Fiscalization.NovitusOnline.Tests
{
    /// <summary>
    /// A link the test holds: records each frame's payload (checksum cut off) and answers in
    /// ConstRegex's layouts, by default with error code 0 and the command echoed.
    /// </summary>
    internal sealed class RecordingLink : INovitusCommunicationsService
    {
        /// <summary>
        /// LinkAndFrameTests also uses this text: its scripted printer sends the same text in reply
        /// to "22#s".
        /// </summary>
        public const string DefaultInfo = "IStand-in;1.00;1;5;9;1;2026-12-14;10:00;23.00;8.00;5.00;0.00;100.00;101.00;101.00;0.00;0.00;0.00;0.00;0.00;0.00;0.00;3;5250000000;ABC12345678";

        private static readonly Encoding Encoding = CodePagesEncoding();

        public string Info { get; set; } = DefaultInfo;
        public List<string> Sent { get; } = new List<string>();
        public string Status { get; set; } = "S0;9;5;00000000;2026-12-14 10:00";
        /// <summary>
        /// Returning null falls back to the default echo; it does not mean that no answer is sent.
        /// </summary>
        public Func<string, string> Answer { get; set; } = _ => null;

        public bool IsConnected => true;

        public string SendData(byte[] data)
        {
            if (data.Length == 1 && data[0] == ConstFlags.DLE2)
            {
                Sent.Add("DLE");
                return Frame(Status);
            }

            // Skips the two leading ESC 'P' bytes and the two trailing ESC backslash bytes.
            var payload = Encoding.GetString(data, 2, data.Length - 4);
            // Recomputes the XOR checksum over the payload without its last two characters. If
            // those characters are this value in hex, the frame carried a checksum and they are
            // cut, so Sent looks the same either way.
            var checksum = data.Skip(2).Take(data.Length - 6).Aggregate((byte)0xFF, (x, b) => (byte)(x ^ b)).ToString("X2");
            if (payload.EndsWith(checksum))
            {
                payload = payload.Substring(0, payload.Length - 2);
            }
            Sent.Add(payload);

            if (payload == "3#e")
            {
                return null;
            }
            if (payload == "22#s")
            {
                return Frame(Info);
            }
            // The default echo keeps only the command prefix: "1$d" gets "E0;1$d", and for
            // "0;12#xabc" the regex takes "0;12#x".
            return Frame(Answer(payload) ?? "E0;" + Regex.Match(payload, @"^[0-9;]*[$#@][a-z]").Value);
        }

        public void Dispose()
        {
        }

        private static string Frame(string payload) => payload == null ? null : "\u001bP" + payload + "\u001b\\";

        private static Encoding CodePagesEncoding()
        {
            // Code pages such as windows-1250 become available only after this provider is
            // registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding("windows-1250");
        }
    }
}
