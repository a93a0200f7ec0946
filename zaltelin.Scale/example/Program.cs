/*
 * Console run of a scale service: opens the port given first, checks the link, waits for a stable
 * weight and prints every reading as it arrives.
 */
using System;
using System.Globalization;
using Microsoft.Extensions.Logging;
using zaltelin.Scale;

// Usage: zaltelin.Scale.Example <port> <fawag|elzab>
CultureInfo.CurrentCulture = new CultureInfo("pl-PL");
var fawag = args[1].Equals("fawag", StringComparison.OrdinalIgnoreCase);

using var loggerFactory = LoggerFactory.Create(builder => builder.AddSimpleConsole().SetMinimumLevel(LogLevel.Debug));
// Both services take this logger, so one logger category serves either scale.
var logger = loggerFactory.CreateLogger<FawagScaleService>();
IScaleService scale = fawag ? new FawagScaleService(logger) : new ElzabScaleService(logger);
scale.WeightRecived += result => Console.WriteLine($"Odczyt: {result}");

scale.Initialize(args[0]);
Console.WriteLine($"ValidateConnection: {await scale.ValidateConnection()}");

var weight = await scale.WaitUntilStable();
Console.WriteLine($"Waga stabilna: {weight} kg");

// Only the fawag branch sends tare and zero, because the elzab service throws
// NotSupportedException for both.
if (fawag)
{
    scale.Tare();
    Console.WriteLine("Wysłano tarowanie");
    scale.Zero();
    Console.WriteLine("Wysłano zerowanie");
}

scale.Close();
