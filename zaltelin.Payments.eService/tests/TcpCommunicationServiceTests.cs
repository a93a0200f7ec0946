/*
 * Runs the TCP link against a loopback TcpListener that plays the terminal. The first test lets
 * the link choose its own local port and then sends a status request. It checks the reply both
 * when it arrives in one piece and when it arrives split in two. The second test binds the link to
 * a chosen local port, and a port that is already taken must be refused with
 * PortAlreadyInUseException.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using zaltelin.Payments.eService.Exceptions;
using zaltelin.Payments.eService.Services;

namespace zaltelin.Payments.eService.Tests
{
    public class TcpCommunicationServiceTests
    {
        [Fact]
        public async Task Initialize_PicksAFreeLocalPort_AndSendDataAsyncReturnsTheReply()
        {
            var terminal = new TcpListener(IPAddress.Loopback, 0);
            terminal.Start();
            using var link = new TcpCommunicationService();

            // No local port is passed, so the link picks one itself, and the terminal sees it as
            // the accepted client's remote port.
            Assert.True(await link.InitializeAsync(IPAddress.Loopback, ((IPEndPoint)terminal.LocalEndpoint).Port, IPAddress.Loopback));
            using var accepted = await terminal.AcceptTcpClientAsync();
            // The chosen port must lie between 6000 and 6999.
            Assert.InRange(((IPEndPoint)accepted.Client.RemoteEndPoint).Port, 6000, 6999);
            Assert.True(link.IsConnected);

            var request = new EServiceTransactionContentService().PrepareMessage("20\u001C1");
            var reply = Task.Run(() =>
            {
                var buffer = new byte[request.Length];
                // Reads exactly the request's length and compares the bytes, which shows that the
                // link writes the framed message unchanged.
                accepted.GetStream().ReadExactly(buffer);
                Assert.Equal(request, buffer);
                // The reply is encoded in windows-1250 with Polish letters; the link must return
                // the same string, so it must decode with that code page.
                var answer = Encoding.GetEncoding("windows-1250").GetBytes("\u000220\u001C0\u001C00 Zażółć\u0003?");
                accepted.GetStream().Write(answer);
            });
            // The returned text runs up to and includes the byte after ETX.
            Assert.Equal("\u000220\u001C0\u001C00 Zażółć\u0003?", await link.SendDataAsync(request));
            await reply;

            // A reply that arrives in two segments is read whole.
            reply = Task.Run(async () =>
            {
                accepted.GetStream().ReadExactly(new byte[request.Length]);
                accepted.GetStream().Write(Encoding.ASCII.GetBytes("\u000220\u001C0"));
                // The 200 ms pause splits the reply, so the link must keep reading until the rest,
                // ending after ETX, has arrived.
                await Task.Delay(200);
                accepted.GetStream().Write(Encoding.ASCII.GetBytes("\u001C00\u0003!"));
            });
            Assert.Equal("\u000220\u001C0\u001C00\u0003!", await link.SendDataAsync(request));
            await reply;
            link.Close();
            terminal.Stop();
        }

        [Fact]
        public async Task Initialize_UsesAGivenFreePort_AndRefusesATakenOne()
        {
            var terminal = new TcpListener(IPAddress.Loopback, 0);
            terminal.Start();
            var terminalPort = ((IPEndPoint)terminal.LocalEndpoint).Port;
            // Opening and then stopping a probe listener gives a port that was free a moment
            // earlier.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var freePort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using var taken = new TcpCommunicationService();
            // The listener already holds terminalPort, so binding the link's local end to that
            // port fails.
            await Assert.ThrowsAsync<PortAlreadyInUseException>(() => taken.InitializeAsync(IPAddress.Loopback, terminalPort, IPAddress.Loopback, terminalPort));

            using var link = new TcpCommunicationService();
            Assert.True(await link.InitializeAsync(IPAddress.Loopback, terminalPort, IPAddress.Loopback, freePort));
            using var accepted = await terminal.AcceptTcpClientAsync();
            // The link's local port appears as the remote port that the terminal sees.
            Assert.Equal(freePort, ((IPEndPoint)accepted.Client.RemoteEndPoint).Port);
            terminal.Stop();
        }
    }
}
