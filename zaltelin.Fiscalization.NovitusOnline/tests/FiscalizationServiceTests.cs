/*
 * Checks FiscalizationService against a recording link by comparing the exact text payloads it
 * sends and the results it builds from canned replies. Each test gets a fresh service, and the
 * constructor asserts and clears the start-up payloads, so later assertions see only the payloads
 * of the call under test. Tests steer the link through Answer, which maps a payload to a reply or
 * null, and through Status and Info, which replace the status and information replies. A reply of
 * E followed by a number becomes the error code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using zaltelin.Fiscalization.Abstractions.Enums;
using zaltelin.Fiscalization.Abstractions.Models;
using zaltelin.Fiscalization.NovitusOnline.Models;

namespace zaltelin.Fiscalization.NovitusOnline.Tests
{
    public class FiscalizationServiceTests
    {
        private readonly RecordingLink link = new RecordingLink();
        private readonly FiscalizationService service;

        public FiscalizationServiceTests()
        {
            service = new FiscalizationService(link, PageCoding.Windows1250);
            // Creating the service sends 3#e and then 22#s. The second is the rates request that
            // the unreadable-rates test counts again.
            Assert.Equal(new[] { "3#e", "22#s" }, link.Sent);
            link.Sent.Clear();
        }

        /// <summary>
        /// Every helper line uses letter A, so the payloads always carry A.
        /// </summary>
        private static ReceiptLine Line(string name, decimal quantity, decimal price, DiscountMarkup discount = null) =>
            new ReceiptLine { ProductName = name, ProductQuantity = quantity, PriceGross = price, VatRate = PTU.A, DiscountMarkup = discount };

        /// <summary>
        /// Two lines totalling 24.50: Kawa 2 × 10.00 = 20.00, and Herbata 5.00 less 10% = 4.50. The
        /// payments are whatever the test passes.
        /// </summary>
        private static Receipt Receipt(params ReceiptPayment[] payments) => new Receipt
        {
            Lines = new List<ReceiptLine> { Line("Kawa", 2, 10m), Line("Herbata", 1, 5m, new DiscountMarkup { Type = DiscountType.Discount, PercentAmount = 10m }) },
            Payments = payments.ToList(),
        };

        /// <summary>
        /// The method name doubles as the printed payment name, which is why Cash and Card appear
        /// in the payloads.
        /// </summary>
        private static ReceiptPayment Pay(PaymentMethod method, decimal value) =>
            new ReceiptPayment { PaymentMethod = method, PaymentMethodName = method.ToString(), PaymentValue = value };

        [Fact]
        public void PrintReceipt_SendsHeaderLinesPaymentsAndClose_AndReturnsCounters()
        {
            var result = service.PrintReceipt(Receipt(Pay(PaymentMethod.Cash, 20m), Pay(PaymentMethod.Card, 4.5m)));

            Assert.True(result.Succeded);
            Assert.Equal(5, result.Result.LastReceiptNumber);
            Assert.Equal("ABC12345678", result.Result.IdentificationNumber);
            // Order matters: the header, one payload per line numbered 1 and 2, one per payment,
            // the $y payload carrying 24.50 and the amounts 20.00 and 4.50, and then DLE, whose
            // status reply yields the counters. The discounted line ends with the percent 10.00
            // after its 5.00 price and value.
            Assert.Equal(new[]
            {
                "2$h",
                "1$lKawa\r2\rA/10.00/20.00/",
                "2;2$lHerbata\r1\rA/5.00/5.00/10.00/",
                "1;0$b20.00/Cash\r",
                "1;2$b4.50/Card\r",
                "0;0;1;0;0;0;0;0;1;0;1;2$y\r\r\rCard\r24.50/0.00/0.00/20.00/4.50/0.00/",
                "DLE",
            }, link.Sent);

            // An unreadable status after the receipt is issued still reports it as printed.
            link.Status = "?";
            result = service.PrintReceipt(Receipt(Pay(PaymentMethod.Cash, 30m)));
            Assert.True(result.Succeded);
            // LastReceiptNumber drops to 0 instead of the 5 read from a readable status.
            Assert.Equal(0, result.Result.LastReceiptNumber);
        }

        [Fact]
        public void PrintReceipt_FailedLine_CancelsAndReturnsItsErrorCode()
        {
            // Only the second line's payload fails, with error 7 in the E reply.
            link.Answer = payload => payload.StartsWith("2;2$l") ? "E7;2;2$l" : null;

            var result = service.PrintReceipt(Receipt(Pay(PaymentMethod.Cash, 30m)));

            Assert.False(result.Succeded);
            Assert.Equal(7, result.Error.Code);
            // After a failed line the service sends 0$e, the same payload CancelTransaction sends,
            // so the open receipt is dropped.
            Assert.Equal("0$e", link.Sent.Last());
        }

        [Fact]
        public void PrintReceipt_SplitPayment_SendsTotalPaidAndChange_ThenTheFooterNote()
        {
            var receipt = Receipt(Pay(PaymentMethod.Cash, 30m));
            // With SplitPayment the $y payload changes form: 30.00 paid against 24.50 gives 5.50
            // change.
            receipt.SplitPayment = true;

            Assert.True(service.PrintReceipt(receipt).Succeded);
            Assert.Contains("0;3;0;0;0;0;0;0;0;1;1$y\r\r\r24.50/0/0/30.00/5.50/0/0/", link.Sent);
            // The split-payment note follows as two footer lines, then 28;0$z and the DLE status
            // read.
            Assert.Equal(new[] { "20;33$zMechanizm podzielonej\r", "20;33$zpłatności\r", "28;0$z", "DLE" }, link.Sent.TakeLast(4));
        }

        [Fact]
        public void PrintReceipt_PeselAndOtherIdentifiers()
        {
            var receipt = Receipt(Pay(PaymentMethod.Cash, 30m));
            // A PESEL puts 3 into the fourth header field and a plain ContractorIdentifier puts 1,
            // with the number as the header text.
            receipt.ContractorIdentifier = new PeselIdentifier("90010112345");
            service.PrintReceipt(receipt);
            receipt.ContractorIdentifier = new ContractorIdentifier("5250000000");
            service.PrintReceipt(receipt);

            Assert.Equal(new[] { "2;0;0;3;0$h90010112345\r", "2;0;0;1;0$h5250000000\r" }, link.Sent.Where(s => s.Contains("$h")));
        }

        [Fact]
        public void PrintReceipt_RefusesMoreThan255Lines()
        {
            var receipt = Receipt(Pay(PaymentMethod.Cash, 1m));
            // 256 lines is one past the limit of 255.
            receipt.Lines = Enumerable.Range(0, 256).Select(i => Line("x", 1, 1m)).ToList();

            Assert.Throws<ArgumentOutOfRangeException>(() => service.PrintReceipt(receipt));
            // The check runs before any payload is sent, so nothing reaches the printer.
            Assert.Empty(link.Sent);
        }

        /// <summary>
        /// One line of 100.00 with a 10.00 amount discount, so the invoice totals 90.00. The
        /// contractor has no address.
        /// </summary>
        private static Invoice Invoice(string paymentForm) => new Invoice
        {
            InvoiceNumber = "FV/1/2026",
            Lines = new List<ReceiptLine> { Line("Usługa", 1, 100m, new DiscountMarkup { Type = DiscountType.Discount, ValueAmount = 10m }) },
            Contractor = new InvoiceContractor { ContractorName = "Firma", Identifier = new ContractorIdentifier("5250000000") },
            PaymentForm = paymentForm,
            NonfiscalDataList = new List<string> { "Dziękujemy" },
        };

        [Fact]
        public void PrintInvoice_SendsHeaderInfoLinesAndClose_AndRefusesOtherPaymentForms()
        {
            // A null payment form is printed as gotówka, both in the header and in the @c payload.
            var result = service.PrintInvoice(Invoice(null), printKsefInfo: false);

            Assert.True(result.Succeded);
            Assert.Equal(9, result.Result.LastReceiptNumber);
            // Without address data the header prints the ==brak danych adresowych== placeholder.
            // The non-fiscal text Dziękujemy travels in the closing $e payload with the 90.00
            // totals.
            Assert.Equal(new[]
            {
                "1;1;1;2;0;3;0;0;0;1;0$hFV/1/2026\r==brak danych adresowych==\r5250000000\r\rgotówka\r\r\rFV/1/2026\rFirma\r",
                "0;2;2;0;0;0;0;0;0;0;0;0@c\rgotówka\r\r\r\r\r\rFirma\r",
                "1;1$lUsługa\r1\rA/100.00/100.00/10.00/",
                "1;0;1;0;0;0;1;2;2;0;0;0;0;0;0$e\rDziękujemy\r\r\r\r90.00/90.00/",
                "DLE",
            }, link.Sent);
            // An unrecognised payment form throws, and it still throws after the status turns
            // unreadable, while a valid invoice still succeeds then.
            Assert.Throws<ArgumentOutOfRangeException>(() => service.PrintInvoice(Invoice("INNA")));
            link.Status = "?";
            Assert.True(service.PrintInvoice(Invoice(null), printKsefInfo: false).Succeded);
            Assert.Throws<ArgumentOutOfRangeException>(() => service.PrintInvoice(Invoice("INNE")));
        }

        [Fact]
        public void Reports_CancelAndDrawer_SendTheirCommands()
        {
            Assert.True(service.CancelTransaction().Succeded);
            Assert.True(service.CashStateReport().Succeded);
            Assert.True(service.DailyReport(new DateTime(2024, 3, 5)).Succeded);
            Assert.True(service.OpenDrawer().Succeded);

            // DailyReport writes the two-digit year, month and day of its date into the #r
            // payload.
            Assert.Equal(new[] { "0$e", "23#k\r\r\r", "1;24;3;5#r\r\r", "1$d" }, link.Sent);
        }

        [Fact]
        public void MonthlyReport_CoversTheWholeMonth_DecemberIncluded()
        {
            // Each monthly report spans day 1 to the month's last day: 31 for December and 29 for
            // a leap-year February. The final field is 6 for the fiscal form and 7 with
            // isNotFiscal.
            service.MonthlyReport(new YearMonth(2024, 12));
            service.MonthlyReport(new YearMonth(2024, 2), isNotFiscal: true);

            Assert.Equal(new[] { "24;12;1;24;12;31;6#o\r\r", "24;2;1;24;2;29;7#o\r\r" }, link.Sent);
        }

        [Fact]
        public void DeviceError_IsReturnedWithItsCode()
        {
            // Every payload is answered with an E12 error reply that echoes it.
            link.Answer = payload => "E12;" + payload;

            var result = service.CashStateReport();

            Assert.False(result.Succeded);
            Assert.Equal(12, result.Error.Code);
        }

        [Fact]
        public void GetVatRatesList_ReadsRates_100IsZwAnd101NotUsed_AndGetPTUFindsTheLetter()
        {
            var rates = service.GetVatRatesList().Result;

            // A holds 23%, B 8%, D 0%, E the exempt ZW rate and F NotUsed.
            Assert.Equal(new VatRate(23m), rates[PTU.A]);
            Assert.Equal(new VatRate(0m), rates[PTU.D]);
            Assert.Equal(VatRate.ZW, rates[PTU.E]);
            Assert.Equal(VatRate.NotUsed, rates[PTU.F]);
            // GetPTU compares rates by value, so 8.00m finds B; 7%, which no letter holds, gives
            // null.
            Assert.Equal(PTU.B, service.GetPTU(new VatRate(8.00m)));
            Assert.Equal(PTU.E, service.GetPTU(VatRate.ZW));
            Assert.Null(service.GetPTU(new VatRate(7m)));
            Assert.Equal("ABC12345678", service.GetUniqueNumber().Result);
        }

        [Fact]
        public void GetPTU_UnreadableRates_GiveNoLetter_AndAreAskedForAgain()
        {
            // An unparsable information reply leaves the rates null.
            link.Info = "X";

            Assert.Null(service.GetVatRatesList().Result);
            Assert.Null(service.GetPTU(new VatRate(23m)));
            Assert.Null(service.GetPTU(new VatRate(23m)));
            // One rates request comes from GetVatRatesList and one from each GetPTU call, because
            // a failed read is not kept.
            Assert.Equal(3, link.Sent.Count(s => s == "22#s"));
        }

        [Theory]
        [InlineData("00000000", DeviceStatus.OtherwiseFunctioningController, MechanismStatus.OK)]
        [InlineData("00000306", DeviceStatus.ControllerInMaintenanceMode, MechanismStatus.MechanismError)]
        [InlineData("00000002", DeviceStatus.ControllerIsNotFunctioning, MechanismStatus.PaperCoverIsOpen)]
        [InlineData("00000201", DeviceStatus.PendingUserConfirmation, MechanismStatus.PaperOut)]
        public void StatusFlags_GiveDeviceAndMechanismStatus_InPriorityOrder(string flags, DeviceStatus device, MechanismStatus mechanism)
        {
            // Only the flags field varies. Each row pairs an eight-digit flag string with the
            // device and mechanism status expected from it.
            link.Status = $"S0;9;5;{flags};2026-12-14 10:00";

            Assert.Equal(device, service.GetMainStatus().Result.DeviceStatus);
            Assert.Equal(mechanism, service.GetMechanismStatus().Result);
        }

        [Fact]
        public void GetMainStatus_ReadsFlags_AndUnreadableStatusGives9999()
        {
            // The 5 becomes the last receipt number, and flags 00000401 mean paper running out
            // with a non-empty command queue. The unparsable last field does not stop the read.
            link.Status = "S0;9;5;00000401;x";
            var status = service.GetMainStatus().Result;
            Assert.True(status.PaperRunningOut);
            Assert.False(status.CommandQueueEmpty);
            Assert.Equal(5, service.GetLastReciptNumber().Result);

            link.Status = "?";
            // An unreadable status makes all three status queries fail with code 9999.
            Assert.Equal(9999, service.GetMainStatus().Error.Code);
            Assert.Equal(9999, service.GetLastReciptNumber().Error.Code);
            Assert.Equal(9999, service.GetMechanismStatus().Error.Code);
        }

        [Fact]
        public void PrintPayment_PrintsTheDepositSlip()
        {
            Assert.True(service.PrintPayment(new Payment { Type = PaymentType.Deposit, Number = "KP/1", PaymentValue = 12.5m, Description = "Wpłata" }).Succeded);

            // The deposit slip is printout 200: a 0;200 payload comes first, then the title line,
            // and 1;200 comes last.
            Assert.Equal("0;200;1;0;0;0$w", link.Sent[0]);
            Assert.Equal("200;0;1;0;0;1;0$wPOKWITOWANIE WPŁATY\r", link.Sent[1]);
            // The amount line pads Kwota: with 16 spaces and prints the value as given, 12.5.
            Assert.Contains("200;0;1;0;0;0;0$wKwota:" + new string(' ', 16) + "PLN 12.5\r", link.Sent);
            Assert.Equal("1;200;0;0$w", link.Sent.Last());
        }

        [Fact]
        public void PrintPayment_StopsAtTheFirstFailedLine()
        {
            // Only the line carrying the number KP/1 fails, with code 3.
            link.Answer = payload => payload.Contains("KP/1") ? "E3;200" : null;

            var result = service.PrintPayment(new Payment { Type = PaymentType.Withdrawal, Number = "KP/1", Description = "" });

            Assert.Equal(3, result.Error.Code);
            Assert.Contains("POKWITOWANIE WYPŁATY", link.Sent[1]);
            // The exact count of four payloads shows that printing stops at the failure instead of
            // sending the remaining slip lines.
            Assert.Equal(4, link.Sent.Count);
        }

        [Fact]
        public void PrintGiftCard_PrintsNumberAndValue()
        {
            Assert.True(service.PrintGiftCard(new GiftCard { CardNumber = "GC-1", Value = 50m }).Succeded);

            // Gift cards use printout 200's counterpart 180: the 180;4 and 180;17 payloads carry
            // the number and the value. The expected value text uses the same interpolation, so it
            // follows the current culture.
            Assert.Equal(new[] { "0;180;0;0;0$w", "180;4;0;0;0;0;0$wGC-1\r", $"180;17;0;0;0;0;0$w{50m}\r", "1;180;0;0$w" }, link.Sent);
        }

        [Fact]
        public void PrintCardConfirmation_PrintsPrintout108()
        {
            var model = new CardConfirmation
            {
                Type = ConfirmationType.Payment, CashRegisterNumber = "1", CashierNumber = "7", TransactionNumber = "T1", TID = "TID", MID = "MID",
                CardName = "KARTA", CardNumber = "****1234", CardExpirationDate = new YearMonth(2027, 3), PaymentAmount = 12.5m, AuhtorizationCode = "A1",
            };

            Assert.True(service.PrintCardConfirmation(model).Succeded);
            Assert.Equal("0;108;0;0;0;0$w", link.Sent[0]);
            // The card number is followed by the expiry as 03 and 27, two digits each.
            Assert.Contains("108;8;0;0;0;0;0$w****1234\r03\r27\r", link.Sent);
            // The amount prints with a dot and two decimals.
            Assert.Contains("108;10;1;0;0;0;0$w12.50\r", link.Sent);
            Assert.Contains("108;23;1;0;0;0;0$w", link.Sent);
            Assert.Equal("1;108;0;0$w", link.Sent.Last());
        }

        [Fact]
        public void PrintReturnConfirmation_PrintsItemsAndTotal()
        {
            var model = new ReturnPrintModel
            {
                FiscalReceiptNumber = "P1", ErpDocumentNumber = "ZW/1", SaleDate = new DateTime(2026, 12, 1), ReturnMethod = ReturnPrintModel.ReturnPaymentMethod.Card,
                Items = new List<ReturnPrintModel.ReturnPrintItem> { new ReturnPrintModel.ReturnPrintItem { Code = "K1", Quantity = 2, Price = 10m, Value = 20m } },
            };

            Assert.True(service.PrintReturnConfirmation(model).Succeded);
            // Return items print with comma decimals: quantity 2,00 times price 10,00 gives the
            // value 20,00.
            Assert.Contains(link.Sent, s => s.EndsWith("2,00 x10,00 20,00\r"));
            // Card returns print KARTA on the total line, which ends with the 20,00 PLN total.
            Assert.Contains(link.Sent, s => s.StartsWith("200;0;0;0;0;0;0$wKARTA") && s.EndsWith("20,00 PLN\r"));
            Assert.Equal("1;200;0;0;0;0$w", link.Sent.Last());
        }

        private static TerminalPaymentDetails Slip(TransactionResult result, AuthorizationMethod method) => new TerminalPaymentDetails
        {
            TerminalType = TerminalType.Standard, TransactionResult = result, AuthorizationMethod = method, CardReaderType = CardReaderType.ICC,
            AuthorizationCode = "A1", CardBrandName = "KARTA", ValuePLN = 1250m, TransactionCurrency = "PLN", EmvTransactionCryptogram = "CRYPT",
        };

        [Fact]
        public void PrintTerminalPaymentClient_PrintsVerificationByMethod()
        {
            Assert.True(service.PrintTerminalPaymentClient(Slip(TransactionResult.Approved, AuthorizationMethod.Pin)).Succeded);
            // An approved PIN transaction prints the verified-PIN line, the brand with (C) for the
            // ICC reader, and the cryptogram after ARQC.
            Assert.Contains("200;0;1;0;0;1;0$wZWERYFIKOWANO KOD PIN\r\r", link.Sent);
            Assert.Contains("200;0;0;0;0;0;0$wKARTA (C)\r\r", link.Sent);
            Assert.Contains("200;0;0;0;0;0;0$wARQC: CRYPT\r\r", link.Sent);
            Assert.Contains(link.Sent, s => s.StartsWith("200;0;1;0;0;0;0$wKwota: ") && s.EndsWith("12,50 PLN\r\r"));

            link.Sent.Clear();
            service.PrintTerminalPaymentClient(Slip(TransactionResult.Declined, AuthorizationMethod.Pin));
            // A declined transaction prints ODMOWA and labels the same cryptogram AAC.
            Assert.Contains("200;0;1;0;0;1;0$wODMOWA\r\r", link.Sent);
            Assert.Contains("200;0;0;0;0;0;0$wAAC: CRYPT\r\r", link.Sent);
        }

        [Fact]
        public void PrintTerminalPaymentSeller_SecondCopyOnlyForDeclinedSignature()
        {
            Assert.True(service.PrintTerminalPaymentSeller(Slip(TransactionResult.Approved, AuthorizationMethod.Signature), printSecondPayment: true).Succeded);
            // An approved signature slip with printSecondPayment set sends nothing and still
            // succeeds.
            Assert.Empty(link.Sent);

            service.PrintTerminalPaymentSeller(Slip(TransactionResult.Approved, AuthorizationMethod.Signature), printSecondPayment: false);
            // Without printSecondPayment the seller slip adds the charge-my-account and cardholder
            // signature lines.
            Assert.Contains("200;0;0;0;0;1;0$wProszę obciążyć mój rachunek\r", link.Sent);
            Assert.Contains("200;0;0;0;0;1;0$wPodpis posiadacza karty\r\r", link.Sent);
        }

        [Fact]
        public void TerminalDailyReport_PrintsTableOrNoTransactions()
        {
            service.TerminalDailyReport(new TerminalDailyRaportData());
            // A default instance prints the no-transactions line.
            Assert.Contains("200;0;0;0;0;1;0$wBrak Transakcji do Rozliczenia\r\r", link.Sent);

            link.Sent.Clear();
            service.TerminalDailyReport(new TerminalDailyRaportData { NumberOfFirstTransaction = "1", NumberOfLastTransaction = "4", SalesText = "SPRZEDAZ", SalesQuantity = 4, SalesValue = 1234.5m, TotalText = "RAZEM" });
            Assert.Contains("200;0;0;0;0;1;0$wOD RACH NR: 1 DO RACH NR: 4\r\r", link.Sent);
            // Only the tail 234,50 PLN is matched, which leaves any separator before 234
            // unchecked.
            Assert.Contains(link.Sent, s => s.Contains("SPRZEDAZ") && s.Contains("4") && s.EndsWith("234,50 PLN\r"));
        }

        [Fact]
        public void NotSupportedJobs_Throw()
        {
            Assert.Throws<NotSupportedException>(() => service.DiscountTypeSet(default));
            Assert.Throws<NotSupportedException>(() => service.GetDiscountType());
            Assert.Throws<NotSupportedException>(() => service.GetFiscalizationStatus());
            Assert.Throws<NotSupportedException>(() => service.PrintTerminalReturnClientConfirmation(new TerminalReturnPrintModel()));
            Assert.Throws<NotSupportedException>(() => service.PrintTerminalReturnSellerConfirmation(new TerminalReturnPrintModel()));
        }
    }
}
