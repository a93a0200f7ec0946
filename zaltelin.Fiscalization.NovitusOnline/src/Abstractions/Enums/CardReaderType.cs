namespace zaltelin.Fiscalization.Abstractions.Enums
{
    /// <summary>
    /// How the card was read, as the terminal's letter.
    /// </summary>
    public enum CardReaderType : ushort
    {
        Unknown = '?',
        Magstripe = 'M',
        ICC = 'C',
        CTLS = 'T'
    }
}
