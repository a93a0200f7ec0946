namespace zaltelin.Payments.eService.Enums
{
    /// <summary>
    /// Kind of transaction, sent as a number with TransactionBeginning.
    /// </summary>
    public enum TransactionType
    {
        Sale = 1
    }
}
