using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;

namespace zaltelin.Scale.Tests
{
    /// <summary>
    /// A socat pseudo-terminal pair: the driver opens Near, the test plays the scale on Far.
    /// </summary>
    internal sealed class SocatPair : IDisposable
    {
        private readonly Process socat;
        private readonly string directory;

        public string Near { get; }
        public SerialPort Far { get; }

        public SocatPair()
        {
            directory = Directory.CreateTempSubdirectory("scale").FullName;
            Near = Path.Combine(directory, "near");
            var far = Path.Combine(directory, "far");
            socat = Process.Start("socat", $"pty,link={Near},raw,echo=0,ignoreeof pty,link={far},raw,echo=0");
            for (var i = 0; i < 100 && !(File.Exists(Near) && File.Exists(far)); i++)
            {
                Thread.Sleep(50);
            }
            Far = new SerialPort(far, 9600) { ReadTimeout = 10000 };
            Far.Open();
        }

        public byte[] Read(int count)
        {
            var bytes = new byte[count];
            for (var i = 0; i < count; i++)
            {
                bytes[i] = (byte)Far.ReadByte();
            }
            return bytes;
        }

        /// <summary>
        /// Reads a request of the given length before writing each reply in turn, on a thread of
        /// its own so the reply comes within the driver's fixed wait however busy the pool is.
        /// </summary>
        public Task Answer(int requestLength, params byte[][] replies) => Task.Factory.StartNew(() =>
        {
            foreach (var reply in replies)
            {
                Read(requestLength);
                Far.Write(reply, 0, reply.Length);
            }
        }, TaskCreationOptions.LongRunning);

        public void Dispose()
        {
            Far.Close();
            socat.Kill();
            socat.WaitForExit();
            Directory.Delete(directory, true);
        }
    }
}
