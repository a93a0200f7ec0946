/*
 * Declares everything a fiscal printer service offers: fiscal documents such as receipts and
 * invoices, non-fiscal slips for payments, gift cards, card terminals and returns, daily, monthly,
 * cash-state and terminal reports, drawer opening and transaction cancel, and queries for status,
 * counters and VAT rates. Each job returns an IFiscalizationResult, whose generic form adds the
 * value read. GetPTU alone returns a bare letter.
 */
using System;
using System.Collections.Generic;
using zaltelin.Fiscalization.Abstractions.Enums;
using zaltelin.Fiscalization.Abstractions.Models;

namespace zaltelin.Fiscalization.Abstractions.Interfaces
{
    /// <summary>
    /// The jobs of a fiscal printer: documents, reports, printouts and status.
    /// </summary>
    public interface IFiscalizationService
    {
        bool IsConnected { get; }
        IFiscalizationResult CancelTransaction();
        IFiscalizationResult CashStateReport();
        IFiscalizationResult DailyReport(DateTime date);
        IFiscalizationResult DiscountTypeSet(CalculatingDiscountType type);
        IFiscalizationResult<CalculatingDiscountType?> GetDiscountType();
        IFiscalizationResult<bool?> GetFiscalizationStatus();
        IFiscalizationResult<int> GetLastReciptNumber();
        IFiscalizationResult<DeviceMainStatus> GetMainStatus();
        IFiscalizationResult<MechanismStatus?> GetMechanismStatus();
        IFiscalizationResult<Dictionary<PTU, VatRate>> GetVatRatesList();
        IFiscalizationResult<string> GetUniqueNumber();
        /// <summary>
        /// isNotFiscal selects the non-fiscal form of the report over the same whole month.
        /// </summary>
        IFiscalizationResult MonthlyReport(YearMonth date, bool isNotFiscal = false);
        IFiscalizationResult OpenDrawer();
        IFiscalizationResult PrintCardConfirmation(CardConfirmation model);
        IFiscalizationResult PrintTerminalReturnClientConfirmation(TerminalReturnPrintModel model);
        IFiscalizationResult PrintTerminalReturnSellerConfirmation(TerminalReturnPrintModel model);
        IFiscalizationResult<CountersStatus> PrintInvoice(Invoice model, bool printKsefInfo = true);
        IFiscalizationResult PrintReturnConfirmation(ReturnPrintModel model);
        IFiscalizationResult PrintPayment(Payment model);
        IFiscalizationResult PrintGiftCard(GiftCard model);
        IFiscalizationResult PrintTerminalPaymentClient(TerminalPaymentDetails model);
        IFiscalizationResult PrintTerminalPaymentSeller(TerminalPaymentDetails model, bool printSecondPayment);
        IFiscalizationResult TerminalDailyReport(TerminalDailyRaportData terminalDailyRaportData);
        IFiscalizationResult<CountersStatus> PrintReceipt(Receipt model);
        /// <summary>
        /// Returns null when no printer letter carries the given rate.
        /// </summary>
        PTU? GetPTU(VatRate vatRate);
    }
}
