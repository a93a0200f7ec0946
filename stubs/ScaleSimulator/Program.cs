// Stand-in for the scale: behaves as a Fawag or an Elzab scale on one end of a socat
// pseudo-terminal pair, so the zaltelin.Scale drivers can run without the device.
// Usage: ScaleSimulator <port> <fawag|elzab> <weight in kg, e.g. 12.5>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;

var portName = args[0];
var fawag = args[1].Equals("fawag", StringComparison.OrdinalIgnoreCase);
var shown = decimal.Parse(args[2], CultureInfo.InvariantCulture);
const int unstableReadings = 3;
var readings = 0;
var net = false;

using var port = new SerialPort(portName, 9600);
port.Open();
Console.WriteLine($"Waga {(fawag ? "Fawag" : "Elzab")} {shown} kg na porcie {portName}");

var request = new List<byte>();
while (true)
{
    var b = (byte)port.ReadByte();
    if (fawag && b == 5 && request.Count == 0)
    {
        Reply(new byte[] { b }, FawagFrame());
        continue;
    }

    request.Add(b);
    if (b != 10)
    {
        continue;
    }

    var bytes = request.ToArray();
    request.Clear();
    byte[] reply = null;
    if (fawag)
    {
        switch (Encoding.ASCII.GetString(bytes))
        {
            case "W\r\n":
                reply = Encoding.ASCII.GetBytes($"{shown.ToString("0.000", CultureInfo.InvariantCulture),7}kg\r\n");
                break;
            case "B\r\n":
                shown = 0;
                net = false;
                break;
            case "T\r\n":
                shown = 0;
                net = true;
                break;
        }
    }
    else if (bytes.Length == 5 && bytes[0] == 27 && bytes[1] == 'M' && bytes[2] == 3)
    {
        reply = bytes[3] == 'f' ? new byte[] { 0x1d } : bytes[3] == 0x82 ? ElzabFrame() : null;
    }

    Reply(bytes, reply);
}

// The platform settles: the first readings creep up to the load and are unstable.
(decimal Weight, bool Stable) Reading()
{
    readings++;
    return readings > unstableReadings
        ? (shown, true)
        : (Math.Round(shown * readings / (unstableReadings + 1), 3), false);
}

// STX, six digits last to first, dot position, status bits (0 zero, 2 net, 4 minus, 5 stable), ETX.
byte[] FawagFrame()
{
    var (weight, stable) = Reading();
    var digits = ((long)Math.Abs(weight * 1000)).ToString("D6");
    var status = (weight == 0 ? 1 : 0) | (net ? 4 : 0) | (weight < 0 ? 16 : 0) | (stable ? 32 : 0);
    return new byte[] { 2 }
        .Concat(Encoding.ASCII.GetBytes(digits).Reverse())
        .Concat(new byte[] { (byte)'3', (byte)status, 3 })
        .ToArray();
}

// ESC, 'S' when stable, seven weight characters, CR, LF.
byte[] ElzabFrame()
{
    var (weight, stable) = Reading();
    var text = weight.ToString("0.000", CultureInfo.InvariantCulture).PadLeft(7);
    return new byte[] { 27, (byte)(stable ? 'S' : 'U') }
        .Concat(Encoding.ASCII.GetBytes(text))
        .Concat(new byte[] { 13, 10 })
        .ToArray();
}

void Reply(byte[] received, byte[] reply)
{
    if (reply != null)
    {
        port.Write(reply, 0, reply.Length);
    }
    Console.WriteLine($"<- {Hex(received)}  -> {(reply == null ? "(brak odpowiedzi)" : Hex(reply))}");
}

static string Hex(byte[] bytes) => string.Join(" ", bytes.Select(x => x.ToString("x2")));
