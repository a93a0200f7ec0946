/*
 * Describes one card terminal transaction printed as a client or seller slip. The result, the
 * authorization method and the reader type choose which verification and cryptogram lines appear.
 */
using System;
using zaltelin.Fiscalization.Abstractions.Enums;

namespace zaltelin.Fiscalization.Abstractions.Models
{
    /// <summary>
    /// A card transaction from the payment terminal, printed as a slip.
    /// </summary>
    public class TerminalPaymentDetails
    {
        public TerminalType TerminalType { get; set; }
        public TransactionResult TransactionResult { get; set; }
        public bool IsRefund { get; set; }
        /// <summary>
        /// ICC marks the card brand line with (C).
        /// </summary>
        public CardReaderType CardReaderType { get; set; }
        public string CardReaderTypeString { get; set; }
        /// <summary>
        /// Pin prints a verified-PIN line on approval. Signature, on a seller slip printed without
        /// printSecondPayment, adds the charge-my-account and cardholder signature lines.
        /// </summary>
        public AuthorizationMethod AuthorizationMethod { get; set; }
        public string AuthorizationCode { get; set; }
        public string AuthorizationMessageNumber { get; set; }
        public int PrintingIndicator { get; set; }
        public string TerminalId { get; set; }
        public string PTID { get; set; }
        public string Mid { get; set; }
        public string MaskedCardNumber { get; set; }
        public YearMonth? CardExpiryDate { get; set; }
        public string CardBrandName { get; set; }
        public string EmvApplicationId { get; set; }
        /// <summary>
        /// Printed after ARQC when the transaction is approved and after AAC when it is declined.
        /// </summary>
        public string EmvTransactionCryptogram { get; set; }
        public int EmvCardTransactionCounter { get; set; }
        public string PanSeq { get; set; }
        public string PreferredName { get; set; }
        public string BlikReferenceCode { get; set; }
        public string BlikEnteredCode { get; set; }
        public string OperatorName { get; set; }
        public string TransactionReferenceNumber { get; set; }
        public string CurrencyRateString { get; set; }
        /// <summary>
        /// Held in hundredths: 1250 prints as 12,50 PLN.
        /// </summary>
        public decimal ValuePLN { get; set; }
        public string TransactionCurrency { get; set; }
        public DateTime TransactionDate { get; set; }
        public TimeSpan TransactionTime { get; set; }
    }
}
