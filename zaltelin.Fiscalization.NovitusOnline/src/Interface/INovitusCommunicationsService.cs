using System;

namespace zaltelin.Fiscalization.NovitusOnline.Interface
{
    /// <summary>
    /// Link to the printer: sends one frame and returns the decoded reply, or null when none came.
    /// </summary>
    public interface INovitusCommunicationsService : IDisposable
    {
        bool IsConnected { get; }
        string SendData(byte[] data);
    }
}
