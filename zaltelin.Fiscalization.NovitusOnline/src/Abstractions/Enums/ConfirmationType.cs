namespace zaltelin.Fiscalization.Abstractions.Enums
{
    /// <summary>
    /// Kind of card confirmation printout.
    /// </summary>
    public enum ConfirmationType
    {
        Payment,
        Refund
    }
}
