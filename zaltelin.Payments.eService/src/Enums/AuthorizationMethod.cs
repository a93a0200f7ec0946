namespace zaltelin.Payments.eService.Enums
{
    /// <summary>
    /// How the cardholder was verified; '1' when the reply does not say.
    /// </summary>
    public enum AuthorizationMethod : ushort
    {
        Unknown = '1',
        Pin = 'P',
        NoCvm = 'N',
        Signature = 'S'
    }
}
