namespace zaltelin.Fiscalization.Abstractions.Enums
{
    /// <summary>
    /// Form of payment of a receipt.
    /// </summary>
    public enum PaymentMethod
    {
        Cash,
        Card
    }
}
