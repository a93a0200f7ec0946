/*
 * Builds the text commands sent to the payment terminal and frames them as bytes. Each command
 * method returns a string that starts with the numeric JobIdentifier, followed by fields joined
 * with the FS separator. PrepareMessage then encodes such a string as ASCII and wraps it in STX
 * and ETX, adding a trailing XOR checksum byte. Only PrepareTransaction validates its input: it
 * rejects amounts with more than two decimal places or with more than eight digits in minor units.
 */
using zaltelin.Payments.eService.Enums;
using zaltelin.Payments.eService.Exceptions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace zaltelin.Payments.eService.Services
{
    public class EServiceTransactionContentService : IEServiceTransactionContentService
    {
        /// <summary>
        /// Shared by every PrepareMessage call; ASCIIEncoding replaces any character outside 0 to
        /// 127 with '?'.
        /// </summary>
        private readonly ASCIIEncoding encoding;
        public EServiceTransactionContentService()
        {
            encoding = new ASCIIEncoding();
        }
        /// <summary>
        /// The checksum starts from ETX and XORs in each data byte, leaving STX out. For data bytes
        /// b1 to bn it is ETX ^ b1 ^ ... ^ bn, and empty data gives ETX itself.
        /// </summary>
        public byte[] PrepareMessage(string data)
        {
            var dataBytes = encoding.GetBytes(data);
            var buffer = new List<byte>();
            buffer.Add(ConstFlags.STX);
            buffer.AddRange(dataBytes);
            buffer.Add(ConstFlags.ETX);

            var result = new BitArray(new byte[] { ConstFlags.ETX });
            for (int i = 0; i < dataBytes.Length; i++)
            {
                // BitArray.Xor changes result in place and returns it; each data byte is wrapped
                // as an eight-bit array.
                result = result.Xor(new BitArray(new byte[] { dataBytes[i] }));
            }
            buffer.Add(convertToByte(result));
            return buffer.ToArray();
        }

        /// <summary>
        /// Every command gets the identifier and the register number. Only TransactionBeginning
        /// adds the type, the amount in minor units and an optional title. For example 12.34
        /// becomes "1234", while 12.345 throws PaymentAmmountException. 1,000,000.00 gives nine
        /// digits and also throws.
        /// </summary>
        public string PrepareTransaction(JobIdentifier command, TransactionType type, decimal value, string cashRegisterNumber = "1", string transactionTitle = null)
        {
            var buffer = new StringBuilder();
            buffer.Append(((int)command).ToString());// Identyfikator zlecenia

            buffer.Append(Convert.ToChar(ConstFlags.FS));
            buffer.Append(cashRegisterNumber);
            if (command == JobIdentifier.TransactionBeginning)
            {
                buffer.Append(Convert.ToChar(ConstFlags.FS));
                buffer.Append(((int)type).ToString());// Rodzaj transakcji
                if (hasMoreThanNDecimals(value, 2))
                {
                    throw new PaymentAmmountException("Wartość nie może mieć więcej niż 2 miejsca po przecinku!");
                }
                // The decimal check above makes the product whole before the conversion. A value
                // above 21,474,836.47 overflows Int32, so Convert.ToInt32 throws OverflowException
                // before the length check runs.
                int currencyValue = Convert.ToInt32(value * 100);
                String sValueWithoutDelimiter = currencyValue.ToString();
                if (sValueWithoutDelimiter.Length > 8)
                {
                    throw new PaymentAmmountException("Maksymalna wartość obsługiwana przez terminal to 999 999,99 zł");
                }
                buffer.Append(Convert.ToChar(ConstFlags.FS));
                buffer.Append(sValueWithoutDelimiter);// Kwota transakcji lub waluta cashback

                if (!string.IsNullOrEmpty(transactionTitle))
                {
                    buffer.Append(Convert.ToChar(ConstFlags.FS));
                    buffer.Append(transactionTitle);
                }
            }
            return buffer.ToString();
        }

        public string LastTransactionData(string desiredTransactionIndex = "1", string cashRegisterNumber = "1")
        {
            var buffer = new StringBuilder();
            buffer.Append(((int)JobIdentifier.LastTransactionDataRead).ToString());// Identyfikator zlecenia
            buffer.Append(Convert.ToChar(ConstFlags.FS));
            buffer.Append(cashRegisterNumber);
            buffer.Append(Convert.ToChar(ConstFlags.FS));
            buffer.Append(desiredTransactionIndex);
            return buffer.ToString();
        }

        public string TerminalStatusRead(string cashRegisterNumber = "1")
        {
            var buffer = new StringBuilder();
            buffer.Append(((int)JobIdentifier.StatusRead).ToString());// Identyfikator zlecenia
            buffer.Append(Convert.ToChar(ConstFlags.FS));
            buffer.Append(cashRegisterNumber);
            return buffer.ToString();
        }

        /// <summary>
        /// BitArray.CopyTo puts bit 0 in the lowest bit of the byte; any size other than eight
        /// throws ArgumentException.
        /// </summary>
        private byte convertToByte(BitArray bits)
        {
            if (bits.Count != 8)
            {
                throw new ArgumentException("bits");
            }
            byte[] bytes = new byte[1];
            bits.CopyTo(bytes, 0);
            return bytes[0];
        }

        /// <summary>
        /// Shifts by 10^n and tests the fractional remainder: 12.345 with n = 2 gives 1234.5 % 1 =
        /// 0.5, so the result is true.
        /// </summary>
        private bool hasMoreThanNDecimals(decimal d, int n)
        {
            return (d * (decimal)Math.Pow(10, n) % 1) != 0;
        }


        /// <summary>
        /// The second field is a fixed "1", and the index is sent as its decimal text.
        /// </summary>
        public string ReadBatchData(int transactoionIndex = 1, string cashRegisterNumber = "1")
        {
            var buffer = new StringBuilder();
            buffer.Append(((int)JobIdentifier.TransactionReport).ToString());// Identyfikator zlecenia
            buffer.Append(Convert.ToChar(ConstFlags.FS));
            buffer.Append("1");// Rozliczenie
            buffer.Append(Convert.ToChar(ConstFlags.FS));
            buffer.Append(transactoionIndex.ToString());
            return buffer.ToString();
        }

        public string TransactionEnd(string cashRegisterNumber = "1")
        {
            var buffer = new StringBuilder();
            buffer.Append(((int)JobIdentifier.TransactionEnd).ToString());// Identyfikator zlecenia
            buffer.Append(Convert.ToChar(ConstFlags.FS));
            buffer.Append("1");// Rozliczenie
            return buffer.ToString();
        }

        public string BatchSummary(string cashRegisterNumber = "1")
        {
            var buffer = new StringBuilder();
            buffer.Append(((int)JobIdentifier.SummaryReport).ToString());// Identyfikator zlecenia
            buffer.Append(Convert.ToChar(ConstFlags.FS));
            buffer.Append("1");// Rozliczenie
            buffer.Append(Convert.ToChar(ConstFlags.FS));
            buffer.Append("00");            // Pytanie o początek rozliczenia
            return buffer.ToString();
        }

        public string Reconciliation(string cashRegisterNumber = "1")
        {
            var buffer = new StringBuilder();
            buffer.Append(((int)JobIdentifier.Reconciliation).ToString());// Identyfikator zlecenia
            buffer.Append(Convert.ToChar(ConstFlags.FS));
            buffer.Append(cashRegisterNumber);
            buffer.Append(Convert.ToChar(ConstFlags.FS));
            buffer.Append(((int)BatchAction.SumCards).ToString());
            return buffer.ToString();
        }

        public string TransactionReportAnalysisGenerate(string cashRegisterNumber = "1")
        {
            var buffer = new StringBuilder();
            buffer.Append(((int)JobIdentifier.TransactionAnalysis).ToString());// Identyfikator zlecenia
            buffer.Append(Convert.ToChar(ConstFlags.FS));
            buffer.Append(cashRegisterNumber);
            buffer.Append(Convert.ToChar(ConstFlags.FS));
            buffer.Append("00");// Pytanie o typ raportu
            return buffer.ToString();
        }

        public string TransactionReportCardsetsTransactions(int transactoionIndex = 1, string cashRegisterNumber = "1")
        {
            var buffer = new StringBuilder();
            buffer.Append(((int)JobIdentifier.TransactionAnalysisDetails).ToString());// Identyfikator zlecenia
            buffer.Append(Convert.ToChar(ConstFlags.FS));
            buffer.Append(cashRegisterNumber);
            buffer.Append(Convert.ToChar(ConstFlags.FS));
            buffer.Append(transactoionIndex.ToString());
            return buffer.ToString();
        }

        /// <summary>
        /// Sends the identifier alone, with no separators.
        /// </summary>
        public string TransactionReportTotalSummary(string cashRegisterNumber = "1")
        {
            var buffer = new StringBuilder();
            buffer.Append(((int)JobIdentifier.TransactionAnalysisSummary).ToString());// Identyfikator zlecenia
            return buffer.ToString();
        }

        /// <summary>
        /// Both branches send the prompt number followed by a two-character sequence. That sequence
        /// is a backslash and 'n' when the flag is set, and a backslash and 'e' otherwise.
        /// </summary>
        public string DataInput(int sequencePromptNumber, bool isSignWeryfied, string cashRegisterNumber = "1")
        {
            var buffer = new StringBuilder();
            buffer.Append(((int)JobIdentifier.DataInput).ToString());// Identyfikator zlecenia
            buffer.Append(Convert.ToChar(ConstFlags.FS));
            buffer.Append(cashRegisterNumber);
            buffer.Append(Convert.ToChar(ConstFlags.FS));
            if (isSignWeryfied)
            {
                buffer.Append(sequencePromptNumber.ToString());
                buffer.Append(Convert.ToChar(ConstFlags.FS));
                buffer.Append("\\n");
            }
            else
            {
                buffer.Append(sequencePromptNumber.ToString());
                buffer.Append(Convert.ToChar(ConstFlags.FS));
                buffer.Append("\\e");
            }
            return buffer.ToString();
        }

    }
}
