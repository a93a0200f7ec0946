namespace zaltelin.Fiscalization.Abstractions.Models
{
    /// <summary>
    /// A year and month, such as a report's month or a card's expiry date.
    /// </summary>
    public struct YearMonth
    {
        public YearMonth(int year, int month)
        {
            Year = year;
            Month = month;
        }

        public int Year { get; }
        public int Month { get; }
    }
}
