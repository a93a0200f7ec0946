namespace zaltelin.Payments.eService.Enums
{
    /// <summary>
    /// How the card was read; '?' when the reply does not say.
    /// </summary>
    public enum CardReaderType : ushort
    {
        Unknown = '?',
        Magstripe = 'M',
        ICC = 'C',
        CTLS = 'T'
    }
}
