/*
 * Drives an Elzab-protocol scale over the base class's port. ValidateConnection sends one probe
 * and accepts a one-byte reply. WaitUntilStable reads or requests frames until CheckResult accepts
 * one, then returns its weight. Both methods take the busy flag before using the port and clear it
 * in finally. Zero and Tare are not supported and throw.
 */
using zaltelin.Scale.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace zaltelin.Scale
{
    public class ElzabScaleService : BaseScaleService, IScaleService
    {
        /// <summary>
        /// Flag polled every 10 ms and taken atomically; it serialises the two async operations
        /// across threads.
        /// </summary>
        private int busy = 0;

        public ElzabScaleService(ILogger<FawagScaleService> logger) : base(logger, new ElzabMessageParseService()) { }

        /// <summary>
        /// Sprawdza czy urządzenie pod danym portem jest wagą Elzab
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
                    //write command elzab wired: <ESC>M<ETX>f<LF> 27, 77, 3, 102, 10
                    serialPort.Write(new byte[] { 27, 77, 3, 102, 10 }, 0, 5);
                    // The fixed 400 ms pause gives the scale time to answer; the reply is then
                    // read in one go from whatever has arrived.
                    await Task.Delay(400);

                    if (serialPort.BytesToRead > 0)
                    {
                        var unknownBytes = new byte[serialPort.BytesToRead];
                        await serialPort.BaseStream.ReadAsync(unknownBytes, 0, unknownBytes.Length);

                        return unknownBytes.Length == 1 && unknownBytes[0] == 0x1d;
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
            // The wait for the flag sits outside the try, so a cancellation here returns 0 without
            // running the finally and cannot clear a flag that another call still holds.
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

                // Frames left over from earlier traffic are dropped, so the loop starts from fresh
                // data.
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

                    // Bytes that arrived unrequested are tried first; when they form a valid
                    // frame, continue goes back to the loop test without sending another request.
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

                    // Requests a reading; this command differs from the probe only in its fourth
                    // byte.
                    serialPort.Write(new byte[] { 27, 77, 3, 130, 10 }, 0, 5);

                    await Task.Delay(delay, cancellationToken);
                    // The buffer holds eleven bytes, the length of an extended frame. Bytes the
                    // read does not fill stay zero, which matches the eleven-byte form of the
                    // basic frame that the parser also accepts.
                    var bytes = new byte[11];
                    await serialPort.BaseStream.ReadAsync(bytes, 0, bytes.Length, cancellationToken);

                    result = GetResult(bytes);
                    done = CheckResult(result);
                }

                if (serialPort.BytesToRead > 0)
                {
                    serialPort.DiscardInBuffer();
                }

                // Reached only after CheckResult returned true, which requires a non-null weight
                // above zero, so Value cannot be null here.
                return result.Weight.Value;
            }
            finally
            {
                Interlocked.Exchange(ref busy, 0);
            }
        }

        public void Zero()
        {
            throw new NotSupportedException();
        }

        public void Tare()
        {
            throw new NotSupportedException();
        }
    }
}
