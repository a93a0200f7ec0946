namespace zaltelin.Payments.eService.Enums
{
    /// <summary>
    /// What the reconciliation command does with the batch.
    /// </summary>
    public enum BatchAction
    {
        SumCards = 1
    }
}
