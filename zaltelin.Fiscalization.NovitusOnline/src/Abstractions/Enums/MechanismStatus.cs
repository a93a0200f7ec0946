namespace zaltelin.Fiscalization.Abstractions.Enums
{
    /// <summary>
    /// State of the printing mechanism.
    /// </summary>
    public enum MechanismStatus
    {
        OK,
        PaperOut,
        MechanismError,
        PaperCoverIsOpen
    }
}
