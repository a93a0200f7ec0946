using zaltelin.Fiscalization.Abstractions.Interfaces;

namespace zaltelin.Fiscalization.Abstractions
{
    /// <summary>
    /// Outcome of a device job: the raw reply and, when it failed, its error.
    /// </summary>
    public class FiscalizationResult : IFiscalizationResult
    {
        public FiscalizationResult()
        {
        }

        public FiscalizationResult(string raw)
        {
            RawMessage = raw;
        }

        public FiscalizationResult(string raw, FiscalizationError error)
        {
            RawMessage = raw;
            Error = error;
        }

        public bool Succeded => Error == null;
        public string RawMessage { get; }
        public FiscalizationError Error { get; }
    }

    /// <summary>
    /// Outcome of a device job that reads a value.
    /// </summary>
    public class FiscalizationResult<T> : FiscalizationResult, IFiscalizationResult<T>
    {
        public FiscalizationResult()
        {
        }

        public FiscalizationResult(string raw) : base(raw)
        {
        }

        public FiscalizationResult(string raw, T result) : base(raw)
        {
            Result = result;
        }

        public FiscalizationResult(string raw, T result, FiscalizationError error) : base(raw, error)
        {
            Result = result;
        }

        public T Result { get; }
    }
}
