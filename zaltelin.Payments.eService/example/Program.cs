/*
 * Drives one card sale from start to end against a terminal on a loopback port given as the first
 * argument. Each command text is framed by the content service and sent over the TCP link, and
 * then its reply is parsed. The sale is started and the status is polled, with every terminal
 * prompt answered, until the status reads 0. After that the transaction is ended and its details,
 * the terminal's identity and the batch summary are printed.
 */
using System;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using zaltelin.Payments.eService.Enums;
using zaltelin.Payments.eService.Models;
using zaltelin.Payments.eService.Services;

// Usage: zaltelin.Payments.eService.Example <terminal port>
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var content = new EServiceTransactionContentService();
var parser = new EServiceMessageParseService();
using var link = new TcpCommunicationService();

var progress = new Progress<string>(Console.WriteLine);
// Throws if no argument is given or if it is not a number; the link's progress messages go to the
// console.
await link.InitializeAsync(IPAddress.Loopback, int.Parse(args[0]), IPAddress.Loopback, progress: progress);

async Task<EServiceTerminalData> Send(string text)
{
    // Each exchange is one framed request and one reply string. The reply is parsed and returned
    // even when invalid, so callers must check IsValid themselves.
    var reply = parser.Create(await link.SendDataAsync(content.PrepareMessage(text), new ConsoleLogger()));
    Console.WriteLine($"{reply.Command}: status {(int)reply.TransactionCompletionStatus}, IsValid {reply.IsValid}");
    return reply;
}

await Send(content.PrepareTransaction(JobIdentifier.TransactionBeginning, TransactionType.Sale, 12.50m, transactionTitle: "Zamowienie 17"));
// Polls back to back: a reply that carries a prompt is answered first, and any other non-zero
// status just leads to the next read.
while (true)
{
    var status = await Send(content.TerminalStatusRead());
    Console.WriteLine($"  stan terminala {(int)status.TransactionStatus:X2}");
    if (status.AdditionaTransactionData != null)
    {
        Console.WriteLine($"  terminal pyta: '{status.AdditionaTransactionData.PropmtText}' ({status.AdditionaTransactionData.CharactersMinimalNumber}-{status.AdditionaTransactionData.CharactersMaximalNumber} znaków {status.AdditionaTransactionData.AllowedCharacters})");
        // Answers the prompt under its sequence number and passes true for every prompt.
        await Send(content.DataInput(status.SequencePromptNumber, true));
    }
    else if ((int)status.TransactionStatus == 0)
    {
        break;
    }
}

var end = await Send(content.TransactionEnd());
var details = end.TransactionData.Details;
Console.WriteLine($"Transakcja {end.TransactionData.TransactionNumber}: {end.TransactionData.TransactionResult}, {details.ValuePLN} {details.TransactionCurrency}, '{details.TransactionTitle}'");
// A missing expiry date prints an empty month and year.
Console.WriteLine($"  karta {details.CardBrandName} {details.MaskedCardNumber} ({details.CardReaderType}, {details.AuthorizationMethod}), ważna do {details.CardExpiryDate?.Month:D2}/{details.CardExpiryDate?.Year:D2}");
Console.WriteLine($"  kod autoryzacji {details.AuthorizationCode}, {details.TransactionDate:yyyy-MM-dd} {details.TransactionTime}, referencja {details.BlikReferenceCode}");

// A 26 request leaves out the amount and type, as the content tests show, so 0 here has no effect.
var info = (await Send(content.PrepareTransaction(JobIdentifier.GeneralInformationRead, TransactionType.Sale, 0))).GeneralInformation;
Console.WriteLine($"Terminal: {info.Name}, {info.FirstAddressLine}, {info.SecondAddressLine}, MID {info.Mid}, TID {info.TerminalId}");

var summary = (await Send(content.BatchSummary())).DailyReportData;
Console.WriteLine($"{summary.SummaryText}: {summary.SalesText} {summary.SalesQuantity} szt. {summary.SalesValue} zł, {summary.TotalText} {summary.TotalQuantity} szt. {summary.TotalValue} zł");

// Close ends the connection before the using declaration disposes the link.
link.Close();

class ConsoleLogger : zaltelin.Payments.Abstractions.Interfaces.ILogger
{
    public void LogDebug(string message) => Console.WriteLine(message);
}
