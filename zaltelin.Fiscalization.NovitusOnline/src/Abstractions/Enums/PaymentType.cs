namespace zaltelin.Fiscalization.Abstractions.Enums
{
    /// <summary>
    /// Kind of cash movement printed by PrintPayment.
    /// </summary>
    public enum PaymentType
    {
        Deposit,
        Withdrawal
    }
}
