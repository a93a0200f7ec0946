/*
 * Declares the builders that turn each terminal command into its text, with fields joined by the
 * 0x1C separator. It also declares PrepareMessage, which frames such a text into the bytes that
 * are sent.
 */
using zaltelin.Payments.eService.Enums;

namespace zaltelin.Payments.eService.Services
{
    /// <summary>
    /// Builds the texts of the terminal's commands and frames them for sending.
    /// </summary>
    public interface IEServiceTransactionContentService
    {
        /// <summary>
        /// Wraps the text in STX and ETX and adds one checksum byte: "AB" gives 02 41 42 03 00, and
        /// 0x41 ^ 0x42 ^ 0x03 is 0x00.
        /// </summary>
        byte[] PrepareMessage(string data);
        /// <summary>
        /// The value goes out in grosze; an amount with a fraction of a grosz, or one of 1000000,
        /// is refused with PaymentAmmountException.
        /// </summary>
        string PrepareTransaction(JobIdentifier command, TransactionType type, decimal value, string cashRegisterNumber = "1", string transactionTitle = null);
        string LastTransactionData(string desiredTransactionIndex = "1", string cashRegisterNumber = "1");
        string TerminalStatusRead(string cashRegisterNumber = "1");
        string ReadBatchData(int transactoionIndex = 1, string cashRegisterNumber = "1");
        string TransactionEnd(string cashRegisterNumber = "1");
        string BatchSummary(string cashRegisterNumber = "1");
        string Reconciliation(string cashRegisterNumber = "1");
        string TransactionReportAnalysisGenerate(string cashRegisterNumber = "1");
        string TransactionReportCardsetsTransactions(int transactoionIndex = 1, string cashRegisterNumber = "1");
        string TransactionReportTotalSummary(string cashRegisterNumber = "1");
        string DataInput(int sequencePromptNumber, bool isSignWeryfied, string cashRegisterNumber = "1");
    }
}
