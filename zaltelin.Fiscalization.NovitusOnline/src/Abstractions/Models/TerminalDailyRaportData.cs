/*
 * Carries the terminal's batch totals for the terminal daily report: the range of transaction
 * numbers and, for each kind of transaction, a label with its count and amount. An instance left
 * at its defaults prints a single no-transactions line instead of the table.
 */
namespace zaltelin.Fiscalization.Abstractions.Models
{
    /// <summary>
    /// The payment terminal's batch summary, printed as its day closing.
    /// </summary>
    public class TerminalDailyRaportData
    {
        /// <summary>
        /// The first and last numbers print together on one range line, as in 1 to 4.
        /// </summary>
        public string NumberOfFirstTransaction { get; set; }
        public string NumberOfLastTransaction { get; set; }
        public string SummaryText { get; set; }
        /// <summary>
        /// Each label is printed on one row beside its quantity and value.
        /// </summary>
        public string SalesText { get; set; }
        public int SalesQuantity { get; set; }
        /// <summary>
        /// Values print with a comma decimal separator and PLN, so 1234.5 ends as 234,50 PLN.
        /// </summary>
        public decimal SalesValue { get; set; }
        public string SalesVoidsText { get; set; }
        public int SalesVoidsQuantity { get; set; }
        public decimal SalesVoidsValue { get; set; }
        public string RefundsText { get; set; }
        public int RefundsQuantity { get; set; }
        public decimal RefundsValue { get; set; }
        public string RefundsVoidsText { get; set; }
        public int RefundsVoidsQuantity { get; set; }
        public decimal RefundsVoidsValue { get; set; }
        public string CompletionsText { get; set; }
        public int CompletionsQuantity { get; set; }
        public decimal CompletionsValue { get; set; }
        public string CompletionsVoidsText { get; set; }
        public int CompletionsVoidsQuantity { get; set; }
        public decimal CompletionsVoidsValue { get; set; }
        public string TotalText { get; set; }
        public int TotalQuantity { get; set; }
        public decimal TotalValue { get; set; }
        public string PreAuthText { get; set; }
        public int PreAuthQuantity { get; set; }
        public decimal PreAuthValue { get; set; }
        public string IncPreAuthText { get; set; }
        public int IncPreAuthQuantity { get; set; }
        public decimal IncPreAuthValue { get; set; }
        public string PreAuthVoidText { get; set; }
        public int PreAuthVoidQuantity { get; set; }
        public decimal PreAuthVoidValue { get; set; }
    }
}
