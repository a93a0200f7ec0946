using System;
using System.Collections.Generic;
using System.Linq;
using zaltelin.Fiscalization.Abstractions.Enums;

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
        /// Price times quantity of every line, less its discount (a value, or a percent of the line).
        /// </summary>
        public decimal CalculateValueToPay()
        {
            return Lines.Sum(line =>
            {
                var value = Math.Round(line.PriceGross * line.ProductQuantity, 2, MidpointRounding.AwayFromZero);
                var discount = line.DiscountMarkup?.Type != DiscountType.Discount ? 0m
                    : line.DiscountMarkup.ValueAmount ?? Math.Round(value * (line.DiscountMarkup.PercentAmount ?? 0m) / 100, 2, MidpointRounding.AwayFromZero);
                return value - discount;
            });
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
