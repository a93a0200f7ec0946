namespace zaltelin.Fiscalization.Abstractions.Enums
{
    /// <summary>
    /// How the device calculates discounts; not supported by this driver.
    /// </summary>
    public enum CalculatingDiscountType
    {
    }
}
