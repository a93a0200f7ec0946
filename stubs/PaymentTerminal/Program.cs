// Stand-in for the card payment terminal: a TCP server on 127.0.0.1 that answers the
// zaltelin.Payments.eService command frames (STX data ETX checksum) from the transactions it
// has been sent. Amounts above 5000.00 are declined.
// Usage: PaymentTerminal <port>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

// Moves one pending transaction through stages that sit outside the accept loop, so they carry
// over from one connection to the next. Command 1 opens the transaction at stage 0 and divides the
// amount by 100. The first 20 poll answers 01 and moves to stage 1, and later polls answer 04 with
// the transaction number. Command 23 quoting that number sets the approval (the literal text \n
// and the amount limit) and stage 2, and 22 files the transaction in the batch. Command 27 counts
// back from the newest entry, 34 counts forward from the oldest, and 21 reports and then empties
// the batch. A bad checksum is only logged, and the frame is still answered.
Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
var encoding = Encoding.GetEncoding("windows-1250");
const char FS = '\x1C';
const decimal declineAbove = 5000m;

var batch = new List<Transaction>();
Transaction pending = null;
var stage = 0;
var nextNumber = 1;

var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
listener.Start();
Console.WriteLine($"Terminal płatniczy nasłuchuje na {listener.LocalEndpoint}");
while (true)
{
    using var client = listener.AcceptTcpClient();
    Console.WriteLine($"Połączenie z {client.Client.RemoteEndPoint}");
    var stream = client.GetStream();
    try
    {
        while (ReadFrame(stream) is { } request)
        {
            var reply = Answer(request.Split(FS));
            var frame = Frame(reply);
            stream.Write(frame, 0, frame.Length);
            Console.WriteLine($"<- {Show(request)}\n-> {Show(reply)}");
        }
    }
    catch (IOException)
    {
    }
    Console.WriteLine("Rozłączono");
}

string Answer(string[] f)
{
    var command = f[0];
    switch (command)
    {
        case "1":
            pending = new Transaction
            {
                Number = nextNumber++,
                Type = f[2],
                Amount = decimal.Parse(f[3], CultureInfo.InvariantCulture) / 100,
                Title = f.Length > 4 ? f[4] : "",
                Time = DateTime.Now,
            };
            stage = 0;
            return Fields(command, "0");
        case "20":
            if (pending == null || stage >= 2)
            {
                return Fields(command, "0", "00");
            }
            if (stage == 0)
            {
                stage = 1;
                return Fields(command, "0", "01");
            }
            return Fields(command, "0", "04", pending.Number.ToString(), "1,1,1,,Potwierdź kod");
        case "23":
            if (pending == null || stage != 1 || f[2] != pending.Number.ToString())
            {
                return Fields(command, "1");
            }
            pending.Approved = f[3] == "\\n" && pending.Amount <= declineAbove;
            stage = 2;
            return Fields(command, "0");
        case "22":
            if (pending == null || stage != 2)
            {
                return Fields(command, "1");
            }
            batch.Add(pending);
            pending = null;
            return TransactionReply(command, batch[^1]);
        case "27":
            var fromLast = int.Parse(f[2]);
            return fromLast >= 1 && fromLast <= batch.Count ? TransactionReply(command, batch[^fromLast]) : Fields(command, "1");
        case "34":
            var index = int.Parse(f[2]);
            return index >= 1 && index <= batch.Count ? TransactionReply(command, batch[index - 1]) : Fields(command, "1");
        case "26":
            return Fields(command, "0", "Sklep Testowy,ul. Przykładowa 1,00-001 Warszawa,MID000123,TID00042");
        case "24":
        case "33":
            return Fields(command, "0", batch.Count == 0 ? "0,0" : $"{batch[0].Number},{batch[^1].Number}");
        case "25":
        case "35":
            return Fields(command, "0", Summary());
        case "21":
            var summary = Summary();
            batch.Clear();
            return Fields(command, "0", summary);
        default:
            return Fields(command, "1");
    }
}

// Eleven groups of text, count and value in grosze; only sales are made here.
string Summary()
{
    var sales = batch.Where(t => t.Approved).ToList();
    var count = sales.Count.ToString();
    var value = ((long)(sales.Sum(t => t.Amount) * 100)).ToString();
    var groups = new[] { "SPRZEDAZ", "ANUL. SPRZEDAZY", "ZWROT", "ANUL. ZWROTU", "DOKONCZENIE", "ANUL. DOKONCZENIA", "RAZEM", "PREAUTORYZACJA", "PREAUT. UZUP.", "ANUL. PREAUT." }
        .Select(name => name == "SPRZEDAZ" || name == "RAZEM" ? $"{name},{count},{value}" : $"{name},0,0");
    return "RAPORT TRANSAKCJI|" + string.Join("|", groups);
}

// Command, status, type, result, number, then the 33 comma fields and the TLV tags as hex text.
string TransactionReply(string command, Transaction t)
{
    var amount = t.Amount.ToString("0.00", CultureInfo.InvariantCulture);
    var details = new string[33];
    details[0] = t.Approved ? $"A{t.Number:D5}" : "";
    details[1] = t.Approved ? "" : "ODMOWA";
    details[2] = "MID000123";
    details[3] = "************" + (4000 + t.Number);
    details[4] = t.Time.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    details[5] = t.Time.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
    details[6] = "KARTA";
    details[7] = "C";
    details[8] = "TID00042";
    details[9] = t.Number.ToString("D6");
    details[10] = "?";
    details[11] = amount;
    details[12] = "P";
    details[13] = t.Number.ToString("X4");
    details[14] = ((long)(t.Amount * 100) * 7919 + t.Number).ToString("X16");
    details[15] = "F0000000010001";
    details[20] = "0000000000";
    details[21] = "E800";
    details[22] = t.Title;
    details[23] = "1";
    details[24] = "PLN";
    details[25] = "PLN";
    details[26] = amount;
    details[32] = "2";
    var reference = Convert.ToHexString(Encoding.ASCII.GetBytes($"REF{t.Number:D6}"));
    var tlv = $"DF01{reference.Length / 2:X2}{reference}DF0503{t.Time.AddYears(2):yyMM}31";
    return Fields(command, "0", t.Type, t.Approved ? "1" : "2", t.Number.ToString("D6"), string.Join(",", details.Select(d => d ?? "")) + "," + tlv);
}

static string Fields(params string[] fields) => string.Join(FS, fields);

// STX data ETX, then the XOR of ETX and every data byte.
byte[] Frame(string data)
{
    var bytes = encoding.GetBytes(data);
    var checksum = bytes.Aggregate((byte)3, (x, b) => (byte)(x ^ b));
    return new byte[] { 2 }.Concat(bytes).Concat(new byte[] { 3, checksum }).ToArray();
}

string ReadFrame(Stream stream)
{
    var data = new List<byte>();
    int b;
    while ((b = stream.ReadByte()) != 2)
    {
        if (b < 0)
        {
            return null;
        }
    }
    while ((b = stream.ReadByte()) != 3)
    {
        if (b < 0)
        {
            return null;
        }
        data.Add((byte)b);
    }
    var checksum = stream.ReadByte();
    if (checksum != data.Aggregate((byte)3, (x, d) => (byte)(x ^ d)))
    {
        Console.WriteLine("Nieprawidłowa suma kontrolna");
    }
    return encoding.GetString(data.ToArray());
}

static string Show(string text) => text.Replace("\x1C", "<FS>");

class Transaction
{
    public int Number;
    public string Type;
    public decimal Amount;
    public string Title;
    public DateTime Time;
    public bool Approved;
}
