namespace zaltelin.Payments.eService.Enums
{
    /// <summary>
    /// State of the terminal, sent as hex in the status reply.
    /// </summary>
    public enum TransactionStatus
    {
    }
}
