namespace zaltelin.Fiscalization.Abstractions.Enums
{
    /// <summary>
    /// Tax group letter of the device.
    /// </summary>
    public enum PTU
    {
        A,
        B,
        C,
        D,
        E,
        F,
        G
    }
}
