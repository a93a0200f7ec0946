using System;
using System.Collections.Generic;
using System.Linq;
using zaltelin.Fiscalization.Abstractions.Enums;

namespace zaltelin.Fiscalization.Abstractions.Models
{
    /// <summary>
    /// A fiscal receipt: its lines, returnable packages, payments and the buyer's identifier.
    /// </summary>
    public class Receipt
    {
        public List<ReceiptLine> Lines { get; set; }
        public List<ReturnablePackage> ReturnablePackages { get; set; } = new List<ReturnablePackage>();
        public List<ReceiptPayment> Payments { get; set; }
        public DiscountMarkup DiscountMarkup { get; set; }
        public ContractorIdentifier ContractorIdentifier { get; set; }
        public bool SplitPayment { get; set; }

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
    /// A payment of a receipt.
    /// </summary>
    public class ReceiptPayment
    {
        public PaymentMethod PaymentMethod { get; set; }
        public string PaymentMethodName { get; set; }
        public decimal PaymentValue { get; set; }
    }

    /// <summary>
    /// A returnable package (deposit) taken with a receipt.
    /// </summary>
    public class ReturnablePackage
    {
        public string PackageName { get; set; }
        public decimal Value { get; set; }
        public int Quantity { get; set; }
    }

    /// <summary>
    /// Tax identifier of the buyer, such as a NIP; a PESEL is a PeselIdentifier.
    /// </summary>
    public class ContractorIdentifier
    {
        public ContractorIdentifier(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    /// <summary>
    /// A buyer identified by PESEL.
    /// </summary>
    public class PeselIdentifier : ContractorIdentifier
    {
        public PeselIdentifier(string value) : base(value)
        {
        }
    }
}
