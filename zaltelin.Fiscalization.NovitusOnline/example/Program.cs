/*
 * Drives the printer service end to end against a device on the local machine, whose TCP port is
 * the only command-line argument. It opens the link, wraps it in the service with the same
 * Windows-1250 page coding, and then prints a receipt, reads the VAT rate letters, prints a
 * deposit slip, runs the daily report and shows the main status, writing each outcome to the
 * console.
 */
using System;
using System.Collections.Generic;
using zaltelin.Fiscalization.Abstractions.Enums;
using zaltelin.Fiscalization.Abstractions.Models;
using zaltelin.Fiscalization.NovitusOnline;
using zaltelin.Fiscalization.NovitusOnline.Models;
using zaltelin.Fiscalization.NovitusOnline.Services;

// Usage: zaltelin.Fiscalization.NovitusOnline.Example <printer port>
var link = new NovitusTcpCommunicationsService("127.0.0.1", int.Parse(args[0]), PageCoding.Windows1250);
using var printer = new FiscalizationService(link, PageCoding.Windows1250);
Console.WriteLine($"Połączono: {printer.IsConnected}");

// The payments match the total: coffee 2 × 54.99 = 109.98, plus bread 8.50 less the 1.50 discount
// = 7.00, gives 116.98, paid as 50.00 cash and 66.98 card.
var receipt = new Receipt
{
    Lines = new List<ReceiptLine>
    {
        new ReceiptLine { ProductName = "Kawa ziarnista 1 kg", ProductQuantity = 2, PriceGross = 54.99m, VatRate = PTU.A },
        new ReceiptLine { ProductName = "Chleb żytni", ProductQuantity = 1, PriceGross = 8.50m, VatRate = PTU.C,
            DiscountMarkup = new DiscountMarkup { Type = DiscountType.Discount, ValueAmount = 1.50m } },
    },
    Payments = new List<ReceiptPayment>
    {
        new ReceiptPayment { PaymentMethod = PaymentMethod.Cash, PaymentMethodName = "Gotówka", PaymentValue = 50m },
        new ReceiptPayment { PaymentMethod = PaymentMethod.Card, PaymentMethodName = "Karta", PaymentValue = 66.98m },
    },
};
var counters = printer.PrintReceipt(receipt);
// Result is read with ?. because a failed print sets Error and need not carry counters.
Console.WriteLine($"Paragon: {(counters.Succeded ? "wydrukowany" : $"błąd {counters.Error.Code}")}, nr {counters.Result?.LastReceiptNumber}, numer unikatowy {counters.Result?.IdentificationNumber}");

var rates = printer.GetVatRatesList();
foreach (var rate in rates.Result)
{
    Console.WriteLine($"PTU {rate.Key}: {rate.Value}");
}
Console.WriteLine($"PTU stawki 23%: {printer.GetPTU(new VatRate(23m))}");

var deposit = printer.PrintPayment(new Payment { Type = PaymentType.Deposit, Number = "KP/12/2026", PaymentValue = 200m, Description = "Wpłata do kasy" });
Console.WriteLine($"Pokwitowanie wpłaty: {deposit.Succeded}");

var report = printer.DailyReport(DateTime.Today);
Console.WriteLine($"Raport dobowy: {report.Succeded}");

var status = printer.GetMainStatus().Result;
Console.WriteLine($"Stan urządzenia: {status.DeviceStatus}, kończy się papier: {status.PaperRunningOut}, kolejka pusta: {status.CommandQueueEmpty}");
