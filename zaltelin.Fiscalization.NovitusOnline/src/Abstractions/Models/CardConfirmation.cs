/*
 * Holds the fields printed on a card payment confirmation; Type chooses the kind of confirmation.
 */
using zaltelin.Fiscalization.Abstractions.Enums;

namespace zaltelin.Fiscalization.Abstractions.Models
{
    /// <summary>
    /// Data of a card payment or refund confirmation printout.
    /// </summary>
    public class CardConfirmation
    {
        public ConfirmationType Type { get; set; }
        public string CashRegisterNumber { get; set; }
        public string CashierNumber { get; set; }
        public string TransactionNumber { get; set; }
        public string TID { get; set; }
        public string MID { get; set; }
        public string CardName { get; set; }
        public string CardNumber { get; set; }
        /// <summary>
        /// Printed as a two-digit month followed by a two-digit year.
        /// </summary>
        public YearMonth CardExpirationDate { get; set; }
        /// <summary>
        /// Printed with a dot and two decimals, so 12.5 appears as 12.50.
        /// </summary>
        public decimal PaymentAmount { get; set; }
        public string AuhtorizationCode { get; set; }
    }
}
