/*
 * Feeds hand-built reply frames to EServiceMessageParseService and checks the parsed model. The
 * replies cover a status read with a terminal prompt, general information, a finished transaction
 * whose details end in TLV tags, and both batch reports. Three malformed inputs must give an
 * invalid reply with GenericError rather than an exception.
 */
using System;
using System.Globalization;
using Xunit;
using zaltelin.Payments.eService.Enums;
using zaltelin.Payments.eService.Services;

namespace zaltelin.Payments.eService.Tests
{
    public class EServiceMessageParseServiceTests
    {
        private readonly EServiceMessageParseService parser = new EServiceMessageParseService();

        /// <summary>
        /// Builds STX, the fields joined by 0x1C, ETX and then one trailing character in the
        /// checksum position; every frame here must parse whatever that character is.
        /// </summary>
        private static string Frame(params string[] fields) => "\x02" + string.Join("\x1C", fields) + "\x03" + "x";

        [Fact]
        public void Create_StatusWithPrompt()
        {
            // Fields: command 20, result 0, status 1A in hex and prompt sequence 3, followed by
            // the prompt's minimum, maximum, character set code, empty special set and text.
            var reply = parser.Create(Frame("20", "0", "1A", "3", "4,6,1,,Podaj kod"));

            Assert.True(reply.IsValid);
            Assert.Equal(JobIdentifier.StatusRead, reply.Command);
            // The status field is hexadecimal, and 0x1A is 26.
            Assert.Equal(26, (int)reply.TransactionStatus);
            Assert.Equal(3, reply.SequencePromptNumber);
            Assert.Equal(4, reply.AdditionaTransactionData.CharactersMinimalNumber);
            Assert.Equal(6, reply.AdditionaTransactionData.CharactersMaximalNumber);
            // Set code 1 maps to Numeric, and the empty field maps to None.
            Assert.Equal(AllowedCharacters.Numeric, reply.AdditionaTransactionData.AllowedCharacters);
            Assert.Equal(AllowedSpecialCharacters.None, reply.AdditionaTransactionData.AllowedSpecialCharacters);
            Assert.Equal("Podaj kod", reply.AdditionaTransactionData.PropmtText);
        }

        [Fact]
        public void Create_GeneralInformation()
        {
            var info = parser.Create(Frame("26", "0", "Sklep,Ulica 1,Miasto,MID1,TID1")).GeneralInformation;

            // The five entries map in order to the name, both address lines, the MID and the
            // terminal ID.
            Assert.Equal(new[] { "Sklep", "Ulica 1", "Miasto", "MID1", "TID1" }, new[] { info.Name, info.FirstAddressLine, info.SecondAddressLine, info.Mid, info.TerminalId });
        }

        [Fact]
        public void Create_TransactionWithTlvTags()
        {
            // Forces a dot as the decimal separator, so "12.50" parses the same way on any
            // machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // Thirty-three slots: unset ones are null, which string.Join writes as empty, so each
            // index set below lands at its own comma position.
            var fields = new string[33];
            fields[0] = "AUTH01";
            fields[4] = "2026-12-14";
            fields[5] = "10:15:00";
            fields[7] = "T";
            fields[11] = "12.50";
            fields[12] = "N";
            fields[13] = "1A";
            fields[22] = "Tytul";
            // Header fields: command 22, result 0, type 1 read as Sale, result 2 read as Declined
            // and transaction number 000017; the TLV tags follow the last comma.
            var reply = parser.Create(Frame("22", "0", "1", "2", "000017", string.Join(",", fields) + ",DF0103414243DF0503281231"));

            var transaction = reply.TransactionData;
            Assert.Equal(TransactionType.Sale, transaction.TransactionType);
            Assert.Equal(TransactionResult.Declined, transaction.TransactionResult);
            Assert.Equal("000017", transaction.TransactionNumber);
            var details = transaction.Details;
            Assert.Equal("AUTH01", details.AuthorizationCode);
            Assert.Equal(new DateTime(2026, 12, 14), details.TransactionDate);
            Assert.Equal(new TimeSpan(10, 15, 0), details.TransactionTime);
            Assert.Equal(CardReaderType.CTLS, details.CardReaderType);
            // Field 10 is left empty, which gives Unknown.
            Assert.Equal(AuthorizationType.Unknown, details.AuthorizationType);
            Assert.Equal(12.5m, details.ValuePLN);
            Assert.Equal(AuthorizationMethod.NoCvm, details.AuthorizationMethod);
            // Field 13 is hexadecimal, so "1A" is 26.
            Assert.Equal(26, details.EmvCardTransactionCounter);
            Assert.Equal("Tytul", details.TransactionTitle);
            // Tag DF01 with length 3 holds 41 42 43, read as "ABC"; no tag for the entered code is
            // present, so that value stays null.
            Assert.Equal("ABC", details.BlikReferenceCode);
            Assert.Null(details.BlikEnteredCode);
            // Tag DF05 holds 28 12 31, and only the two-digit year and the month are checked.
            Assert.Equal(28, details.CardExpiryDate.Value.Year);
            Assert.Equal(12, details.CardExpiryDate.Value.Month);
        }

        [Fact]
        public void Create_ReportNumbersAndSummary()
        {
            // A 24 reply carries the first and last transaction numbers as a comma pair.
            var numbers = parser.Create(Frame("24", "0", "5,9")).DailyReportData;
            Assert.Equal(("5", "9"), (numbers.NumberOfFirstTransaction, numbers.NumberOfLastTransaction));

            // A 25 reply holds a heading, then ten text,quantity,value groups separated by '|',
            // with values in grosze; the last group's empty value must still parse.
            var summary = parser.Create(Frame("25", "0", "RAPORT|SPRZEDAZ,2,2550|A,0,0|B,0,0|C,0,0|D,0,0|E,0,0|RAZEM,2,2550|F,0,0|G,0,0|H,1,")).DailyReportData;
            Assert.Equal("RAPORT", summary.SummaryText);
            Assert.Equal(2, summary.SalesQuantity);
            Assert.Equal(25.5m, summary.SalesValue);
            Assert.Equal(25.5m, summary.TotalValue);
            Assert.Equal(1, summary.PreAuthVoidQuantity);
            Assert.Equal(0m, summary.PreAuthVoidValue);
        }

        /// <summary>
        /// The three cases are no data at all, a command field that is not a number, and a
        /// general-information reply with four entries instead of five.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("\x02" + "abc\x1C" + "0\x03")]
        [InlineData("\x02" + "26\x1C" + "0\x1C" + "only,four,entries,here\x03")]
        public void Create_NullOrMalformed_IsInvalid(string data)
        {
            var reply = parser.Create(data);

            Assert.False(reply.IsValid);
            Assert.Equal(CompletionStatus.GenericError, reply.TransactionCompletionStatus);
        }
    }
}
