/*
 * Holds the serial port, logger and frame parser that the scale services share. Initialize must
 * run first: it creates and opens the port that ReConnect and CheckConnection later reopen with
 * the same settings. Subclasses call CheckConnection before talking to the scale and hand each
 * frame to GetResult, which parses it and raises WeightRecived. They use CheckResult to decide
 * when a reading is final.
 */
using zaltelin.Scale.Exceptions;
using zaltelin.Scale.Services;
using Microsoft.Extensions.Logging;
using System;
using System.IO.Ports;

namespace zaltelin.Scale
{
    public abstract class BaseScaleService
    {
        /// <summary>
        /// Null until Initialize runs, which is how the methods below tell that a service was never
        /// initialized.
        /// </summary>
        protected SerialPort serialPort;
        protected readonly ILogger logger;
        protected readonly IMessageParserService messageParserService;

        public event Action<WeightResult> WeightRecived;

        protected BaseScaleService(ILogger logger, IMessageParserService messageParserService)
        {
            this.logger = logger;
            this.messageParserService = messageParserService;
        }

        /// <summary>
        /// Errors thrown by SerialPort.Open reach the caller; false comes only when Open returns
        /// without the port being open.
        /// </summary>
        public bool Initialize(string portName, BaudRate rate = BaudRate._9600, ConnectionParameters parameters = ConnectionParameters.n81)
        {
            StopBits stopBits = StopBits.One;
            Parity parity = Parity.None;
            int dataBits = 8;

            // Stop bits are always one; E71 gives even parity with seven data bits, and a value
            // not listed keeps no parity and eight data bits.
            switch (parameters)
            {
                case ConnectionParameters.E81:
                    parity = Parity.Even;
                    dataBits = 8;
                    break;
                case ConnectionParameters.n81:
                    parity = Parity.None;
                    dataBits = 8;
                    break;
                case ConnectionParameters.o81:
                    parity = Parity.Odd;
                    dataBits = 8;
                    break;
                case ConnectionParameters.E71:
                    parity = Parity.Even;
                    dataBits = 7;
                    break;
                case ConnectionParameters.o71:
                    parity = Parity.Odd;
                    dataBits = 7;
                    break;
            }

            // A port opened by an earlier call is closed before it is replaced.
            serialPort?.Close();
            serialPort = new SerialPort(portName, (int)rate, parity, dataBits, stopBits);
            serialPort.Open();
            if (serialPort.IsOpen)
            {
                logger.LogDebug($"Pomyślnie nawiązano połączenie na porcie {portName}");
                return true;
            }
            else
            {
                logger.LogError($"Nie udało się nawiązać połączenia na porcie {portName}");
                return false;
            }
        }

        public void Close()
        {
            if (serialPort.IsOpen)
            {

                serialPort.Close();
                logger.LogDebug("Pomyślnie zamknięto połączenie");
            }
            else
            {
                logger.LogDebug("Nie ma otwartego połączenia");
            }
        }

        public bool IsOpen()
        {
            return serialPort?.IsOpen == true;
        }

        /// <summary>
        /// Reopens the existing port object, so it keeps the name and settings given to Initialize.
        /// </summary>
        public bool ReConnect()
        {
            if (serialPort == null)
            {
                throw new NotInitializedException();
            }

            serialPort.Open();
            return serialPort.IsOpen;
        }

        /// <summary>
        /// Makes one reopen attempt on a closed port and leaves an open port untouched.
        /// </summary>
        protected void CheckConnection()
        {
            if (serialPort == null)
            {
                throw new NotInitializedException();
            }

            if (serialPort.IsOpen == false)
            {
                if (ReConnect() == false)
                {
                    throw new CannotConnectException();
                }
            }
        }

        /// <summary>
        /// WeightRecived fires for every frame, failed and unstable ones included, before the
        /// result is returned.
        /// </summary>
        protected WeightResult GetResult(byte[] bytes)
        {
            var result = messageParserService.ReadWeight(bytes);
            WeightRecived?.Invoke(result);
            return result;
        }

        /// <summary>
        /// A stable 0 or a null weight gives false, so polling continues, while a stable 1.25 gives
        /// true.
        /// </summary>
        protected bool CheckResult(WeightResult result)
        {
            if (result.IsSucced == true && result.Weight != null && result.Weight > 0m)
            {
                return result.Stable;
            }

            return false;
        }
    }
}
