namespace zaltelin.Payments.Abstractions.Interfaces
{
    /// <summary>
    /// Receives the frames sent to and read from the terminal.
    /// </summary>
    public interface ILogger
    {
        void LogDebug(string message);
    }
}
