namespace zaltelin.Fiscalization.Abstractions.Enums
{
    /// <summary>
    /// How the cardholder was verified, as the terminal's letter.
    /// </summary>
    public enum AuthorizationMethod : ushort
    {
        Unknown = '1',
        Pin = 'P',
        NoCvm = 'N',
        Signature = 'S'
    }
}
