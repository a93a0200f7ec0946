/*
 * Keeps one TCP connection to the payment terminal and exchanges framed messages over it.
 * InitializeAsync picks or checks a local port, binds the client to the given local address and
 * connects. SendDataAsync sends nothing until a connection exists; it writes a frame and reads the
 * reply text up to the trailing ETX and checksum. The client field is replaced on each connect and
 * released by Close or Dispose. IsConnected also turns false after a send that failed with a
 * socket timeout, until the next successful send or connect. Windows-1250 decoding relies on the
 * code page provider registered in the static constructor.
 */
using zaltelin.Payments.Abstractions.Interfaces;
using zaltelin.Payments.eService.Exceptions;
using zaltelin.Payments.eService.Models;
using zaltelin.Payments.eService.Utils;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace zaltelin.Payments.eService.Services
{
    public class TcpCommunicationService : ITcpCommunicationService, IDisposable
    {
        private TcpClient client;
        private bool isLastSendDataSucceeded = true;
        private bool isDisposed;

        static TcpCommunicationService()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Both the socket state and the last send outcome must be good; a null client counts as
        /// not connected.
        /// </summary>
        public bool IsConnected => (client?.Connected ?? false) && isLastSendDataSucceeded;

        public async Task<bool> InitializeAsync(IPAddress terminalAddress, int terminalPort, IPAddress localInterface = null, int? localPort = null, IProgress<string> progress = null)
        {
            try
            {
                // This throw sits inside the try, so the catch below also disposes any existing
                // client before rethrowing.
                if (localInterface == null)
                {
                    throw new ArgumentNullException(nameof(localInterface));
                }

                if (!localPort.HasValue)
                {
                    // Searches 6000 to 6999 for a port that is not in use at this moment.
                    localPort = PortUtil.GetFirstFreePort(6000, 1000);
                    progress?.Report($"Nie podano portu przychodzącego wybrano {localPort}");
                }
                else if (!PortUtil.CheckPort(localPort.Value))
                {
                    throw new PortAlreadyInUseException($"Port {localPort.Value} jest już zajęty");
                }

                progress?.Report("Próba połączenia z terminalem");
                var localEndpoint = new IPEndPoint(localInterface, localPort.Value);
                // Waits up to 50 seconds; a timeout throws TimeoutException, which lands in the
                // catch below.
                await ConnectAsync(localEndpoint, terminalAddress, terminalPort, TimeSpan.FromSeconds(50));
                if (client.Connected)
                {
                    progress?.Report("Pomyślnie połączono z terminalem");
                    isLastSendDataSucceeded = true;
                    return true;
                }
                else
                {
                    try
                    {
                        client.Close();
                    }
                    catch { }

                    client?.Dispose();
                    client = null;
                    progress?.Report("Łączenie z terminalem nie powiodło się spróbuj ponownie");
                    return false;
                }
            }
            catch
            {
                client?.Dispose();
                client = null;
                throw;
            }
        }

        public async Task<string> SendDataAsync(byte[] data, ILogger logger = null)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data), "Brak danych do wysłania");
            }
            try
            {
                if (client != null && client.Connected)
                {
                    NetworkStream stream = client.GetStream();
                    // Each send waits 300 ms before writing.
                    await Task.Delay(300);
                    logger?.LogDebug("-->" + PrepareLogMessage(data));
                    await stream.WriteAsync(data, 0, data.Length);
                    // Counts idle 5 ms polls across the whole reply and is not reset when more
                    // data arrives. After more than 200 polls in total the read throws
                    // ReadTimeoutException, and the method returns null.
                    int currentWaitTime = 0;
                    if (!stream.CanRead)
                    {
                        isLastSendDataSucceeded = true;
                        return null;
                    }
                    byte[] readBuffer = new byte[1024];
                    StringBuilder result = new StringBuilder();
                    int bytes = 0;
                    do
                    {
                        if ((result.Length > 0) && (!stream.DataAvailable))
                        {
                            if (currentWaitTime > 200)
                            {
                                throw new ReadTimeoutException();
                            }
                            // Thread.Sleep blocks the calling thread between polls.
                            System.Threading.Thread.Sleep(5);
                            currentWaitTime++;
                            continue;
                        }
                        bytes = await stream.ReadAsync(readBuffer, 0, readBuffer.Length);
                        // Replies are decoded as Windows-1250, from the CodePages provider that the
                        // static constructor registers.
                        result.Append(Encoding.GetEncoding("windows-1250").GetString(readBuffer, 0, bytes));
                    }
                    // A reply ends with ETX and its checksum byte. A read of no bytes, on a closed
                    // link, ends the loop.
                    while (stream.DataAvailable || (bytes > 0 && (result.Length < 2 || result[result.Length - 2] != Convert.ToChar(ConstFlags.ETX))));
                    logger?.LogDebug("<--" + PrepareLogMessage(Encoding.GetEncoding("windows-1250").GetBytes(result.ToString())));
                    isLastSendDataSucceeded = true;
                    return result.ToString();
                }
            }
            catch (Exception e)
            {
                // Only a socket timeout carried as the inner exception marks the connection bad;
                // network stream reads and writes report socket errors that way. Other failures,
                // including ReadTimeoutException, just return null.
                var socketException = e?.InnerException as SocketException;

                if (socketException != null && socketException.SocketErrorCode == SocketError.TimedOut)
                {
                    isLastSendDataSucceeded = false;
                }
                Console.WriteLine(e.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns true whatever happens, because errors while closing are swallowed.
        /// </summary>
        public bool Close()
        {
            try
            {
                client.Close();
                client?.Dispose();
                client = null;
            }
            catch (Exception)
            {

            }
            return true;
        }

        /// <summary>
        /// Binds the new client to the local endpoint, then blocks on the connect task for up to
        /// the timeout. A failed connect surfaces from Wait as AggregateException. The previous
        /// client is disposed only after the new one connects.
        /// </summary>
        private async Task ConnectAsync(IPEndPoint local, IPAddress remote, int port, TimeSpan timeout)
        {
            TcpClient tempClient = null;
            try
            {
                tempClient = new TcpClient(local);
                if (!tempClient.ConnectAsync(remote, port).Wait(timeout))
                {
                    throw new TimeoutException();
                }
            }
            catch
            {
                tempClient?.Dispose();
                throw;
            }
            client?.Dispose();
            client = tempClient;
        }

        /// <summary>
        /// Replaces the framing control characters with their names so logged frames are readable.
        /// </summary>
        private string PrepareLogMessage(byte[] data)
        {
            var returnValue = Encoding.GetEncoding("windows-1250").GetString(data, 0, data.Length);
            return returnValue
                .Replace("\x02", "STX") // Start of Text
                .Replace("\x03", "ETX") // End of Text
                .Replace("\x1C", "FS")  // File Separator
                .Replace("\x1D", "GS")  // Group Separator
                .Replace("\x1E", "RS"); // Record Separator
        }

        /// <summary>
        /// Runs once; later calls return at the isDisposed check.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
                client?.Close();
                client?.Dispose();
            }

            client = null;
            isDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
