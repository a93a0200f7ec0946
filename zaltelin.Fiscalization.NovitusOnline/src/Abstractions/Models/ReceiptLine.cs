using zaltelin.Fiscalization.Abstractions.Enums;

namespace zaltelin.Fiscalization.Abstractions.Models
{
    /// <summary>
    /// A sold product: name, quantity, gross unit price, tax group and an optional discount.
    /// </summary>
    public class ReceiptLine
    {
        public string ProductName { get; set; }
        public decimal ProductQuantity { get; set; }
        public decimal PriceGross { get; set; }
        public PTU VatRate { get; set; }
        public DiscountMarkup DiscountMarkup { get; set; }
    }

    /// <summary>
    /// A discount or markup, given as a value or as a percent.
    /// </summary>
    public class DiscountMarkup
    {
        public DiscountType Type { get; set; }
        public decimal? ValueAmount { get; set; }
        public decimal? PercentAmount { get; set; }
    }
}
