using System;
using System.Net;
using System.Threading.Tasks;

namespace zaltelin.Payments.Abstractions.Interfaces
{
    /// <summary>
    /// TCP link to the payment terminal: one request frame out, one reply back.
    /// </summary>
    public interface ITcpCommunicationService : IDisposable
    {
        bool IsConnected { get; }
        Task<bool> InitializeAsync(IPAddress terminalAddress, int terminalPort, IPAddress localInterface = null, int? localPort = null, IProgress<string> progress = null);
        Task<string> SendDataAsync(byte[] data, ILogger logger = null);
        bool Close();
    }
}
