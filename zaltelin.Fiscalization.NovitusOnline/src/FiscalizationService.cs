/*
 * Implements the fiscal printer service by building each device command as text (parameters, then
 * a command code, then texts), encoding it with EncodingService and sending it through the
 * injected communications service. SendAndCheckState is the common path: it sends one command and
 * accepts the reply only when it echoes that command with error code 0. Receipts, invoices and
 * printouts chain many such calls and stop at the first failure, and receipts and invoices then
 * call CancelTransaction. Non-fiscal printouts open a numbered form, add lines and close it.
 * Device state comes from GetExtendedStatus, and the VAT table is cached for GetPTU.
 */
using zaltelin.Fiscalization.Abstractions;
using zaltelin.Fiscalization.Abstractions.Enums;
using zaltelin.Fiscalization.Abstractions.Interfaces;
using zaltelin.Fiscalization.Abstractions.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using zaltelin.Fiscalization.NovitusOnline.Extensions;
using zaltelin.Fiscalization.NovitusOnline.Interface;
using zaltelin.Fiscalization.NovitusOnline.Models;
using zaltelin.Fiscalization.NovitusOnline.Services;
using zaltelin.Fiscalization.NovitusOnline.Utils;

namespace zaltelin.Fiscalization.NovitusOnline
{
    /// <summary>
    /// Calls run one after another on the shared communications service. A document is built from
    /// several consecutive sends, so the order of calls within each method matters.
    /// </summary>
    public class FiscalizationService : IFiscalizationService, IDisposable
    {
        /// <summary>
        /// Split-payment footer text for receipts. PrintReceipt sends one element per '$z' command
        /// after its '$y' step succeeds.
        /// </summary>
        private static readonly string[] SplitPaymentReceiptFooterLines = new[]
        {
            "Mechanizm podzielonej",
            "płatności",
        };
        private const string SplitPaymentMessage = "Mechanizm podzielonej płatności";
        /// <summary>
        /// Passed as the second parameter of each split-payment footer command in PrintReceipt.
        /// </summary>
        private const int AdditionalReceiptFooterDescriptionLine = 33;
        /// <summary>
        /// Set only in the constructor, and only when GetUniqueNumber succeeds; otherwise it stays
        /// null. It is copied into the CountersStatus of every printed receipt and invoice.
        /// </summary>
        private readonly string uniqueNumber;

        /// <summary>
        /// Owned by this instance, because Dispose disposes it.
        /// </summary>
        private readonly INovitusCommunicationsService comunicationService;
        private readonly EncodingService encodingService;
        /// <summary>
        /// Lazy cache for GetPTU. It stays null until a VAT table read returns a non-null result.
        /// </summary>
        private Dictionary<PTU, VatRate> vatRates;

        /// <summary>
        /// Guards Dispose so the communications service is disposed at most once.
        /// </summary>
        private bool disposedValue;

        public bool IsConnected => comunicationService.IsConnected;

        /// <summary>
        /// Performs device I/O during construction. It sends the '3#e' command, then reads the
        /// unique number. A failed read does not throw; uniqueNumber simply stays null.
        /// </summary>
        public FiscalizationService(INovitusCommunicationsService comunicationService, PageCoding pageCoding)
        {
            this.comunicationService = comunicationService;
            encodingService = new EncodingService(pageCoding);
            // The reply is discarded, so a failure here does not stop construction.
            Send(encodingService.PrepareMessage(encodingService.GetBytes("3#e"), true));

            // Uses the same '22#s' information request as GetVatRatesList; group 25 of its reply
            // becomes uniqueNumber.
            var uniqueNumber = GetUniqueNumber();
            if (uniqueNumber.Succeded)
            {
                this.uniqueNumber = uniqueNumber.Result;
            }
        }

        /// <summary>
        /// Sends '0$e' with no text. The cancelAndReturn helpers in PrintReceipt and PrintInvoice
        /// call this after a failed step, and they ignore its result.
        /// </summary>
        public IFiscalizationResult CancelTransaction()
        {
            var result = SendAndCheckState("0", "$e", "", true);
            if (result.IsSuccess)
            {
                return new FiscalizationResult(result.RawMessage);
            }
            else
            {
                // The raw reply is kept together with the device error code reported by
                // SendAndCheckState.
                return new FiscalizationResult(result.RawMessage, new FiscalizationError(result.ErrorCode));
            }
        }

        public IFiscalizationResult CashStateReport()
        {
            // The three carriage returns form the text part of the '#k' command. The success and
            // error mapping that follows is the same as in CancelTransaction.
            var result = SendAndCheckState("23", "#k", "\r\r\r", true);
            if (result.IsSuccess)
            {
                return new FiscalizationResult(result.RawMessage);
            }
            else
            {
                return new FiscalizationResult(result.RawMessage, new FiscalizationError(result.ErrorCode));
            }
        }

        public IFiscalizationResult DailyReport(DateTime date)
        {
            // Builds 'flag;YY;M;D' from the date, so 2024-03-05 gives '1;24;3;5'. Substring(2)
            // keeps the last two digits only when the year has four digits.
            var result = SendAndCheckState("1;" + date.Year.ToString().Substring(2) + ";" + date.Month.ToString().TrimStart('0') + ";" + date.Day.ToString().TrimStart('0'), "#r", "\r\r", true);
            if (result.IsSuccess)
            {
                return new FiscalizationResult(result.RawMessage);
            }
            else
            {
                return new FiscalizationResult(result.RawMessage, new FiscalizationError(result.ErrorCode));
            }
        }

        public IFiscalizationResult DiscountTypeSet(CalculatingDiscountType type)
        {
            // Discount type configuration is not available on this device, so this always throws.
            throw new NotSupportedException();
        }

        public IFiscalizationResult<CalculatingDiscountType?> GetDiscountType()
        {
            // Reading the discount type is not available, so this always throws.
            throw new NotSupportedException();
        }

        public IFiscalizationResult<bool?> GetFiscalizationStatus()
        {
            // Fiscalization status is not reported by this implementation, so this always throws.
            throw new NotSupportedException();
        }

        public IFiscalizationResult<int> GetLastReciptNumber()
        {
            // Each call costs one extended status request to the device.
            var status = GetExtendedStatus();
            if (status == null)
            {
                // Code 9999 marks that the device status could not be read, as in GetMainStatus.
                return new FiscalizationResult<int>(null, 0, new FiscalizationError(9999));
            }

            // LastReceiptNumber counts receipts; PrintInvoice reports LastPrintNumber instead.
            return new FiscalizationResult<int>(null, status.LastReceiptNumber);
        }

        /// <summary>
        /// Maps the extended status flags to DeviceMainStatus. When the status cannot be read, it
        /// returns error 9999 with no value.
        /// </summary>
        public IFiscalizationResult<DeviceMainStatus> GetMainStatus()
        {
            var status = GetExtendedStatus();

            if (status == null)
            {
                return new FiscalizationResult<DeviceMainStatus>(null, null, new FiscalizationError(9999));
            }

            // CommandQueueEmpty is the inverse of ProcessingCommandsDisabled.
            var result = new DeviceMainStatus
            {
                PaperRunningOut = status.PaperOut,
                CommandQueueEmpty = !status.ProcessingCommandsDisabled,
            };

            // When several flags are set, this order decides the reported state. Menu mode beats a
            // mechanism error or an open cover, and those beat awaiting user interaction. For
            // example, menu mode plus an open cover reports maintenance mode.
            if (status.PrinterInMenu)
            {
                result.DeviceStatus = DeviceStatus.ControllerInMaintenanceMode;
            }
            else if (status.PrintingMechanismError || status.PrinterCoverOpen)
            {
                result.DeviceStatus = DeviceStatus.ControllerIsNotFunctioning;
            }
            else if (status.AwaitingUserInteraction)
            {
                result.DeviceStatus = DeviceStatus.PendingUserConfirmation;
            }
            else
            {
                result.DeviceStatus = DeviceStatus.OtherwiseFunctioningController;
            }

            return new FiscalizationResult<DeviceMainStatus>(null, result);
        }

        public IFiscalizationResult<MechanismStatus?> GetMechanismStatus()
        {
            var ret = GetExtendedStatus();
            if (ret == null)
            {
                return new FiscalizationResult<MechanismStatus?>(null, null, new FiscalizationError(9999));
            }

            var mechanism = MechanismStatus.OK;
            // The checks are ordered so only the highest-priority fault is reported: paper out
            // first, then mechanism error, then open cover.
            if (ret.PaperOut)
            {
                mechanism = MechanismStatus.PaperOut;
            }
            else if (ret.PrintingMechanismError)
            {
                mechanism = MechanismStatus.MechanismError;
            }
            else if (ret.PrinterCoverOpen)
            {
                mechanism = MechanismStatus.PaperCoverIsOpen;
            }

            return new FiscalizationResult<MechanismStatus?>(null, mechanism);
        }

        /// <summary>
        /// Sends the '22#s' information request and maps reply groups 9 to 15 to PTU A to G.
        /// GetUniqueNumber parses the same reply for group 25.
        /// </summary>
        public IFiscalizationResult<Dictionary<PTU, VatRate>> GetVatRatesList()
        {
            var cmd = this.encodingService.PrepareMessage(this.encodingService.GetBytes("22#s"), true);
            var ret = Send(cmd);

            // With no reply, the result is built by the parameterless constructor and holds no raw
            // message.
            if (string.IsNullOrEmpty(ret))
            {
                return new FiscalizationResult<Dictionary<PTU, VatRate>>();
            }

            // Removes leading ESC and 'P' characters and trailing ESC and backslash characters
            // before matching, as SendAndCheckState and GetExtendedStatus also do.
            ret = ret.TrimStart((char)27, 'P').TrimEnd((char)27, '\\');

            var rateMatch = ConstRegex.CashRegisterInformation.Match(ret);
            // At least 26 groups are required, because index 25 is the highest group read from
            // this reply (in GetUniqueNumber).
            if (rateMatch.Success && rateMatch.Groups.Count >= 26)
            {
                // Codes 100 and 101 map to ZW and NotUsed. Any other value becomes an ordinary
                // VatRate built from the number, so 23 gives new VatRate(23).
                VatRate getVatRate(decimal value)
                {
                    if (value == 100)
                    {
                        return VatRate.ZW;
                    }

                    if (value == 101)
                    {
                        return VatRate.NotUsed;
                    }

                    return new VatRate(value);
                }

                // The en-US culture makes '.' the decimal separator whatever the machine culture,
                // so '23.00' parses to 23. A group that is empty or not a number makes
                // Convert.ToDecimal throw FormatException.
                var vatRates = new Dictionary<PTU, VatRate>()
                {
                    { PTU.A, getVatRate(Convert.ToDecimal(rateMatch.Groups[9].Value, CultureInfo.GetCultureInfo("en-US"))) },
                    { PTU.B, getVatRate(Convert.ToDecimal(rateMatch.Groups[10].Value, CultureInfo.GetCultureInfo("en-US"))) },
                    { PTU.C, getVatRate(Convert.ToDecimal(rateMatch.Groups[11].Value, CultureInfo.GetCultureInfo("en-US"))) },
                    { PTU.D, getVatRate(Convert.ToDecimal(rateMatch.Groups[12].Value, CultureInfo.GetCultureInfo("en-US"))) },
                    { PTU.E, getVatRate(Convert.ToDecimal(rateMatch.Groups[13].Value, CultureInfo.GetCultureInfo("en-US"))) },
                    { PTU.F, getVatRate(Convert.ToDecimal(rateMatch.Groups[14].Value, CultureInfo.GetCultureInfo("en-US"))) },
                    { PTU.G, getVatRate(Convert.ToDecimal(rateMatch.Groups[15].Value, CultureInfo.GetCultureInfo("en-US"))) },
                };

                return new FiscalizationResult<Dictionary<PTU, VatRate>>(ret, vatRates);
            }

            // A reply that does not match keeps the raw text but carries no rate table.
            return new FiscalizationResult<Dictionary<PTU, VatRate>>(ret);
        }

        /// <summary>
        /// Sends the same '22#s' request as GetVatRatesList and returns group 25 of the match. The
        /// constructor stores this value in uniqueNumber.
        /// </summary>
        public IFiscalizationResult<string> GetUniqueNumber()
        {
            var cmd = this.encodingService.PrepareMessage(this.encodingService.GetBytes("22#s"), true);
            var ret = Send(cmd);

            if (string.IsNullOrEmpty(ret))
            {
                return new FiscalizationResult<string>();
            }

            ret = ret.TrimStart((char)27, 'P').TrimEnd((char)27, '\\');

            var banAndUniqueMatch = ConstRegex.CashRegisterInformation.Match(ret);
            if (banAndUniqueMatch.Success && banAndUniqueMatch.Groups.Count >= 26)
            {
                return new FiscalizationResult<string>(ret, banAndUniqueMatch.Groups[25].Value);
            }

            return new FiscalizationResult<string>(ret);
        }

        /// <summary>
        /// Prints a report for one calendar month by sending its first and last day. isNotFiscal
        /// selects mode 7 instead of 6.
        /// </summary>
        public IFiscalizationResult MonthlyReport(YearMonth date, bool isNotFiscal = false)
        {
            var start = new DateTime(date.Year, date.Month, 1);
            DateTime end;
            // December needs its own branch because Month + 1 would be 13. The first day of the
            // next year minus one day gives 31 December.
            if (date.Month == 12)
            {
                end = new DateTime(date.Year + 1, 1, 1).AddDays(-1);
            }
            else
            {
                end = new DateTime(date.Year, date.Month + 1, 1).AddDays(-1);
            }

            // Dates are sent as 'YY;M;D' with leading zeros removed, so February 2024 gives
            // '24;2;1;24;2;29;6'. Because the year is trimmed too, 2005 is sent as '5'.
            var parameters = start.Year.ToString().Substring(2).TrimStart('0') + ";" + start.Month.ToString().TrimStart('0') + ";" + start.Day.ToString().TrimStart('0') + ";";
            parameters += end.Year.ToString().Substring(2).TrimStart('0') + ";" + end.Month.ToString().TrimStart('0') + ";" + end.Day.ToString().TrimStart('0') + ";";
            parameters += string.Format("{0}", isNotFiscal ? 7 : 6);
            var ret = SendAndCheckState(parameters, "#o", "\r\r", true);
            if (ret.IsSuccess)
            {
                return new FiscalizationResult(ret.RawMessage);
            }
            else
            {
                return new FiscalizationResult(ret.RawMessage, new FiscalizationError(ret.ErrorCode));
            }
        }

        /// <summary>
        /// This is the only SendAndCheckState call in this class that asks PrepareMessage for no
        /// checksum.
        /// </summary>
        public IFiscalizationResult OpenDrawer()
        {
            var result = SendAndCheckState("1", "$d", "", false);
            if (result.IsSuccess)
            {
                return new FiscalizationResult(result.RawMessage);
            }
            else
            {
                return new FiscalizationResult(result.RawMessage, new FiscalizationError(result.ErrorCode));
            }
        }

        /// <summary>
        /// Prints a card confirmation on non-fiscal form 108. It opens the form, sends numbered
        /// lines filled from the model's fields, then closes it with '1;108;0;0'. Any failed step
        /// returns at once with the device error code, and the form is neither closed nor
        /// cancelled.
        /// </summary>
        public IFiscalizationResult PrintCardConfirmation(CardConfirmation model)
        {
            // The form's third parameter is 0 for a payment and 3 for every other confirmation
            // type.
            int paymentId = model.Type == ConfirmationType.Payment ? 0 : 3;
            var ret = SendAndCheckState($"0;108;{paymentId};0;0;0", "$w", "", true);
            if (!ret.IsSuccess)
            {
                return new FiscalizationResult(ret.RawMessage, new FiscalizationError(ret.ErrorCode));
            }

            // Each value in a line's text ends with '\r'. A line that carries two values, such as
            // register and cashier number, sends both in one text.
            ret = SendAndCheckState("108;1;0;0;0;0;0", "$w", model.CashRegisterNumber + "\r" + model.CashierNumber + "\r", true);
            if (!ret.IsSuccess)
            {
                return new FiscalizationResult(ret.RawMessage, new FiscalizationError(ret.ErrorCode));
            }

            ret = SendAndCheckState("108;2;0;0;0;0;0", "$w", model.TransactionNumber + "\r", true);
            if (!ret.IsSuccess)
            {
                return new FiscalizationResult(ret.RawMessage, new FiscalizationError(ret.ErrorCode));
            }

            ret = SendAndCheckState("108;4;0;0;0;0;0", "$w", model.TID + "\r" + model.MID + "\r", true);
            if (!ret.IsSuccess)
            {
                return new FiscalizationResult(ret.RawMessage, new FiscalizationError(ret.ErrorCode));
            }

            ret = SendAndCheckState("108;7;0;0;0;0;0", "$w", model.CardName + "\r", true);
            if (!ret.IsSuccess)
            {
                return new FiscalizationResult(ret.RawMessage, new FiscalizationError(ret.ErrorCode));
            }

            // The expiry is printed as MM and YY, so March 2027 gives '03' and '27'.
            var expirationMonth = model.CardExpirationDate.Month.ToString("00");
            var expirationYear = model.CardExpirationDate.Year.ToString("0000").Substring(2);
            ret = SendAndCheckState("108;8;0;0;0;0;0", "$w", model.CardNumber + "\r" + expirationMonth + "\r" + expirationYear + "\r", true);
            if (!ret.IsSuccess)
            {
                return new FiscalizationResult(ret.RawMessage, new FiscalizationError(ret.ErrorCode));
            }

            ret = SendAndCheckState("108;10;1;0;0;0;0", "$w", model.PaymentAmount.ToDecimalString() + "\r", true);
            if (!ret.IsSuccess)
            {
                return new FiscalizationResult(ret.RawMessage, new FiscalizationError(ret.ErrorCode));
            }

            if (model.Type == ConfirmationType.Payment)
            {
                ret = SendAndCheckState("108;17;0;0;0;0;0", "$w", "", true);
                if (!ret.IsSuccess)
                {
                    return new FiscalizationResult(ret.RawMessage, new FiscalizationError(ret.ErrorCode));
                }

                ret = SendAndCheckState("108;23;1;0;0;0;0", "$w", "", true);
                if (!ret.IsSuccess)
                {
                    return new FiscalizationResult(ret.RawMessage, new FiscalizationError(ret.ErrorCode));
                }
            }
            else
            {
                ret = SendAndCheckState("108;20;1;1;0;0;0", "$w", "", true);
                if (!ret.IsSuccess)
                {
                    return new FiscalizationResult(ret.RawMessage, new FiscalizationError(ret.ErrorCode));
                }
            }

            ret = SendAndCheckState("108;29;0;0;0;0;0", "$w", model.AuhtorizationCode + "\r", true);
            if (!ret.IsSuccess)
            {
                return new FiscalizationResult(ret.RawMessage, new FiscalizationError(ret.ErrorCode));
            }

            ret = SendAndCheckState("108;38;0;0;0;0;0", "$w", "", true);
            if (!ret.IsSuccess)
            {
                return new FiscalizationResult(ret.RawMessage, new FiscalizationError(ret.ErrorCode));
            }

            ret = SendAndCheckState("1;108;0;0", "$w", "", true);
            if (!ret.IsSuccess)
            {
                return new FiscalizationResult(ret.RawMessage, new FiscalizationError(ret.ErrorCode));
            }

            return new FiscalizationResult(ret.RawMessage);
        }

        public IFiscalizationResult PrintTerminalReturnClientConfirmation(TerminalReturnPrintModel model)
        {
            throw new NotSupportedException();
        }

        public IFiscalizationResult PrintTerminalReturnSellerConfirmation(TerminalReturnPrintModel model)
        {
            throw new NotSupportedException();
        }

		public IFiscalizationResult<CountersStatus> PrintInvoice(Invoice model, bool printKsefInfo = true)
		{
			if (model.Lines == null)
			{
				throw new ArgumentException("Wiersze są wymagane", "model");
			}

			// Up to 255 lines are accepted; 256 or more throws.
			if (model.Lines.Count > 255)
			{
				throw new ArgumentOutOfRangeException("model", "Liczba linii paragonu nie może być większa niż 256.");
			}

			// Only these two exact spellings are rejected. A null payment form falls back to the
			// default below.
			if (model.PaymentForm == "INNE" || model.PaymentForm == "INNA")
			{
				throw new ArgumentOutOfRangeException(nameof(model.PaymentForm), "Nie można użyć formy płatności INNA lub INNE");
			}

			// pf is used in both the '$h' text and the '@c' text.
			var pf = model.PaymentForm ?? "gotówka";

            // The header text holds, in order: the invoice number, the contractor address (or a
            // placeholder when it is empty), the contractor identifier, the payment form, the
            // invoice number again and the contractor name. Each field ends with '\r', with empty
            // fields in between. Contractor and its Identifier must be non-null, or a
            // NullReferenceException is thrown before anything is sent.
            var ret = SendAndCheckState($"{model.Lines.Count};1;1;2;0;3;{model.AdditionalCopies};0;0;1;0", "$h", $"{model.InvoiceNumber}\r" + (string.IsNullOrEmpty(model.Contractor.Address) ? $"==brak danych adresowych==\r" : $"{model.Contractor.Address}\r")  + $"{model.Contractor.Identifier.Value}\r\r" + $"{pf}\r\r\r{model.InvoiceNumber}\r{model.Contractor.ContractorName}\r", true);
			if (!ret.IsSuccess)
			{
				return cancelAndReturn(ret);
			}

            // KSeF data and the split-payment note go into one text of at most 512 characters.
            var additionalInfo = BuildInvoiceAdditionalInfo(model.KSeFNumber, model.KSeFIssueDate, printKsefInfo, model.SplitPayment);
			ret = SendAndCheckState($"{model.AdditionalCopies};2;2;0;0;0;0;0;0;0;0;0", "@c", $"\r{pf}\r\r\r\r\r{additionalInfo}\r{model.Contractor.ContractorName}\r", true);
            if (!ret.IsSuccess)
            {
                return cancelAndReturn(ret);
            }

            // Lines are numbered from 1, in the order of model.Lines.
            int number = 1;
            foreach (var item in model.Lines)
            {
                ret = SendReceiptLine(number++, item);
                if (!ret.IsSuccess)
                {
                    return cancelAndReturn(ret);
                }
            }

            var valueToPay = model.CalculateValueToPay();
            // Each non-fiscal entry is followed by '\r', so ['A', 'B'] gives 'A\rB\r', and the
            // count 2 goes into the third parameter of '$e'. A null list gives an empty text and a
            // count of 0.
            var additionalFooterLines = model.NonfiscalDataList?.Aggregate("", (current, next) => current + next + "\r");
            if (additionalFooterLines == null)
            {
                additionalFooterLines = "";
            }

            ret = SendAndCheckState($"1;0;{model.NonfiscalDataList?.Count ?? 0};0;0;0;1;2;2;0;0;0;0;0;0", "$e", $"\r{additionalFooterLines}\r\r\r{valueToPay.ToDecimalString()}/{valueToPay.ToDecimalString()}/", true);
            // Only a failure with a non-zero device error code cancels here. A failed status whose
            // ErrorCode is 0 lets the method go on and report counters.
            if (!ret.IsSuccess && ret.ErrorCode != 0)
            {
                return cancelAndReturn(ret);
            }

            // The invoice has printed, so an unreadable status leaves the number at 0 instead of
            // failing. LastPrintNumber is used for invoices, while receipts use LastReceiptNumber.
            var status = GetExtendedStatus();
            return new FiscalizationResult<CountersStatus>(null, new CountersStatus()
            {
                IdentificationNumber = uniqueNumber,
                LastReceiptNumber = status?.LastPrintNumber ?? 0
            });

            // Cancels the open transaction on the device, ignores the result of the cancellation,
            // and returns the failing step's status as the error.
            FiscalizationResult<CountersStatus> cancelAndReturn(SendMessageStatus s)
            {
                CancelTransaction();
                return s.ToFiscalizationResult<CountersStatus>(null);
            }
        }

        /// <summary>
        /// Prints a return confirmation on non-fiscal form 200 and returns at the first failed step
        /// without closing the form. Blank fields are dropped or replaced by '-', and null items
        /// count as zero.
        /// </summary>
        public IFiscalizationResult PrintReturnConfirmation(ReturnPrintModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // Whitespace-only contractor fields become null, so each is printed only when it has
            // text. The whole contractor block is skipped when all three are empty.
            var contractorName = string.IsNullOrWhiteSpace(model.ContractorName) ? null : model.ContractorName.Trim();
            var contractorNip = string.IsNullOrWhiteSpace(model.ContractorNip) ? null : model.ContractorNip.Trim();
            var contractorAddress = string.IsNullOrWhiteSpace(model.ContractorAddress) ? null : model.ContractorAddress.Trim();
            var returnReason = string.IsNullOrWhiteSpace(model.ReturnReason) ? "-" : model.ReturnReason.Trim();
            // Any method other than Card prints the cash label.
            var returnMethod = model.ReturnMethod == ReturnPrintModel.ReturnPaymentMethod.Card ? "KARTA" : "GOTÓWKA";
            IList<ReturnPrintModel.ReturnPrintItem> items = model.Items ?? new List<ReturnPrintModel.ReturnPrintItem>();
            // Items, or values, that are null count as 0 in the total. The total is printed twice
            // below, as the sum and as the settlement amount.
            var total = items.Sum(x => x?.Value ?? 0m);
            var hasContractor = !string.IsNullOrWhiteSpace(contractorName) || !string.IsNullOrWhiteSpace(contractorNip) || !string.IsNullOrWhiteSpace(contractorAddress);
            // Polish formatting gives two decimals with a comma separator, so 2.5 prints as
            // '2,50'.
            var plCulture = new CultureInfo("pl-PL");

            IFiscalizationResult failed(SendMessageStatus s)
            {
                return new FiscalizationResult(s.RawMessage, new FiscalizationError(s.ErrorCode));
            }

            // Opens form 200. Every following line uses the same form number until the closing
            // '1;200;...' command.
            var ret = SendAndCheckState("0;200;1;0;0;0", "$w", "", true);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            // The title is sent bold and centered.
            ret = PrintNonFiscalLine(200, 0, true, true, false, "ZWROT TOWARU");
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            // Line number 255 with no text is the spacer placed between sections throughout this
            // class.
            ret = PrintNonFiscalLine(200, 255, false, false, false);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            if (hasContractor)
            {
                if (!string.IsNullOrWhiteSpace(contractorName))
                {
                    ret = PrintNonFiscalLine(200, 0, false, true, false, contractorName);
                    if (!ret.IsSuccess)
                    {
                        return failed(ret);
                    }
                }

                if (!string.IsNullOrWhiteSpace(contractorAddress))
                {
                    ret = PrintNonFiscalLine(200, 0, false, true, false, contractorAddress);
                    if (!ret.IsSuccess)
                    {
                        return failed(ret);
                    }
                }

                if (!string.IsNullOrWhiteSpace(contractorNip))
                {
                    ret = PrintNonFiscalLine(200, 0, true, true, false, "NIP: " + contractorNip);
                    if (!ret.IsSuccess)
                    {
                        return failed(ret);
                    }
                }

                ret = PrintNonFiscalLine(200, 255, false, false, false);
                if (!ret.IsSuccess)
                {
                    return failed(ret);
                }
            }

            // Label on the left and value on the right, padded to 60 characters by
            // PrintNonFiscalJustifiedLine.
            ret = PrintNonFiscalJustifiedLine(200, 0, false, "Nr fiskalny:", model.FiscalReceiptNumber);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalJustifiedLine(200, 0, false, "Nr dokumentu:", model.ErpDocumentNumber);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalJustifiedLine(200, 0, false, "Data sprzedaży:", $"{model.SaleDate:yyyy-MM-dd}");
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            // The return date is the local current date, not a field of the model.
            ret = PrintNonFiscalJustifiedLine(200, 0, false, "Data zwrotu:", $"{DateTime.Now:yyyy-MM-dd}");
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            // The label and the reason go on separate lines, so the reason gets the full
            // right-aligned width.
            ret = PrintNonFiscalJustifiedLine(200, 0, false, "Powód zwrotu:", string.Empty);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalJustifiedLine(200, 0, false, string.Empty, returnReason);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalLine(200, 255, false, false, false);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            // Separators use line number 254 through PrintNonFiscalSeparator.
            ret = PrintNonFiscalSeparator(200);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            // An empty item list prints a single notice instead of item rows.
            if (!items.Any())
            {
                ret = PrintNonFiscalJustifiedLine(200, 0, false, "Brak pozycji do zwrotu", "");
                if (!ret.IsSuccess)
                {
                    return failed(ret);
                }
            }
            else
            {
                foreach (var item in items)
                {
                    var code = string.IsNullOrWhiteSpace(item?.Code) ? "-" : item.Code.Trim();
                    var quantity = (item?.Quantity ?? 0m).ToString("N2", plCulture);
                    var price = (item?.Price ?? 0m).ToString("N2", plCulture);
                    var value = (item?.Value ?? 0m).ToString("N2", plCulture);

                    // Each item takes two lines: its code, then 'quantity xprice value' aligned to
                    // the right, for example '1,00 x10,00 10,00'.
                    ret = PrintNonFiscalJustifiedLine(200, 0, false, code, "");
                    if (!ret.IsSuccess)
                    {
                        return failed(ret);
                    }

                    ret = PrintNonFiscalJustifiedLine(200, 0, false, "", quantity + " x" + price + " " + value);
                    if (!ret.IsSuccess)
                    {
                        return failed(ret);
                    }
                }
            }

            ret = PrintNonFiscalSeparator(200);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalLine(200, 255, false, false, false);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalJustifiedLine(200, 0, false, "Suma PLN:", total.ToString("N2", plCulture));
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalJustifiedLine(200, 0, false, "Rozliczenie zwrotu", "");
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalJustifiedLine(200, 0, false, returnMethod, total.ToString("N2", plCulture) + " PLN");
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalSeparator(200);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalJustifiedLine(200, 0, false, "Podpis klienta:", "");
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalLine(200, 255, false, false, false);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            // The dotted line already ends with '\r', and PrintNonFiscalLine adds another.
            ret = PrintNonFiscalLine(200, 0, false, false, false, ".......................................................................\r");
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalJustifiedLine(200, 0, false, "Podpis sprzedawcy:", "");
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalLine(200, 255, false, false, false);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalLine(200, 0, false, false, false, ".......................................................................\r");
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            // Closes form 200. Success is reported only after this step.
            ret = SendAndCheckState("1;200;0;0;0;0", "$w", "", true);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            return new FiscalizationResult();
        }

        /// <summary>
        /// Prints a deposit or withdrawal receipt on form 200 and stops at the first failed step,
        /// leaving the form open.
        /// </summary>
        public IFiscalizationResult PrintPayment(Payment model)
        {
            IFiscalizationResult failed(SendMessageStatus s)
            {
                return new FiscalizationResult(s.RawMessage, new FiscalizationError(s.ErrorCode));
            }

            var ret = SendAndCheckState("0;200;1;0;0;0", "$w", "", true);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            var title = model.Type == PaymentType.Deposit ? "POKWITOWANIE WPŁATY" : "POKWITOWANIE WYPŁATY";
            ret = PrintNonFiscalLine(200, 0, true, true, false, title);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalSeparator(200);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalLine(200, 0, true, true, false, model.Number);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            // The amount has at most two decimals and uses '.' as separator, so 12.5 gives 'PLN
            // 12.5'. Because the line is bold, the padding width is halved to 30.
            ret = PrintNonFiscalJustifiedLine(200, 0, true, "Kwota:", "PLN " + model.PaymentValue.ToString("0.##").Replace(',', '.'));
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalJustifiedLine(200, 0, false, "Opis:", model.Description);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            // Closes the form with four parameters, unlike the six used to open it.
            ret = SendAndCheckState("1;200;0;0", "$w", "", true);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            return new FiscalizationResult();
        }

        /// <summary>
        /// Prints a gift card on form 180, using fixed line slots 4 and 17 for the card number and
        /// the value.
        /// </summary>
        public IFiscalizationResult PrintGiftCard(GiftCard model)
        {
            IFiscalizationResult failed(SendMessageStatus s)
            {
                return new FiscalizationResult(s.RawMessage, new FiscalizationError(s.ErrorCode));
            }

            var ret = SendAndCheckState("0;180;0;0;0", "$w", "", true);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = PrintNonFiscalLine(180, 4, false, false, false, model.CardNumber);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            // The value uses the current culture's default formatting.
            ret = PrintNonFiscalLine(180, 17, false, false, false, model.Value.ToString());
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            ret = SendAndCheckState("1;180;0;0", "$w", "", true);
            if (!ret.IsSuccess)
            {
                return failed(ret);
            }

            return new FiscalizationResult();
        }

        /// <summary>
        /// Prints the customer copy of a card terminal payment on form 200. The results of the
        /// individual sends are not inspected, and the method returns a result without error in
        /// every case.
        /// </summary>
        public IFiscalizationResult PrintTerminalPaymentClient(TerminalPaymentDetails model)
        {
            SendAndCheckState("0;200;1;0;0;0", "$w", "", true);
            PrintTerminalPaymentHeader(model);
            PrintNonFiscalLine(200, 0, false, true, false, "RACHUNEK DLA KLIENTA\r");

            // Approved transactions print a verification line chosen by the authorization method.
            // A non-approved magstripe signature transaction that has an authorization code gets a
            // void notice. Anything else prints the refusal line.
            if (model.TransactionResult == TransactionResult.Approved)
            {
                if (model.AuthorizationMethod == AuthorizationMethod.Pin)
                {
                    PrintTerminalPinVerification(model);
                }
                else if (model.AuthorizationMethod == AuthorizationMethod.NoCvm)
                {
                    PrintNonFiscalLine(200, 0, false, true, false, "PODPIS NIEWYMAGANY\r");
                }
                else if (model.AuthorizationMethod == AuthorizationMethod.Signature)
                {
                    // Multicard terminals print a verification line instead of a signature area.
                    if (model.TerminalType == TerminalType.Multicard)
                    {
                        PrintNonFiscalLine(200, 0, false, true, false, "Zweryfikowano\r");
                    }
                    else
                    {
                        PrintNonFiscalLine(200, 255, false, false, false);
                        PrintNonFiscalLine(200, 255, false, false, false);
                        PrintNonFiscalLine(200, 0, false, true, false, "..........................................\r");
                        PrintNonFiscalLine(200, 0, false, true, false, "Podpis posiadacza karty\r");
                    }
                }
            }
            else if (model.CardReaderType == CardReaderType.Magstripe && model.AuthorizationMethod == AuthorizationMethod.Signature && !string.IsNullOrEmpty(model.AuthorizationCode))
            {
                PrintNonFiscalLine(200, 0, false, true, false, "Transakcja unieważniona\r");
            }
            else
            {
                PrintNonFiscalLine(200, 0, true, true, false, "ODMOWA\r");
            }

            PrintNonFiscalLine(200, 255, false, false, false);
            PrintTerminalPaymentAuthorizationDetails(model);
            PrintTerminalPaymentFooter(model);
            SendAndCheckState("1;200;0;0", "$w", "", true);

            return new FiscalizationResult();
        }

        /// <summary>
        /// Prints the merchant copy. When printSecondPayment is set on a non-Multicard terminal,
        /// only a declined signature transaction is printed; every other case returns success
        /// without printing anything.
        /// </summary>
        public IFiscalizationResult PrintTerminalPaymentSeller(TerminalPaymentDetails model, bool printSecondPayment)
        {
            if (model.TerminalType != TerminalType.Multicard && printSecondPayment
                && (model.TransactionResult != TransactionResult.Declined || model.AuthorizationMethod != AuthorizationMethod.Signature))
            {
                return new FiscalizationResult();
            }

            SendAndCheckState("0;200;1;0;0;0", "$w", "", true);
            PrintTerminalPaymentHeader(model);

            // Refunds ask to credit the account, and sales ask to debit it.
            var accountLine = model.IsRefund ? "Proszę uznać mój rachunek" : "Proszę obciążyć mój rachunek";

            if (model.TransactionResult == TransactionResult.Approved)
            {
                if (model.AuthorizationMethod == AuthorizationMethod.Pin)
                {
                    PrintTerminalPinVerification(model);
                }
                else if (model.AuthorizationMethod == AuthorizationMethod.NoCvm)
                {
                    PrintNonFiscalLine(200, 0, false, true, false, "PODPIS NIEWYMAGANY\r");
                    // For No-CVM transactions, a sale prints the debit line, while a refund prints
                    // the credit line only when there is no Blik reference code.
                    if (!model.IsRefund)
                    {
                        PrintNonFiscalLine(200, 0, false, true, false, "PROSZĘ OBCIĄŻYĆ MÓJ RACHUNEK\r");
                    }
                    else if (string.IsNullOrEmpty(model.BlikReferenceCode))
                    {
                        PrintNonFiscalLine(200, 0, false, true, false, "PROSZĘ UZNAĆ MÓJ RACHUNEK\r");
                    }
                }
                else if (model.AuthorizationMethod == AuthorizationMethod.Signature)
                {
                    PrintNonFiscalLine(200, 0, false, true, false, accountLine);
                    PrintNonFiscalLine(200, 255, false, false, false);
                    PrintNonFiscalLine(200, 255, false, false, false);
                    PrintNonFiscalLine(200, 0, false, true, false, "..........................................\r");
                    PrintNonFiscalLine(200, 0, false, true, false, "Podpis posiadacza karty\r");
                }
            }
            else if (model.AuthorizationMethod == AuthorizationMethod.Signature && !string.IsNullOrEmpty(model.AuthorizationCode))
            {
                // Declined signature transactions with an authorization code: the first copy gets
                // a signature area, and the second copy gets a void notice, with the debit line
                // only for sales.
                if (!printSecondPayment)
                {
                    PrintNonFiscalLine(200, 0, false, true, false, accountLine);
                    PrintNonFiscalLine(200, 255, false, false, false);
                    PrintNonFiscalLine(200, 255, false, false, false);
                    PrintNonFiscalLine(200, 0, false, true, false, "........................................");
                    PrintNonFiscalLine(200, 0, false, true, false, "Podpis posiadacza karty");
                }
                else
                {
                    if (!model.IsRefund)
                    {
                        PrintNonFiscalLine(200, 0, false, true, false, accountLine);
                    }

                    PrintNonFiscalLine(200, 0, false, true, false, "Transakcja unieważniona");
                }
            }
            else
            {
                PrintNonFiscalLine(200, 0, true, true, false, "ODMOWA");
            }

            PrintNonFiscalLine(200, 255, false, false, false);
            PrintTerminalPaymentAuthorizationDetails(model);
            PrintTerminalPaymentFooter(model);
            SendAndCheckState("1;200;0;0", "$w", "", true);

            return new FiscalizationResult();
        }

        /// <summary>
        /// Prints the terminal's end-of-day report on form 200. Any exception raised while printing
        /// is caught, and the method returns a result without error in every case.
        /// </summary>
        public IFiscalizationResult TerminalDailyReport(TerminalDailyRaportData terminalDailyRaportData)
        {
            try
            {
                var plCulture = new CultureInfo("pl-PL");

                SendAndCheckState("0;200;1;0;0;0", "$w", "", true);
                PrintNonFiscalLine(200, 0, true, true, false, "ZAMKNIĘCIE DNIA\r");

                // When all ten quantities are zero, a short no-transactions layout is printed
                // instead of the table.
                if (terminalDailyRaportData.SalesQuantity == 0
                    && terminalDailyRaportData.SalesVoidsQuantity == 0
                    && terminalDailyRaportData.RefundsQuantity == 0
                    && terminalDailyRaportData.RefundsVoidsQuantity == 0
                    && terminalDailyRaportData.CompletionsQuantity == 0
                    && terminalDailyRaportData.CompletionsVoidsQuantity == 0
                    && terminalDailyRaportData.TotalQuantity == 0
                    && terminalDailyRaportData.PreAuthQuantity == 0
                    && terminalDailyRaportData.IncPreAuthQuantity == 0
                    && terminalDailyRaportData.PreAuthVoidQuantity == 0)
                {
                    PrintNonFiscalLine(200, 255, false, false, false);
                    PrintNonFiscalLine(200, 0, false, true, false, "Brak Transakcji do Rozliczenia\r");
                    PrintNonFiscalLine(200, 0, false, true, false, "Terminal Gotowy do Pracy\r");
                    PrintNonFiscalLine(200, 255, false, false, false);
                    PrintNonFiscalLine(200, 0, false, true, false, "SALDA UZGODNIONE\r");
                    PrintNonFiscalLine(200, 0, false, true, false, "PROSIMY ZACHOWAĆ WYDRUK\r");
                }
                else
                {
                    // Table rows use DailyReportFormatLine with width 56: the label on the left,
                    // the quantity centered and the amount on the right.
                    PrintNonFiscalLine(200, 0, false, true, false, "OD RACH NR: " + terminalDailyRaportData.NumberOfFirstTransaction + " DO RACH NR: " + terminalDailyRaportData.NumberOfLastTransaction + "\r");
                    PrintNonFiscalLine(200, 0, true, true, false, "WYSYŁKA OK\r");
                    PrintNonFiscalLine(200, 0, false, false, false, "\r");
                    PrintNonFiscalLine(200, 0, true, false, false, terminalDailyRaportData.SummaryText + "\r");
                    PrintNonFiscalLine(200, 0, false, false, false, "\r");
                    PrintNonFiscalLine(200, 0, false, true, false, DailyReportFormatLine("", "ILOŚĆ", "KWOTA"));
                    PrintNonFiscalLine(200, 0, false, true, false, DailyReportFormatLine(terminalDailyRaportData.SalesText, terminalDailyRaportData.SalesQuantity.ToString(), terminalDailyRaportData.SalesValue.ToString("N2", plCulture) + " PLN"));
                    PrintNonFiscalLine(200, 0, false, true, false, DailyReportFormatLine(terminalDailyRaportData.SalesVoidsText, terminalDailyRaportData.SalesVoidsQuantity.ToString(), terminalDailyRaportData.SalesVoidsValue.ToString("N2", plCulture) + " PLN"));
                    PrintNonFiscalLine(200, 0, false, true, false, DailyReportFormatLine(terminalDailyRaportData.RefundsText, terminalDailyRaportData.RefundsQuantity.ToString(), terminalDailyRaportData.RefundsValue.ToString("N2", plCulture) + " PLN"));
                    PrintNonFiscalLine(200, 0, false, true, false, DailyReportFormatLine(terminalDailyRaportData.RefundsVoidsText, terminalDailyRaportData.RefundsVoidsQuantity.ToString(), terminalDailyRaportData.RefundsVoidsValue.ToString("N2", plCulture) + " PLN"));
                    PrintNonFiscalLine(200, 0, false, true, false, DailyReportFormatLine(terminalDailyRaportData.CompletionsText, terminalDailyRaportData.CompletionsQuantity.ToString(), terminalDailyRaportData.CompletionsValue.ToString("N2", plCulture) + " PLN"));
                    PrintNonFiscalLine(200, 0, false, true, false, DailyReportFormatLine(terminalDailyRaportData.CompletionsVoidsText, terminalDailyRaportData.CompletionsVoidsQuantity.ToString(), terminalDailyRaportData.CompletionsVoidsValue.ToString("N2", plCulture) + " PLN"));
                    PrintNonFiscalLine(200, 0, false, false, false, "\r");
                    PrintNonFiscalLine(200, 0, false, true, false, DailyReportFormatLine(terminalDailyRaportData.TotalText, terminalDailyRaportData.TotalQuantity.ToString(), terminalDailyRaportData.TotalValue.ToString("N2", plCulture) + " PLN"));
                    PrintNonFiscalLine(200, 0, false, false, false, "\r");
                    PrintNonFiscalLine(200, 0, false, true, false, DailyReportFormatLine(terminalDailyRaportData.PreAuthText, terminalDailyRaportData.PreAuthQuantity.ToString(), terminalDailyRaportData.PreAuthValue.ToString("N2", plCulture) + " PLN"));
                    PrintNonFiscalLine(200, 0, false, true, false, DailyReportFormatLine(terminalDailyRaportData.IncPreAuthText, terminalDailyRaportData.IncPreAuthQuantity.ToString(), terminalDailyRaportData.IncPreAuthValue.ToString("N2", plCulture) + " PLN"));
                    PrintNonFiscalLine(200, 0, false, true, false, DailyReportFormatLine(terminalDailyRaportData.PreAuthVoidText, terminalDailyRaportData.PreAuthVoidQuantity.ToString(), terminalDailyRaportData.PreAuthVoidValue.ToString("N2", plCulture) + " PLN"));
                    PrintNonFiscalLine(200, 0, false, true, false, "\r");
                    PrintNonFiscalLine(200, 0, true, true, false, "WYSYŁKA OK\r");
                    PrintNonFiscalLine(200, 0, false, true, false, "\r");
                    PrintNonFiscalLine(200, 0, false, true, false, "SALDA UZGODNIONE\r");
                    PrintNonFiscalLine(200, 0, false, true, false, "PROSIMY ZACHOWAĆ WYDRUK\r");
                }

                SendAndCheckState("1;200;0;0", "$w", "", true);
            }
            catch (Exception)
            {
            }

            return new FiscalizationResult();
        }

        /// <summary>
        /// A Blik entered code of exactly 9 characters prints the password-accepted line.
        /// Otherwise, including null or other lengths, the PIN-verified line is printed.
        /// </summary>
        private void PrintTerminalPinVerification(TerminalPaymentDetails model)
        {
            if (!string.IsNullOrEmpty(model.BlikEnteredCode) && model.BlikEnteredCode.Length == 9)
            {
                PrintNonFiscalLine(200, 0, true, true, false, "HASŁO PRAWIDŁOWE\r");
            }
            else
            {
                PrintNonFiscalLine(200, 0, true, true, false, "ZWERYFIKOWANO KOD PIN\r");
            }
        }

        /// <summary>
        /// Prints the authorization code, the Blik reference data and the EMV cryptogram or
        /// counter, each only when its own conditions hold.
        /// </summary>
        private void PrintTerminalPaymentAuthorizationDetails(TerminalPaymentDetails model)
        {
            // The authorization code is skipped only for declined chip (ICC) transactions.
            if (!string.IsNullOrEmpty(model.AuthorizationCode)
                && (model.TransactionResult != TransactionResult.Declined || model.CardReaderType != CardReaderType.ICC))
            {
                PrintNonFiscalLine(200, 0, false, false, false, $"KOD AUTORYZACYJNY: ({model.PrintingIndicator}) {model.AuthorizationCode}\r");
            }

            if (!string.IsNullOrEmpty(model.BlikReferenceCode))
            {
                PrintNonFiscalLine(200, 0, false, false, false, "KOD REFERENCYJNY: " + model.BlikReferenceCode + "\r");
                if (model.TerminalType == TerminalType.Standard && !model.IsRefund)
                {
                    PrintNonFiscalLine(200, 0, false, false, false, "Operator: " + model.OperatorName);
                }
                else if (model.TerminalType == TerminalType.Multicard)
                {
                    if (!string.IsNullOrEmpty(model.AuthorizationMessageNumber))
                    {
                        PrintNonFiscalLine(200, 0, false, false, false, "Tender: " + model.AuthorizationMessageNumber);
                    }

                    if (!string.IsNullOrEmpty(model.TransactionReferenceNumber))
                    {
                        PrintNonFiscalLine(200, 0, false, false, false, "Nr ref. transakcji: " + model.TransactionReferenceNumber);
                    }
                }
            }

            // Approved sales show ARQC when a chip cryptogram exists. Otherwise they show the
            // transaction counter for non-magstripe, non-Blik cards with a positive counter.
            // Declined or refund transactions show AAC for chip cards, or for contactless cards
            // that have a cryptogram.
            if (model.TransactionResult == TransactionResult.Approved && !model.IsRefund)
            {
                if (model.CardReaderType == CardReaderType.ICC && !string.IsNullOrEmpty(model.EmvTransactionCryptogram))
                {
                    PrintNonFiscalLine(200, 0, false, false, false, "ARQC: " + model.EmvTransactionCryptogram + "\r");
                }
                else if (model.CardReaderType != CardReaderType.Magstripe && !model.CardBrandName.ToLower().Contains("blik") && model.EmvCardTransactionCounter > 0)
                {
                    PrintNonFiscalLine(200, 0, false, false, false, $"TC: {model.EmvCardTransactionCounter}\r");
                }
            }
            else if (model.TransactionResult == TransactionResult.Declined || model.IsRefund)
            {
                if (model.CardReaderType == CardReaderType.ICC || (model.CardReaderType == CardReaderType.CTLS && !string.IsNullOrEmpty(model.EmvTransactionCryptogram)))
                {
                    PrintNonFiscalLine(200, 0, false, false, false, "AAC: " + model.EmvTransactionCryptogram + "\r");
                }
            }
        }

        /// <summary>
        /// Sends one '$w' line command on an already open form. Each text is followed by '\r', so
        /// ('A', 'B') gives 'A\rB\r', and no texts give an empty text. The wire order is print
        /// number; line number; bold; inverted; 0; centered; 0, so inverted comes before centered,
        /// unlike in the argument list.
        /// </summary>
        private SendMessageStatus PrintNonFiscalLine(int printNumber, int lineNumber, bool bold, bool centered, bool inverted, params string[] parameters)
        {
            string s = parameters?.Aggregate("", (current, next) => current + next + "\r") ?? "";
            var ret = SendAndCheckState($"{printNumber};{lineNumber};{(bold ? 1 : 0)};{(inverted ? 1 : 0)};0;{(centered ? 1 : 0)};0", "$w", s, true);

                return ret;
        }

        /// <summary>
        /// Pads between left and right so the text fills normalLineWidth, or half of it when bold.
        /// For example, bold 'Kwota:' (6) with 'PLN 12.5' (8) gets 30 - 14 = 16 spaces. Longer
        /// texts get no spaces and are not cut, and a trailing '\r' in right counts toward the
        /// width.
        /// </summary>
        private SendMessageStatus PrintNonFiscalJustifiedLine(int printNumber, int lineNumber, bool bold, string left, string right, int normalLineWidth = 60)
        {
            var middle = new string(' ', Math.Max(0, (bold ? normalLineWidth / 2 : normalLineWidth) - left.Count() - right.Count()));
            var text = left + middle + right;

            return PrintNonFiscalLine(printNumber, lineNumber, bold, false, false, text);
        }

            /// <summary>
            /// Builds a fixed-width line from three texts. The center text starts at (width -
            /// length) / 2, and the right text ends at the last column. Left is cut at the center
            /// start, and later writes overwrite earlier ones. With width 56, ('', 'ILOŚĆ',
            /// 'KWOTA') puts 'ILOŚĆ' at column 25 and 'KWOTA' at column 51.
            /// </summary>
            private static string DailyReportFormatLine(string left, string center, string right, int width = 56)
        {
            var centerPos = (width - center.Length) / 2;
            var rightPos = width - right.Length;

            var line = new string(' ', width).ToCharArray();

            for (int i = 0; i < left.Length && i < centerPos; i++)
                line[i] = left[i];

            for (int i = 0; i < center.Length && centerPos + i < width; i++)
                line[centerPos + i] = center[i];

            for (int i = 0; i < right.Length && rightPos + i < width; i++)
                line[rightPos + i] = right[i];

            return new string(line);
        }

        /// <summary>
        /// Without both a KSeF number and a date, returns a fixed two-line notice. Otherwise it
        /// returns 'KSeF: number' and 'Data KSeF: yyyy-MM-dd' on two lines, cut to 512 characters.
        /// The date is formatted in the offset's own date, not converted to local time.
        /// </summary>
        private static string BuildKsefInfo(string ksefNumber, DateTimeOffset? ksefDate)
        {
            var hasKsefNumber = !string.IsNullOrWhiteSpace(ksefNumber);
            var hasKsefDate = ksefDate.HasValue;

            if (!hasKsefNumber || !hasKsefDate)
            {
                return "POTWIERDZENIE TRANSAKCJI\nDOKUMENT JESZCZE NIE JEST W KSeF";
            }

            var number = ksefNumber.Trim();
            var date = ksefDate.Value.ToString("yyyy-MM-dd");
            var text = "KSeF: " + number + "\nData KSeF: " + date;
            if (text.Length > 512)
            {
                return text.Substring(0, 512);
            }

            return text;
        }

        /// <summary>
        /// Joins the KSeF text and the split-payment note with '\n', skips blank entries, and cuts
        /// the result to 512 characters. With both flags off, it returns an empty string.
        /// </summary>
        private static string BuildInvoiceAdditionalInfo(string ksefNumber, DateTimeOffset? ksefDate, bool printKsefInfo, bool splitPayment)
        {
            var lines = new List<string>();
            if (printKsefInfo)
            {
                lines.Add(BuildKsefInfo(ksefNumber, ksefDate));
            }
            if (splitPayment)
            {
                lines.Add(SplitPaymentMessage);
            }

            var text = string.Join("\n", lines.Where(x => !string.IsNullOrWhiteSpace(x)));
            if (text.Length > 512)
            {
                return text.Substring(0, 512);
            }

            return text;
        }

        /// <summary>
        /// Prints the header block shared by the customer and merchant copies. The sends are not
        /// checked, and the returned result never carries an error.
        /// </summary>
        private IFiscalizationResult PrintTerminalPaymentHeader(TerminalPaymentDetails model)
        {
            // A null expiry date leaves both parts empty, so the expiry line ends in just '/'.
            var cardExpiryMonth = model.CardExpiryDate?.Month.ToString("00");
            var cardExpiryYear = model.CardExpiryDate?.Year.ToString("0000").Substring(2);

            this.PrintNonFiscalLine(200, 0, false, false, false, @"POS ID: " + model.TerminalId + "\r");

            if (model.TerminalType == TerminalType.Multicard && !string.IsNullOrEmpty(model.PTID))
            {
                this.PrintNonFiscalLine(200, 0, false, false, false, @"PTID: " + model.PTID + "\r");
            }

            if (!string.IsNullOrEmpty(model.Mid))
            {
                this.PrintNonFiscalLine(200, 0, false, false, false, @"MID: " + model.Mid + "\r");
            }

            // Without a Blik code, the masked card number is printed with the expiry on the right.
            // With a Blik code, the masked number is printed alone, and only for sales.
            if (string.IsNullOrEmpty(model.BlikEnteredCode))
            {
                this.PrintNonFiscalJustifiedLine(200, 0, false, (model.MaskedCardNumber ?? ""), "Ważna do: " + cardExpiryMonth + "/" + cardExpiryYear + "\r");
            }
            else if (!string.IsNullOrWhiteSpace(model.MaskedCardNumber) && !model.IsRefund)
            {
                this.PrintNonFiscalLine(200, 0, false, false, false, model.MaskedCardNumber + "\r");
            }

            if (model.CardReaderType == CardReaderType.ICC || model.CardReaderType == CardReaderType.CTLS)
            {
                this.PrintNonFiscalLine(200, 0, false, false, false, @"AID: " + model.EmvApplicationId + "\r");
            }

            if (model.TerminalType == TerminalType.Multicard && !string.IsNullOrEmpty(model.PanSeq))
            {
                this.PrintNonFiscalLine(200, 0, false, false, false, @"PAN seq: " + model.PanSeq + "\r");
            }

            if (model.TerminalType == TerminalType.Multicard && !string.IsNullOrEmpty(model.PreferredName))
            {
                this.PrintNonFiscalLine(200, 0, false, false, false, @"Pref. nazwa: " + model.PreferredName + "\r");
            }

            // Without a Blik code, the reader type is printed in parentheses as the character
            // whose code equals the enum value.
            string blikCodeValue = string.IsNullOrEmpty(model.BlikEnteredCode) ? $"({(char)model.CardReaderType})" : model.BlikEnteredCode;
            this.PrintNonFiscalLine(200, 0, false, false, false, model.CardBrandName + " " + blikCodeValue + "\r");
            if (model.TerminalType == TerminalType.Multicard && !string.IsNullOrEmpty(model.CardReaderTypeString))
            {
                this.PrintNonFiscalLine(200, 0, false, false, false, @"Tryb wprowadzania: " + model.CardReaderTypeString + "\r");
            }

            this.PrintNonFiscalLine(200, 0, true, true, false, (model.IsRefund ? "ZWROT" : "SPRZEDAŻ") + "\r");

            if (model.TerminalType == TerminalType.Multicard && !string.IsNullOrEmpty(model.CurrencyRateString))
            {
                this.PrintNonFiscalJustifiedLine(200, 0, true, "Kurs: ", model.CurrencyRateString + "\r");
            }

            // ValuePLN is divided by 100 before being formatted with two decimals in Polish
            // culture.
            this.PrintNonFiscalJustifiedLine(200, 0, true, "Kwota: ", (model.ValuePLN / 100).ToString("N2", new CultureInfo("pl-PL")) + " " + model.TransactionCurrency + "\r");

            return new FiscalizationResult();
        }

        /// <summary>
        /// Prints the spacer, the date and time, and two closing lines. The date uses the current
        /// culture's short date format.
        /// </summary>
        private IFiscalizationResult PrintTerminalPaymentFooter(TerminalPaymentDetails model)
        {
            this.PrintNonFiscalLine(200, 255, false, false, false);
            this.PrintNonFiscalJustifiedLine(200, 0, false, "DATA: " + model.TransactionDate.Date.ToShortDateString(), "GODZINA: " + model.TransactionTime + "\r");
            this.PrintNonFiscalLine(200, 0, false, true, false, "DZIĘKUJEMY ZA UŻYCIE KARTY\r");
            this.PrintNonFiscalLine(200, 0, false, true, false, "PROSIMY ZACHOWAĆ RACHUNEK\r");

            return new FiscalizationResult();
        }

        /// <summary>
        /// Line number 254 with no text serves as the separator in the non-fiscal printouts here.
        /// </summary>
        private SendMessageStatus PrintNonFiscalSeparator(int printNumber)
        {
            return SendAndCheckState($"{printNumber};254;0;0;0;0;0", "$w", string.Empty, true);
        }

            /// <summary>
            /// Issues a fiscal receipt: the '$h' header, the '$l' lines, the returnable packages,
            /// the '$b' payments, the closing '$y', and for split payment some extra footer lines.
            /// Argument checks throw before anything is sent. A failure up to and including '$y'
            /// cancels the transaction.
            /// </summary>
            public IFiscalizationResult<CountersStatus> PrintReceipt(Receipt model)
        {
            if (model.Lines == null)
            {
                throw new ArgumentException("Wiersze są wymagane", "model");
            }

            if (model.Payments == null)
            {
                throw new ArgumentException("Formy płatności są wymagane", "model");
            }

            if (model.Lines.Count > 255)
            {
                throw new ArgumentOutOfRangeException("model", "Liczba linii paragonu nie może być większa niż 256.");
            }

            // Only per-line discounts are supported, through SendReceiptLine.
            if (model.DiscountMarkup != null)
            {
                throw new NotSupportedException("Rabaty do paragonu nie są obsługiwane.");
            }

            SendMessageStatus ret;
            // The header depends on the buyer identifier. With none, only the line count is sent.
            // A PESEL uses type 3 and any other identifier type 1, with the identifier value as
            // text.
            if (model.ContractorIdentifier == null)
            {
                ret = SendAndCheckState($"{model.Lines.Count}", "$h", "", true);
            }
            else if (model.ContractorIdentifier is PeselIdentifier)
            {
                ret = SendAndCheckState($"{model.Lines.Count};0;0;3;0", "$h", model.ContractorIdentifier.Value + "\r", true);
            }
            else
            {
                ret = SendAndCheckState($"{model.Lines.Count};0;0;1;0", "$h", model.ContractorIdentifier.Value + "\r", true);
            }

            if (!ret.IsSuccess)
            {
                return cancelAndReturn(ret);
            }

            int number = 1;
            foreach (var item in model.Lines)
            {
                ret = SendReceiptLine(number++, item);

                if (!ret.IsSuccess)
                {
                    return cancelAndReturn(ret);
                }
            }

            // ReturnablePackages must be non-null, though it may be empty. Each package is sent as
            // value/name followed by its quantity.
            foreach (var item in model.ReturnablePackages)
            {
                ret = SendAndCheckState("6", "$d", $"{item.Value.ToDecimalString()}/{item.PackageName}/\r{item.Quantity}\r", true);
                if (!ret.IsSuccess)
                {
                    return cancelAndReturn(ret);
                }
            }

            // Every payment is registered separately with its type code, value and name before the
            // closing command.
            foreach (var item in model.Payments)
            {
                ret = SendAndCheckState($"1;{item.PaymentMethod.ToNovitusPaymentType()}", "$b", $"{item.PaymentValue.ToDecimalString()}/{item.PaymentMethodName}\r", true);
                if (!ret.IsSuccess)
                {
                    return cancelAndReturn(ret);
                }
            }

            // Overpayment becomes change. Paying 100.00 against a total of 87.50 gives cashBack
            // 12.50, cash 12.50 and isCashBack 1, while paying 80.00 gives cash 0 and isCashBack
            // 0. Only the split-payment closing uses these two values.
            var totalPaymentValue = model.Payments.Sum(x => x.PaymentValue);
            var receiptTotalValue = model.CalculateValueToPay();
            var cashBack = totalPaymentValue - receiptTotalValue;
            var cash = cashBack > 0 ? cashBack : 0;
            var isCashBack = cashBack > 0 ? 1 : 0;
            #region mach new logic to cancel and return
            // Works as in PrintInvoice: it cancels, ignores the cancel result and returns the
            // failed step.
            IFiscalizationResult<CountersStatus> cancelAndReturn(SendMessageStatus s)
            {
                CancelTransaction();
                return s.ToFiscalizationResult<CountersStatus>(null);
            }
            #endregion
            #region fiskalization logic
            #region logic without split payment
            if (model.SplitPayment == false)
            {
                #region fiskalization parameters
                #region fiskalization technical parameters
                // Non-cash payments are listed one by one in the closing command. Cash is summed
                // into one value and signalled by the isEnoughCashPayment flag.
                var items = model.Payments.Where(x => x.PaymentMethod != PaymentMethod.Cash).ToList();
                var enoughPayments = items.Count;
                var isEnoughCashPayment = model.Payments.Any(x => x.PaymentMethod == PaymentMethod.Cash) ? 1 : 0;
                #endregion fiskalization technica parameters
                #region payment values in fiscal device naming format
                var cashPayment = model.Payments.Where(x => x.PaymentMethod == PaymentMethod.Cash).Sum(x => x.PaymentValue);
                // Types are joined with ';' and the trailing one is removed below, so types x and
                // y give 'x;y'. Names end with '\r' and values with '/'.
                var paymentsTypes = items.Select(x => x.PaymentMethod.ToNovitusPaymentType()).Aggregate("", (current, next) => current + next.ToString() + ";") ?? "";

                var paymentsNames = items.Select(x => x.PaymentMethodName).Aggregate("", (current, next) => current + next + "\r") ?? "";
                var payments = items.Select(x => x.PaymentValue.ToDecimalString()).Aggregate("", (current, next) => current + next + "/") ?? "";
                #endregion payment values in fiscal device naming format
                #region remaining fiskalization parameters
                // The ninth parameter is the number of non-cash payments and the eleventh is the
                // cash flag. For example, one card plus some cash gives '...;1;0;1' followed by
                // ';' and the card's type code.
                var payment = $"0;0;1;0;0;0;0;0;{enoughPayments};0;{isEnoughCashPayment}";
                if (!string.IsNullOrEmpty(paymentsTypes))
                {
                    payment += ";" + paymentsTypes.TrimEnd(';');
                }

                // The text carries the non-cash names, then the receipt total, two zero fields,
                // the cash sum, each non-cash value and a closing zero field.
                var paymentNames = $"\r\r\r{paymentsNames}{receiptTotalValue.ToDecimalString()}/0.00/0.00/{cashPayment.ToDecimalString()}/{payments}0.00/";
                #endregion remaining fiskalization parameters
                #endregion fiskalization parameters
                ret = SendAndCheckState(payment, "$y", paymentNames, true);
            }
            #endregion logic without split payment
            #region logic with split payment
            else
            {
                // Split payment closes with one command carrying the total, the sum of all
                // payments and the change, without listing payment types.
                ret = SendAndCheckState($"0;3;0;0;0;0;0;0;0;{isCashBack};1", "$y", $"\r\r\r{receiptTotalValue.ToDecimalString()}/0/0/{totalPaymentValue.ToDecimalString()}/{cash.ToDecimalString()}/0/0/", true);
            }
            #endregion logic with split payment
            if (!ret.IsSuccess)
            {
                return cancelAndReturn(ret);
            }

            // The receipt is already closed at this point, so failures no longer call
            // CancelTransaction. '28;0' is still sent after a failed footer line, before
            // returning.
            if (model.SplitPayment)
            {
                foreach (var line in SplitPaymentReceiptFooterLines)
                {
                    ret = SendAndCheckState($"20;{AdditionalReceiptFooterDescriptionLine}", "$z", $"{line}\r", true);
                    if (!ret.IsSuccess)
                    {
                        SendAndCheckState("28;0", "$z", string.Empty, true);
                        return ret.ToFiscalizationResult<CountersStatus>(null);
                    }
                }

				ret = SendAndCheckState("28;0", "$z", string.Empty, true);
				if (!ret.IsSuccess)
				{
					return ret.ToFiscalizationResult<CountersStatus>(null);
				}
			}
			#endregion fiskalization logic

            // The receipt has been issued, so an unreadable status leaves the number at 0 instead
            // of failing.
            var status = GetExtendedStatus();
            return new FiscalizationResult<CountersStatus>(null, new CountersStatus()
            {
                IdentificationNumber = uniqueNumber,
                LastReceiptNumber = status?.LastReceiptNumber ?? 0
            });

        }
        /// <summary>
        /// Sends one receipt line. The name is cut to 60 characters, and the quantity has up to
        /// four decimals with '.' as separator (1.5 gives '1.5', 2 gives '2'). Then come the VAT
        /// rate, the unit gross price and the line total price × quantity. A value discount adds
        /// ';1' and a percent discount adds ';2', each with the amount appended. Any other
        /// combination throws NotSupportedException.
        /// </summary>
        private SendMessageStatus SendReceiptLine(int number, ReceiptLine item)
        {
            var name = item.ProductName.Length > 60 ? item.ProductName.Substring(0, 60) : item.ProductName;
            if (item.DiscountMarkup == null)
            {
                return SendAndCheckState($"{number}", "$l", $"{name}\r{item.ProductQuantity.ToString("0.####").Replace(',', '.')}\r{item.VatRate}/{item.PriceGross.ToDecimalString()}/{(item.PriceGross * item.ProductQuantity).ToDecimalString()}/", true);
            }
            else if (item.DiscountMarkup.Type == DiscountType.Discount)
            {
                if (item.DiscountMarkup.PercentAmount == null && item.DiscountMarkup.ValueAmount != null)
                {
                    return SendAndCheckState($"{number};1", "$l", $"{name}\r{item.ProductQuantity.ToString("0.####").Replace(',', '.')}\r{item.VatRate}/{item.PriceGross.ToDecimalString()}/{(item.PriceGross * item.ProductQuantity).ToDecimalString()}/{item.DiscountMarkup.ValueAmount.Value.ToDecimalString()}/", true);
                }
                else if (item.DiscountMarkup.PercentAmount != null && item.DiscountMarkup.ValueAmount == null)
                {
                    return SendAndCheckState($"{number};2", "$l", $"{name}\r{item.ProductQuantity.ToString("0.####").Replace(',', '.')}\r{item.VatRate}/{item.PriceGross.ToDecimalString()}/{(item.PriceGross * item.ProductQuantity).ToDecimalString()}/{item.DiscountMarkup.PercentAmount.Value.ToDecimalString()}/", true);
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Sends parameters + command + texts as one message and classifies the reply. Success
        /// needs a reply that matches ConstRegex.Result, with error code 0 and group 2 containing
        /// the command. A reply with code 0 that echoes a different command fails with ErrorCode 0.
        /// An empty reply or a reply with no match is reported as a failure without passing an
        /// error code.
        /// </summary>
        public SendMessageStatus SendAndCheckState(string parameters, string command, string texts, bool addChecksum = true)
        {
            var cmd = this.encodingService.PrepareMessage(this.encodingService.GetBytes(parameters + command + texts), addChecksum);
            var ret = Send(cmd);

            if (string.IsNullOrEmpty(ret))
            {
                return new SendMessageStatus(false, ret);
            }

            ret = ret.TrimStart((char)27, 'P').TrimEnd((char)27, '\\');
            var match = ConstRegex.Result.Match(ret);
            if (!match.Success)
            {
                return new SendMessageStatus(false, ret);
            }

            var errorCode = Convert.ToInt32(match.Groups[1].Value);
            if (match.Groups[2].Value.Contains(command) && errorCode == 0)
            {
                return new SendMessageStatus(true, ret);
            }

            // A non-zero code is kept so callers can pass it to FiscalizationError.
            return new SendMessageStatus(false, ret, errorCode);
        }

        /// <summary>
        /// Requests the extended status by sending the single DLE2 flag byte and parses the reply
        /// with ConstRegex.ExtStatus. It returns null when there is no reply, no match or fewer
        /// than nine groups. Callers turn null into error 9999, or into a counter of 0 after
        /// printing.
        /// </summary>
        public ExtendedStatus GetExtendedStatus()
        {
            var ret = Send(new[] { ConstFlags.DLE2 });
            if (string.IsNullOrEmpty(ret))
            {
                return null;
            }

            ret = ret.TrimStart((char)27, 'P').TrimEnd((char)27, '\\');
            var match = ConstRegex.ExtStatus.Match(ret);
            if (!match.Success || match.Groups.Count < 9)
            {
                return null;
            }

            var extStates = new ExtendedStatus();
            extStates.LastError = Convert.ToInt32(match.Groups[1].Value);
            extStates.LastPrintNumber = Convert.ToInt32(match.Groups[2].Value);
            extStates.LastReceiptNumber = Convert.ToInt32(match.Groups[3].Value);
            // Groups 4 to 7 are hexadecimal bytes stored in reverse order: groups 4 to 7 holding
            // '01', '02', '03' and '04' give bytes 04, 03, 02, 01.
            extStates.Flags = new byte[] { Convert.ToByte(match.Groups[7].Value, 16), Convert.ToByte(match.Groups[6].Value, 16), Convert.ToByte(match.Groups[5].Value, 16), Convert.ToByte(match.Groups[4].Value, 16) };

            return extStates;
        }

        /// <summary>
        /// Every device exchange in this class goes through here. It returns the communications
        /// service's reply unchanged.
        /// </summary>
        public string Send(byte[] data)
        {
            return comunicationService.SendData(data);
        }

        /// <summary>
        /// Follows the standard dispose pattern. Only a disposing call disposes the communications
        /// service, and repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    comunicationService?.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the PTU letter configured for vatRate. The table is read from the device while
        /// the cache is null, so a read that yields null is retried on the next call. When a rate
        /// is assigned to several letters, the first entry the dictionary yields wins, and an
        /// unknown rate gives null.
        /// </summary>
        public PTU? GetPTU(VatRate vatRate)
        {
			if (vatRates == null)
			{
                vatRates = GetVatRatesList().Result;
			}

			if (vatRates == null || !vatRates.ContainsValue(vatRate))
			{
				return null;
			}

			return vatRates.FirstOrDefault(x => x.Value == vatRate).Key;
		}
    }
}
