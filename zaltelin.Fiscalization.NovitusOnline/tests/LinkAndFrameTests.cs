/*
 * Checks the printer-side frame layout and a full TCP round trip against a printer scripted on its
 * own thread. The first test builds the escape-framed message with and without its XOR checksum.
 * The second runs the fiscalization service over the TCP link on a loopback port. The scripted
 * printer answers only the info request "22#s" and the drawer command "1$d", so any other command
 * the service sends gets no reply and must time out before OpenDrawer can still succeed.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using zaltelin.Fiscalization.NovitusOnline.Models;
using zaltelin.Fiscalization.NovitusOnline.Services;

namespace zaltelin.Fiscalization.NovitusOnline.Tests
{
    public class LinkAndFrameTests
    {
        [Fact]
        public void PrepareMessage_FramesWithTheXorChecksum()
        {
            var encoding = new EncodingService(PageCoding.Windows1250);
            var data = encoding.GetBytes("1$lą");

            // The checksum starts at 0xFF and XORs every payload byte: 0xFF ^ 0x31 ^ 0x24 ^ 0x6C ^
            // 0xB9 gives 0x3F, sent as the two ASCII characters "3F".
            var checksum = (byte)(0xFF ^ '1' ^ '$' ^ 'l' ^ 0xB9);
            // Under Windows-1250 'ą' encodes to the single byte 0xB9, so the frame opens with ESC
            // 'P' and the four payload bytes, and the checksum text follows them.
            Assert.Equal(new byte[] { 27, (byte)'P', (byte)'1', (byte)'$', (byte)'l', 0xB9 }, encoding.PrepareMessage(data, true)[..6]);
            Assert.Equal(checksum.ToString("X2"), Encoding.ASCII.GetString(encoding.PrepareMessage(data, true), 6, 2));
            // Without the checksum flag, the ESC backslash terminator follows the payload
            // directly.
            Assert.Equal(new byte[] { 27, (byte)'P', (byte)'1', (byte)'$', (byte)'l', 0xB9, 27, (byte)'\\' }, encoding.PrepareMessage(data, false));
        }

        [Fact]
        public void TcpLink_RunsAJob_AfterTheUnansweredSetupCommandTimesOut()
        {
            // Port 0 lets the OS pick a free port, which the service later reads back from
            // LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // A thread of its own, so the printer answers within the link's timeout however busy the pool is.
            var printer = new Thread(() =>
            {
                using var client = listener.AcceptTcpClient();
                var stream = client.GetStream();
                var buffer = new byte[256];
                var read = 0;
                while (!Encoding.ASCII.GetString(buffer, 0, read).Contains("22#s"))
                {
                    read += stream.Read(buffer, read, buffer.Length - read);
                }
                var info = Encoding.ASCII.GetBytes("\u001bP" + RecordingLink.DefaultInfo + "\u001b\\");
                stream.Write(info);
                // Counting again from zero means the second search only looks at bytes read after
                // the info reply.
                read = 0;
                while (!Encoding.ASCII.GetString(buffer, 0, read).Contains("1$d"))
                {
                    read += stream.Read(buffer, read, buffer.Length - read);
                }
                stream.Write(Encoding.ASCII.GetBytes("\u001bPE0;1$d\u001b\\"));
            });
            printer.Start();

            // The link gets the listener's OS-chosen port, and the printer thread is already
            // accepting, so the connection can succeed.
            using var service = new FiscalizationService(new NovitusTcpCommunicationsService("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, PageCoding.Windows1250, 500), PageCoding.Windows1250);

            Assert.True(service.IsConnected);
            Assert.True(service.OpenDrawer().Succeded);
            // Join returns only after the thread has seen "1$d" and answered it, so the drawer
            // command really reached the socket.
            printer.Join();
            listener.Stop();
        }
    }
}
