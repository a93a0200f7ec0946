namespace zaltelin.Fiscalization.Abstractions.Enums
{
    /// <summary>
    /// Outcome of a card transaction, as the terminal reports it.
    /// </summary>
    public enum TransactionResult
    {
        Approved = 1,
        Declined = 2
    }
}
