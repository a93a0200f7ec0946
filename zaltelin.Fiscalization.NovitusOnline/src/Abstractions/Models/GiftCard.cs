namespace zaltelin.Fiscalization.Abstractions.Models
{
    /// <summary>
    /// A gift card printout: its number and value.
    /// </summary>
    public class GiftCard
    {
        public string CardNumber { get; set; }
        public decimal Value { get; set; }
    }
}
