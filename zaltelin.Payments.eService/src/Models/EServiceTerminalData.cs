using zaltelin.Payments.eService.Enums;

namespace zaltelin.Payments.eService.Models
{
    /// <summary>
    /// One parsed terminal reply; only the part that belongs to its command is filled.
    /// </summary>
    public class EServiceTerminalData
    {
        public JobIdentifier Command { get; set; }
        public CompletionStatus TransactionCompletionStatus { get; set; }
        public bool IsValid { get; set; }
        public TransactionStatus TransactionStatus { get; set; }
        public int SequencePromptNumber { get; set; }
        public TerminalStatus AdditionaTransactionData { get; set; }
        public TerminalGeneralInformation GeneralInformation { get; set; }
        public TransactionData TransactionData { get; set; }
        public DailyReport DailyReportData { get; set; }
    }
}
