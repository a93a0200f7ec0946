namespace zaltelin.Fiscalization.Abstractions.Enums
{
    /// <summary>
    /// Kind of payment terminal the slip comes from.
    /// </summary>
    public enum TerminalType
    {
        Standard,
        Multicard
    }
}
