using System;
using System.Collections.Generic;

namespace zaltelin.Fiscalization.Abstractions.Models
{
    /// <summary>
    /// A goods return confirmation: the sale it refers to, the buyer, the items and how the money goes back.
    /// </summary>
    public class ReturnPrintModel
    {
        public string FiscalReceiptNumber { get; set; }
        public string ErpDocumentNumber { get; set; }
        public DateTime SaleDate { get; set; }
        public string ContractorName { get; set; }
        public string ContractorNip { get; set; }
        public string ContractorAddress { get; set; }
        public string ReturnReason { get; set; }
        public ReturnPaymentMethod ReturnMethod { get; set; }
        public IList<ReturnPrintItem> Items { get; set; }

        public enum ReturnPaymentMethod
        {
            Cash,
            Card
        }

        /// <summary>
        /// A returned item.
        /// </summary>
        public class ReturnPrintItem
        {
            public string Code { get; set; }
            public decimal Quantity { get; set; }
            public decimal Price { get; set; }
            public decimal Value { get; set; }
        }
    }
}
