namespace zaltelin.Payments.eService.Enums
{
    /// <summary>
    /// Outcome of a transaction, as the terminal reports it.
    /// </summary>
    public enum TransactionResult
    {
        Approved = 1,
        Declined = 2
    }
}
