/*
 * Sends raw frames to the printer over one TCP connection opened in the constructor, and returns
 * each reply as text decoded with the chosen page coding. Replies are read byte by byte from the
 * same stream until the terminator arrives, so a reply that never ends is cut off by the receive
 * timeout.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using zaltelin.Fiscalization.NovitusOnline.Interface;
using zaltelin.Fiscalization.NovitusOnline.Models;

namespace zaltelin.Fiscalization.NovitusOnline.Services
{
    /// <summary>
    /// TCP link to the printer. SendData writes a frame and reads until ESC '\'; when the printer
    /// sends nothing within the timeout it returns null, since some commands have no reply.
    /// </summary>
    public class NovitusTcpCommunicationsService : INovitusCommunicationsService
    {
        private readonly TcpClient client;
        private readonly EncodingService encodingService;

        public NovitusTcpCommunicationsService(string host, int port, PageCoding pageCoding, int timeoutMilliseconds = 1000)
        {
            encodingService = new EncodingService(pageCoding);
            // The connection is made here, so an unreachable host fails at construction.
            // ReceiveTimeout bounds each read, and its expiry surfaces as an IOException.
            client = new TcpClient(host, port) { ReceiveTimeout = timeoutMilliseconds };
        }

        public bool IsConnected => client.Connected;

        public string SendData(byte[] data)
        {
            var stream = client.GetStream();
            stream.Write(data, 0, data.Length);
            var reply = new List<byte>();
            try
            {
                while (reply.Count < 2 || reply[reply.Count - 2] != 27 || reply[reply.Count - 1] != '\\')
                {
                    var b = stream.ReadByte();
                    // A negative value means the peer closed the stream before the terminator
                    // arrived.
                    if (b < 0)
                    {
                        return null;
                    }
                    reply.Add((byte)b);
                }
            }
            catch (IOException)
            {
                return null;
            }
            // The decoded text still ends with the two terminator bytes.
            return encodingService.Encoding.GetString(reply.ToArray());
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }
}
