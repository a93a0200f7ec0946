namespace zaltelin.Fiscalization.Abstractions.Models
{
    /// <summary>
    /// A VAT rate in percent; ZW (exempt) and NotUsed (a free slot) carry no percentage. Equal by
    /// value, so a rate read from the device matches one made by the caller.
    /// </summary>
    public sealed record VatRate
    {
        public static readonly VatRate ZW = new VatRate(null, "ZW");
        public static readonly VatRate NotUsed = new VatRate(null, "-");

        private readonly string name;

        public VatRate(decimal percentage) : this(percentage, null)
        {
        }

        private VatRate(decimal? percentage, string name)
        {
            Percentage = percentage;
            this.name = name;
        }

        public decimal? Percentage { get; }

        public override string ToString() => name ?? $"{Percentage:0.##}%";
    }
}
