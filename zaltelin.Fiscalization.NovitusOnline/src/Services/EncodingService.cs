using System.Collections.Generic;
using System.Text;
using zaltelin.Fiscalization.NovitusOnline.Models;

namespace zaltelin.Fiscalization.NovitusOnline.Services
{
    /// <summary>
    /// Encodes texts in the printer's code page and frames commands as
    /// ESC 'P' data checksum ESC '\'.
    /// </summary>
    public class EncodingService
    {
        private readonly Encoding encoding;

        static EncodingService()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public EncodingService(PageCoding pageCoding)
        {
            encoding = Encoding.GetEncoding("windows-1250");
        }

        public Encoding Encoding => encoding;

        public byte[] GetBytes(string text)
        {
            return encoding.GetBytes(text);
        }

        /// <summary>
        /// The checksum is two upper-case hex digits of the XOR of every data byte, starting from 0xFF.
        /// </summary>
        public byte[] PrepareMessage(byte[] data, bool addChecksum)
        {
            var buffer = new List<byte> { 27, (byte)'P' };
            buffer.AddRange(data);
            if (addChecksum)
            {
                byte checksum = 0xFF;
                foreach (var b in data)
                {
                    checksum ^= b;
                }
                buffer.AddRange(Encoding.ASCII.GetBytes(checksum.ToString("X2")));
            }
            buffer.Add(27);
            buffer.Add((byte)'\\');
            return buffer.ToArray();
        }
    }
}
