using System;
using System.Collections.Generic;

namespace zaltelin.Fiscalization.Abstractions.Models
{
    /// <summary>
    /// A fiscal invoice: its lines, buyer, payment form, KSeF data and footer lines.
    /// </summary>
    public class Invoice
    {
        public string InvoiceNumber { get; set; }
        public List<ReceiptLine> Lines { get; set; }
        public InvoiceContractor Contractor { get; set; }
        public string PaymentForm { get; set; }
        public int AdditionalCopies { get; set; }
        public string KSeFNumber { get; set; }
        public DateTimeOffset? KSeFIssueDate { get; set; }
        public bool SplitPayment { get; set; }
        public List<string> NonfiscalDataList { get; set; }

        /// <summary>
        /// Price times quantity of every line, less its discount, as a receipt of the same lines counts it.
        /// </summary>
        public decimal CalculateValueToPay()
        {
            return new Receipt { Lines = Lines }.CalculateValueToPay();
        }
    }

    /// <summary>
    /// The buyer on an invoice.
    /// </summary>
    public class InvoiceContractor
    {
        public string ContractorName { get; set; }
        public string Address { get; set; }
        public ContractorIdentifier Identifier { get; set; }
    }
}
