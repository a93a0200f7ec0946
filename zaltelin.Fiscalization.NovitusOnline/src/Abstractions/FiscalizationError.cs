namespace zaltelin.Fiscalization.Abstractions
{
    /// <summary>
    /// Error code reported by the device; 9999 means the device status could not be read.
    /// </summary>
    public class FiscalizationError
    {
        public FiscalizationError(int code)
        {
            Code = code;
        }

        public int Code { get; }
    }
}
