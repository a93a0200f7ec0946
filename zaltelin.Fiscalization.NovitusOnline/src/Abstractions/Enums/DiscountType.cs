namespace zaltelin.Fiscalization.Abstractions.Enums
{
    /// <summary>
    /// Whether a line amount is lowered or raised.
    /// </summary>
    public enum DiscountType
    {
        Discount,
        Markup
    }
}
