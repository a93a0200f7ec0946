/*
 * Holds the details part of a transaction reply: comma-separated fields followed by TLV tags, each
 * parsed into the type of its property below.
 */
using System;
using zaltelin.Payments.eService.Enums;

namespace zaltelin.Payments.eService.Models
{
    /// <summary>
    /// The card, authorisation and amount data of a transaction.
    /// </summary>
    public class TransactionDataDetails
    {
        public string AuthorizationCode { get; set; }
        public string ErrorMessage { get; set; }
        public string Mid { get; set; }
        public string MaskedCardNumber { get; set; }
        public DateTime TransactionDate { get; set; }
        public TimeSpan TransactionTime { get; set; }
        public string CardBrandName { get; set; }
        /// <summary>
        /// A reader field of "T" maps to CTLS.
        /// </summary>
        public CardReaderType CardReaderType { get; set; }
        public string TerminalId { get; set; }
        public string AuthorizationMessageNumber { get; set; }
        /// <summary>
        /// An empty field gives Unknown.
        /// </summary>
        public AuthorizationType AuthorizationType { get; set; }
        /// <summary>
        /// Parsed as a decimal with a dot, so "12.50" gives 12.5; the parser tests set the
        /// invariant culture first.
        /// </summary>
        public decimal ValuePLN { get; set; }
        public AuthorizationMethod AuthorizationMethod { get; set; }
        /// <summary>
        /// The field is hexadecimal, so "1A" gives 26.
        /// </summary>
        public int EmvCardTransactionCounter { get; set; }
        public string EmvTransactionCryptogram { get; set; }
        public string EmvApplicationId { get; set; }
        public string TVR { get; set; }
        public string TSI { get; set; }
        public string TransactionTitle { get; set; }
        public int PrintingIndicator { get; set; }
        public string TransactionCurrency { get; set; }
        public string TerminalCurrency { get; set; }
        public decimal Value { get; set; }
        public decimal CurrencyRate { get; set; }
        public string DccText { get; set; }
        public string AdditionalDccText { get; set; }
        public decimal CashbackCashValue { get; set; }
        public decimal CardOfflineBalance { get; set; }
        public int DccCurrencyPrecision { get; set; }
        /// <summary>
        /// Read from tag DF01: "DF0103414243" is tag DF01 with length 3 and bytes 41 42 43, which
        /// give "ABC".
        /// </summary>
        public string BlikReferenceCode { get; set; }
        public string BlikEnteredCode { get; set; }
        /// <summary>
        /// Stays null unless the expiry tag is present; DF05 carrying 28 12 31 gives Year 28 and
        /// Month 12.
        /// </summary>
        public YearMonth? CardExpiryDate { get; set; }
    }
}
