// Stand-in for the fiscal printer: a TCP server on 127.0.0.1 that takes the driver's frames
// (ESC 'P' parameters command texts checksum ESC '\'), keeps the open receipt, invoice or
// printout, the counters and the VAT rates, answers in the layouts of the driver's ConstRegex
// and writes to the console what it would print. Texts are in windows-1250.
// Error codes: 1 bad checksum, 2 unknown command, 3 no document open, 4 a document is already
// open, 5 payments short of the total, 6 total differs from the lines, 7 bad line.
// Usage: FiscalPrinter <port>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
var encoding = Encoding.GetEncoding("windows-1250");
var invariant = CultureInfo.InvariantCulture;
var rates = new Dictionary<char, decimal> { ['A'] = 23, ['B'] = 8, ['C'] = 5, ['D'] = 0, ['E'] = 100, ['F'] = 101, ['G'] = 101 };
var totals = rates.Keys.ToDictionary(k => k, k => 0m);
int receipts = 0, prints = 0, invoices = 0, reports = 0, lastError = 0;
string document = null; // "paragon", "faktura" or the number of an open printout
var lines = new Dictionary<char, decimal>();
decimal documentTotal = 0;

var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
listener.Start();
Console.WriteLine($"Drukarka fiskalna nasłuchuje na {listener.LocalEndpoint}");
while (true)
{
    using var client = listener.AcceptTcpClient();
    var stream = client.GetStream();
    try
    {
        while (true)
        {
            var first = stream.ReadByte();
            if (first < 0)
            {
                break;
            }
            if (first == 0x10)
            {
                Reply(stream, $"S{lastError};{prints};{receipts};00000000;{DateTime.Now:yyyy-MM-dd HH:mm}");
                continue;
            }
            if (first != 27 || stream.ReadByte() != 'P')
            {
                continue;
            }
            var frame = new List<byte>();
            while (frame.Count < 2 || frame[^2] != 27 || frame[^1] != '\\')
            {
                var b = stream.ReadByte();
                if (b < 0)
                {
                    throw new IOException();
                }
                frame.Add((byte)b);
            }
            var reply = Handle(frame.Take(frame.Count - 2).ToArray());
            if (reply != null)
            {
                Reply(stream, reply);
            }
        }
    }
    catch (IOException)
    {
    }
}

void Reply(Stream stream, string payload)
{
    var bytes = new byte[] { 27, (byte)'P' }.Concat(encoding.GetBytes(payload)).Concat(new byte[] { 27, (byte)'\\' }).ToArray();
    stream.Write(bytes, 0, bytes.Length);
}

string Handle(byte[] data)
{
    // The checksum, when present, is the last two hex digits: XOR of the bytes before it, from 0xFF.
    var text = encoding.GetString(data);
    var checksumOk = true;
    if (Regex.IsMatch(text, "[0-9A-F]{2}$"))
    {
        var sum = data.Take(data.Length - 2).Aggregate((byte)0xFF, (x, b) => (byte)(x ^ b));
        checksumOk = sum.ToString("X2") == text[^2..];
        text = text[..^2];
    }
    var match = Regex.Match(text, @"^([0-9;]*)([$#@][a-z])(.*)$", RegexOptions.Singleline);
    if (!match.Success)
    {
        return Result(2, text);
    }
    var parameters = match.Groups[1].Value;
    var command = match.Groups[2].Value;
    var texts = match.Groups[3].Value.Split('\r');
    var p = parameters.Split(';');
    if (!checksumOk)
    {
        return Result(1, parameters + command);
    }
    if (command == "#e")
    {
        return null;
    }
    if (command == "#s")
    {
        var r = string.Join(";", rates.Values.Select(v => v.ToString("0.00", invariant)));
        var t = string.Join(";", totals.Values.Select(v => v.ToString("0.00", invariant)));
        return $"IONLINE STAND-IN;1.00;1;{receipts};{prints};{invoices};{DateTime.Now:yyyy-MM-dd};{DateTime.Now:HH:mm};{r};{t};{reports};5250000000;ABC12345678";
    }
    lastError = Execute(p, command, texts);
    return Result(lastError, parameters + command);
}

static string Result(int code, string echo) => $"E{code};{echo}";

int Execute(string[] p, string command, string[] texts)
{
    switch (command)
    {
        case "$h":
            if (document != null)
            {
                return 4;
            }
            document = p.Length > 5 ? "faktura" : "paragon";
            lines.Clear();
            documentTotal = 0;
            Print(document == "faktura" ? $"FAKTURA {texts[0]} dla {texts[^2]} ({texts[2]})" : "PARAGON FISKALNY" + (p.Length > 1 ? $" NIP/PESEL nabywcy: {texts[0]}" : ""));
            return 0;
        case "@c":
            if (document != "faktura")
            {
                return 3;
            }
            // Texts: CR, payment form, four empty fields, the additional info (LF between its lines), buyer.
            foreach (var line in (texts.Length > 6 ? texts[6] : "").Split('\n').Where(l => l.Length > 0))
            {
                Print($"  {line}");
            }
            return 0;
        case "$l":
            return document == "paragon" || document == "faktura" ? Line(p, texts) : 3;
        case "$d" when p[0] == "6":
            if (document != "paragon")
            {
                return 3;
            }
            var package = texts[0].Split('/');
            Print($"  opakowanie zwrotne {package[1]} {texts[1]} x {package[0]}");
            return 0;
        case "$d":
            Print("[otwarcie szuflady]");
            return 0;
        case "$b":
            if (document != "paragon")
            {
                return 3;
            }
            Print($"  forma płatności {p[1]}: {texts[0]}");
            return 0;
        case "$y":
            return document == "paragon" ? CloseReceipt(p, texts) : 3;
        case "$e" when p[0] == "0":
            if (document != null)
            {
                Print($"*** {document} anulowany ***");
            }
            document = null;
            return 0;
        case "$e":
            return document == "faktura" ? CloseInvoice(p, texts) : 3;
        case "$z":
            Print(p[0] == "28" ? "[stopka dodatkowa wyczyszczona]" : $"  {texts[0]}");
            return 0;
        case "$w":
            return Printout(p, texts);
        case "#k":
            prints++;
            Print("RAPORT STANU KASY");
            return 0;
        case "#r":
            prints++;
            reports++;
            Print($"RAPORT DOBOWY nr {reports} za 20{p[1]}-{p[2]}-{p[3]}");
            foreach (var (ptu, total) in totals)
            {
                Print($"  PTU {ptu}: {total:0.00}");
            }
            foreach (var key in totals.Keys.ToList())
            {
                totals[key] = 0;
            }
            return 0;
        case "#o":
            prints++;
            Print($"RAPORT OKRESOWY {(p[6] == "7" ? "niefiskalny" : "fiskalny")} od {p[0]}-{p[1]}-{p[2]} do {p[3]}-{p[4]}-{p[5]}");
            return 0;
        default:
            return 2;
    }
}

// Texts: name CR quantity CR "PTU/price/value/[discount/]"; parameter 2 is 1 for a value and 2
// for a percent discount.
int Line(string[] p, string[] texts)
{
    var amounts = texts[2].Split('/');
    var ptu = amounts[0].Length == 1 ? amounts[0][0] : '?';
    if (!rates.TryGetValue(ptu, out var rate) || rate == 101
        || !decimal.TryParse(texts[1], NumberStyles.Number, invariant, out var quantity)
        || !decimal.TryParse(amounts[1], NumberStyles.Number, invariant, out var price)
        || !decimal.TryParse(amounts[2], NumberStyles.Number, invariant, out var value)
        || Math.Round(quantity * price, 2, MidpointRounding.AwayFromZero) != value)
    {
        return 7;
    }
    var discount = p.Length < 2 ? 0m
        : p[1] == "1" ? decimal.Parse(amounts[3], invariant)
        : Math.Round(value * decimal.Parse(amounts[3], invariant) / 100, 2, MidpointRounding.AwayFromZero);
    lines[ptu] = lines.GetValueOrDefault(ptu) + value - discount;
    documentTotal += value - discount;
    Print($"  {texts[0]}  {quantity} x {price:0.00} = {value:0.00} {ptu}" + (discount > 0 ? $"  rabat -{discount:0.00}" : ""));
    return 0;
}

// The last text holds "/"-separated amounts: the total, two zeros, then either cash and each
// other payment (ending in 0.00) or, in split payment (parameter 2 = 3), the paid amount and change.
int CloseReceipt(string[] p, string[] texts)
{
    var amounts = texts[^1].TrimEnd('/').Split('/').Select(a => decimal.Parse(a, invariant)).ToArray();
    if (amounts[0] != documentTotal)
    {
        return 6;
    }
    var paid = p[1] == "3" ? amounts[3] : amounts.Skip(3).Sum();
    if (paid < documentTotal)
    {
        return 5;
    }
    Commit($"SUMA PLN {documentTotal:0.00}  wpłacono {paid:0.00}  reszta {paid - documentTotal:0.00}");
    receipts++;
    Print($"PARAGON nr {receipts}, wydruk nr {prints}");
    return 0;
}

// Texts: CR, the footer lines (their count is parameter 3), two empty fields, then the amounts.
int CloseInvoice(string[] p, string[] texts)
{
    var amounts = texts[^1].TrimEnd('/').Split('/').Select(a => decimal.Parse(a, invariant)).ToArray();
    if (amounts[0] != documentTotal)
    {
        return 6;
    }
    Commit($"DO ZAPŁATY PLN {documentTotal:0.00}");
    foreach (var line in texts.Skip(1).Take(int.TryParse(p[2], out var count) ? count : 0))
    {
        Print($"  {line}");
    }
    invoices++;
    Print($"FAKTURA nr {invoices}, wydruk nr {prints}");
    return 0;
}

void Commit(string summary)
{
    foreach (var (ptu, value) in lines)
    {
        totals[ptu] += value;
    }
    Print(summary);
    prints++;
    document = null;
}

// "0;nr;..." opens printout nr, "1;nr;..." closes it, "nr;line;bold;inverted;0;centered;0" prints a line.
int Printout(string[] p, string[] texts)
{
    if (p.Length < 7)
    {
        if (p[0] == "0")
        {
            if (document != null)
            {
                return 4;
            }
            document = p[1];
            Print($"--- wydruk niefiskalny {p[1]} ---");
            return 0;
        }
        if (document != p[1])
        {
            return 3;
        }
        document = null;
        prints++;
        Print($"--- koniec wydruku, nr {prints} ---");
        return 0;
    }
    if (document != p[0])
    {
        return 3;
    }
    Print(p[1] == "254" ? new string('-', 40) : string.Join(" ", texts.Where(t => t.Length > 0)));
    return 0;
}

static void Print(string line) => Console.WriteLine(line);
