namespace zaltelin.Fiscalization.Abstractions.Interfaces
{
    /// <summary>
    /// Outcome of a device job; Succeded when it carries no error.
    /// </summary>
    public interface IFiscalizationResult
    {
        bool Succeded { get; }
        string RawMessage { get; }
        FiscalizationError Error { get; }
    }

    /// <summary>
    /// Outcome of a device job that reads a value.
    /// </summary>
    public interface IFiscalizationResult<T> : IFiscalizationResult
    {
        T Result { get; }
    }
}
