using zaltelin.Payments.eService.Enums;

namespace zaltelin.Payments.eService.Models
{
    /// <summary>
    /// A transaction as the terminal reports it.
    /// </summary>
    public class TransactionData
    {
        public TransactionType TransactionType { get; set; }
        public TransactionResult TransactionResult { get; set; }
        public string TransactionNumber { get; set; }
        public TransactionDataDetails Details { get; set; }
    }
}
