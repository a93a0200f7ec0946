/*
 * Drives a Fawag-protocol scale over the base class's port, with the same structure as the Elzab
 * service but different commands and frame sizes. ValidateConnection sends a text command and
 * recognises the scale by an eleven-byte reply. WaitUntilStable polls with a one-byte request and
 * ten-byte reads until CheckResult accepts a reading. Zero and Tare send text commands after
 * CheckConnection has ensured the port is open.
 */
using zaltelin.Scale.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace zaltelin.Scale
{
    public class FawagScaleService : BaseScaleService, IScaleService
    {
        /// <summary>
        /// Zero while free and one while ValidateConnection or WaitUntilStable holds the port;
        /// Interlocked swaps keep two callers from both taking it.
        /// </summary>
        private int busy = 0;

        public FawagScaleService(ILogger<FawagScaleService> logger) : base(logger, new FawagMessageParseService()) { }

        /// <summary>
        /// Sprawdza czy urządzenie pod danym portem jest wagą Fawag
        /// </summary>
        /// <returns>Informacja czy rozpoznano wagę</returns>
        public async Task<bool> ValidateConnection()
        {
            while (Interlocked.CompareExchange(ref busy, 1, 0) == 1)
            {
                await Task.Delay(10);
            }

            try
            {
                if (serialPort != null && serialPort.IsOpen)
                {
                    // The command is the letter W followed by characters 13 and 10; the reply is
                    // read after a fixed 400 ms pause.
                    serialPort.Write($"W{(char)13}{(char)10}");
                    await Task.Delay(400);

                    if (serialPort.BytesToRead > 0)
                    {
                        var unknownBytes = new byte[serialPort.BytesToRead];
                        await serialPort.BaseStream.ReadAsync(unknownBytes, 0, unknownBytes.Length);

                        // Accepted only when exactly eleven bytes arrived and the last four match;
                        // the first seven bytes are not checked.
                        return unknownBytes.Length == 11
                            && unknownBytes[7] == 107
                            && unknownBytes[8] == 103
                            && unknownBytes[9] == 13 && unknownBytes[10] == 10;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Błąd podczas próby połączenia");
            }
            finally
            {
                Interlocked.Exchange(ref busy, 0);
            }
            return false;
        }



        public async Task<decimal> WaitUntilStable(CancellationToken cancellationToken = default, int delay = 400)
        {
            // As in the Elzab service, cancellation while waiting here returns 0 outside the try,
            // leaving the holder's flag untouched.
            while (Interlocked.CompareExchange(ref busy, 1, 0) == 1)
            {
                await Task.Delay(10, cancellationToken);

                if (cancellationToken.IsCancellationRequested)
                {
                    return default;
                }
            }

            try
            {
                CheckConnection();

                if (serialPort.BytesToRead > 0)
                {
                    serialPort.DiscardInBuffer();
                }

                var done = false;
                WeightResult result = null;
                while (!done)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return default;
                    }

                    // Pending bytes are parsed first; a valid frame ends this pass through
                    // continue, with no new request sent.
                    if (serialPort.BytesToRead > 0)
                    {
                        var unknownBytes = new byte[serialPort.BytesToRead];
                        await serialPort.BaseStream.ReadAsync(unknownBytes, 0, unknownBytes.Length, cancellationToken);

                        if (messageParserService.IsValid(unknownBytes))
                        {
                            result = GetResult(unknownBytes);
                            done = CheckResult(result);
                            continue;
                        }
                        else
                        {
                            logger?.LogDebug($"Otrzymano nieprawidłowe dane {messageParserService.ParseUnknownMessage(unknownBytes)}");
                        }
                    }

                    serialPort.Write(new byte[] { 5 }, 0, 1);

                    await Task.Delay(delay, cancellationToken);
                    // Ten bytes is the only length the Fawag parser accepts. A short read leaves a
                    // zero last byte, which fails the parser's end check and gives an unsuccessful
                    // result, so the loop polls again.
                    var bytes = new byte[10];
                    await serialPort.BaseStream.ReadAsync(bytes, 0, bytes.Length, cancellationToken);

                    result = GetResult(bytes);
                    done = CheckResult(result);
                }

                if (serialPort.BytesToRead > 0)
                {
                    serialPort.DiscardInBuffer();
                }

                // Value can be read safely because CheckResult only ends the loop on a positive
                // weight.
                return result.Weight.Value;
            }
            finally
            {
                Interlocked.Exchange(ref busy, 0);
            }
        }

        /// <summary>
        /// B and T, each followed by characters 13 and 10, are written without waiting for a reply.
        /// </summary>
        public void Zero()
        {
            CheckConnection();
            serialPort.Write($"B{(char)13}{(char)10}");
        }

        public void Tare()
        {
            CheckConnection();
            serialPort.Write($"T{(char)13}{(char)10}");
        }
    }
}
