using zaltelin.Fiscalization.Abstractions.Enums;

namespace zaltelin.Fiscalization.Abstractions.Models
{
    /// <summary>
    /// A cash deposit or withdrawal receipt.
    /// </summary>
    public class Payment
    {
        public PaymentType Type { get; set; }
        public string Number { get; set; }
        public decimal PaymentValue { get; set; }
        public string Description { get; set; }
    }
}
