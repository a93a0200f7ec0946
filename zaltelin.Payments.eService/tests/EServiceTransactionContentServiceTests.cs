/*
 * Fixes the exact text that each command builder produces and the bytes of a framed message, so
 * any change in field order, separators or amount scaling fails here. Fields are joined by the
 * 0x1C separator.
 */
using Xunit;
using zaltelin.Payments.eService.Enums;
using zaltelin.Payments.eService.Exceptions;
using zaltelin.Payments.eService.Services;

namespace zaltelin.Payments.eService.Tests
{
    public class EServiceTransactionContentServiceTests
    {
        private readonly EServiceTransactionContentService content = new EServiceTransactionContentService();

        [Fact]
        public void PrepareMessage_FramesTheDataWithItsChecksum()
        {
            // The message is STX, the text, ETX and the checksum byte 0x00, since 0x41 ^ 0x42 ^
            // 0x03 is 0x00.
            Assert.Equal(new byte[] { 2, (byte)'A', (byte)'B', 3, 0x00 }, content.PrepareMessage("AB"));
        }

        [Fact]
        public void PrepareTransaction_SendsGroszeAndTitle_AndRefusesBadAmounts()
        {
            // 12.5 goes out as 1250 grosze, after command 1, register 2 and Sale as 1, with the
            // title last.
            Assert.Equal("1\x1C" + "2\x1C" + "1\x1C" + "1250\x1CTytul", content.PrepareTransaction(JobIdentifier.TransactionBeginning, TransactionType.Sale, 12.5m, "2", "Tytul"));
            // A 26 request carries only the command and the register, so the amount and title are
            // dropped.
            Assert.Equal("26\x1C" + "1", content.PrepareTransaction(JobIdentifier.GeneralInformationRead, TransactionType.Sale, 12.5m, transactionTitle: "Tytul"));
            // 1.234 has a fraction of a grosz, and 1000000 is refused by size.
            Assert.Throws<PaymentAmmountException>(() => content.PrepareTransaction(JobIdentifier.TransactionBeginning, TransactionType.Sale, 1.234m));
            Assert.Throws<PaymentAmmountException>(() => content.PrepareTransaction(JobIdentifier.TransactionBeginning, TransactionType.Sale, 1000000m));
        }

        [Fact]
        public void CommandBuilders_GiveTheirTexts()
        {
            Assert.Equal("27\x1C" + "3\x1C" + "2", content.LastTransactionData("2", "3"));
            Assert.Equal("20\x1C" + "3", content.TerminalStatusRead("3"));
            // The batch, end and summary texts carry 1 where other builders put the register
            // argument, so "3" is not sent.
            Assert.Equal("24\x1C" + "1\x1C" + "5", content.ReadBatchData(5, "3"));
            Assert.Equal("22\x1C" + "1", content.TransactionEnd("3"));
            Assert.Equal("25\x1C" + "1\x1C" + "00", content.BatchSummary("3"));
            Assert.Equal("21\x1C" + "3\x1C" + "1", content.Reconciliation("3"));
            Assert.Equal("33\x1C" + "3\x1C" + "00", content.TransactionReportAnalysisGenerate("3"));
            Assert.Equal("34\x1C" + "3\x1C" + "4", content.TransactionReportCardsetsTransactions(4, "3"));
            Assert.Equal("35", content.TransactionReportTotalSummary("3"));
            // The last field is a backslash and a letter: n when the sign is verified, e when it
            // is not.
            Assert.Equal("23\x1C" + "3\x1C" + "7\x1C\\n", content.DataInput(7, true, "3"));
            Assert.Equal("23\x1C" + "3\x1C" + "7\x1C\\e", content.DataInput(7, false, "3"));
        }
    }
}
