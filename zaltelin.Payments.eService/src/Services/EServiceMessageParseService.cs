/*
 * Turns a raw terminal reply string into an EServiceTerminalData object. Create strips the framing
 * and splits the text on the FS separator into positional fields, reading the first two as the
 * command and the completion status. The last field is split again on commas into additional data.
 * The command picks one of the private helpers, and each helper fills its own section of the
 * result by fixed positions. For transaction replies the TLV block after the last comma is also
 * decoded into tags. Parse failures are caught in Create and come back as an invalid result with
 * GenericError status instead of an exception.
 */
using zaltelin.Payments.eService.Enums;
using zaltelin.Payments.eService.Models;
using System;
using System.Collections.Generic;

namespace zaltelin.Payments.eService.Services
{
    /// <summary>
    /// Has no fields, so one instance can parse any number of replies; each helper writes into the
    /// object Create passes by ref.
    /// </summary>
    public class EServiceMessageParseService
    {
        /// <summary>
        /// Fills the status section from the first five comma fields. An empty numeric field
        /// becomes -1 and an empty character field becomes '1'. The character is cast to the enum
        /// by its code, so "A" gives enum value 65 and the '1' fallback gives 49. A missing index
        /// or non-numeric text throws, and Create turns that into a GenericError result.
        /// </summary>
        private void ReadStatusData(ref EServiceTerminalData terminalData, string[] data)
        {
            terminalData.AdditionaTransactionData = new TerminalStatus();
            var CharactersMinimalNumber = string.IsNullOrEmpty(data[0]) ? -1 : int.Parse(data[0]);
            terminalData.AdditionaTransactionData.CharactersMinimalNumber = CharactersMinimalNumber;
            var CharactersMaximalNumber = string.IsNullOrEmpty(data[1]) == true ? -1 : int.Parse(data[1]);
            terminalData.AdditionaTransactionData.CharactersMaximalNumber = CharactersMaximalNumber;
            // char.Parse needs exactly one character, so a two-character field throws here.
            var allowedCharacters = string.IsNullOrEmpty(data[2]) == true ? '1' : char.Parse(data[2]);
            terminalData.AdditionaTransactionData.AllowedCharacters = (AllowedCharacters)allowedCharacters;
            var allowedSpecialCharacters = string.IsNullOrEmpty(data[3]) == true ? -1 : int.Parse(data[3]);
            terminalData.AdditionaTransactionData.AllowedSpecialCharacters = (AllowedSpecialCharacters)allowedSpecialCharacters;
            terminalData.AdditionaTransactionData.PropmtText = data[4];
        }

        /// <summary>
        /// Copies five comma fields into the general information section unchanged; with fewer than
        /// five fields the indexer throws and Create's catch handles it.
        /// </summary>
        private void GeneralInformationData(ref EServiceTerminalData terminalData, string[] data)
        {
            terminalData.GeneralInformation = new TerminalGeneralInformation();
            terminalData.GeneralInformation.Name = data[0];
            terminalData.GeneralInformation.FirstAddressLine = data[1];
            terminalData.GeneralInformation.SecondAddressLine = data[2];
            terminalData.GeneralInformation.Mid = data[3];
            terminalData.GeneralInformation.TerminalId = data[4];
        }

        /// <summary>
        /// Reads the summary report from a single FS field whose entries are separated by either
        /// '|' or ','. Index 0 is a heading. After it come ten groups of three, each a label, a
        /// count and an amount, running from sales at 1 to 3 through voided pre-authorisations at
        /// 28 to 30. All 31 entries must therefore exist. Empty counts and amounts become 0.
        /// </summary>
        private void DailyReportSummary(ref EServiceTerminalData terminalData, string data)
        {
            terminalData.DailyReportData = new DailyReport();
            string[] parameters = data.Split(new[] { '|', ',' });
            terminalData.DailyReportData.SummaryText = parameters[0];
            terminalData.DailyReportData.SalesText = parameters[1];
            terminalData.DailyReportData.SalesQuantity = !string.IsNullOrEmpty(parameters[2])
                ? int.Parse(parameters[2])
                : 0;
            // Amounts arrive in hundredths: "12345" becomes 123.45m. decimal.Parse follows the
            // current culture.
            terminalData.DailyReportData.SalesValue = !string.IsNullOrEmpty(parameters[3])
                ? decimal.Parse(parameters[3]) / 100
                : 0.0m;
            terminalData.DailyReportData.SalesVoidsText = parameters[4];
            terminalData.DailyReportData.SalesVoidsQuantity = !string.IsNullOrEmpty(parameters[5])
                ? int.Parse(parameters[5])
                : 0;
            terminalData.DailyReportData.SalesVoidsValue = !string.IsNullOrEmpty(parameters[6])
                ? decimal.Parse(parameters[6]) / 100
                : 0.0m;
            terminalData.DailyReportData.RefundsText = parameters[7];
            terminalData.DailyReportData.RefundsQuantity = !string.IsNullOrEmpty(parameters[8])
                ? int.Parse(parameters[8])
                : 0;
            terminalData.DailyReportData.RefundsValue = !string.IsNullOrEmpty(parameters[9])
                ? decimal.Parse(parameters[9]) / 100
                : 0.0m;
            terminalData.DailyReportData.RefundsVoidsText = parameters[10];
            terminalData.DailyReportData.RefundsVoidsQuantity = !string.IsNullOrEmpty(parameters[11])
                ? int.Parse(parameters[11])
                : 0;
            terminalData.DailyReportData.RefundsVoidsValue = !string.IsNullOrEmpty(parameters[12])
                ? decimal.Parse(parameters[12]) / 100
                : 0.0m;
            terminalData.DailyReportData.CompletionsText = parameters[13];
            terminalData.DailyReportData.CompletionsQuantity = !string.IsNullOrEmpty(parameters[14])
                ? int.Parse(parameters[14])
                : 0;
            terminalData.DailyReportData.CompletionsValue = !string.IsNullOrEmpty(parameters[15])
                ? decimal.Parse(parameters[15]) / 100
                : 0.0m;
            terminalData.DailyReportData.CompletionsVoidsText = parameters[16];
            terminalData.DailyReportData.CompletionsVoidsQuantity = !string.IsNullOrEmpty(parameters[17])
                ? int.Parse(parameters[17])
                : 0;
            terminalData.DailyReportData.CompletionsVoidsValue = !string.IsNullOrEmpty(parameters[18])
                ? decimal.Parse(parameters[18]) / 100
                : 0.0m;
            terminalData.DailyReportData.TotalText = parameters[19];
            terminalData.DailyReportData.TotalQuantity = !string.IsNullOrEmpty(parameters[20])
                ? int.Parse(parameters[20])
                : 0;
            terminalData.DailyReportData.TotalValue = !string.IsNullOrEmpty(parameters[21])
                ? decimal.Parse(parameters[21]) / 100
                : 0.0m;
            terminalData.DailyReportData.PreAuthText = parameters[22];
            terminalData.DailyReportData.PreAuthQuantity = !string.IsNullOrEmpty(parameters[23])
                ? int.Parse(parameters[23])
                : 0;
            terminalData.DailyReportData.PreAuthValue = !string.IsNullOrEmpty(parameters[24])
                ? decimal.Parse(parameters[24]) / 100
                : 0.0m;
            terminalData.DailyReportData.IncPreAuthText = parameters[25];
            terminalData.DailyReportData.IncPreAuthQuantity = !string.IsNullOrEmpty(parameters[26])
                ? int.Parse(parameters[26])
                : 0;
            terminalData.DailyReportData.IncPreAuthValue = !string.IsNullOrEmpty(parameters[27])
                ? decimal.Parse(parameters[27]) / 100
                : 0.0m;
            terminalData.DailyReportData.PreAuthVoidText = parameters[28];
            terminalData.DailyReportData.PreAuthVoidQuantity = !string.IsNullOrEmpty(parameters[29])
                ? int.Parse(parameters[29])
                : 0;
            terminalData.DailyReportData.PreAuthVoidValue = !string.IsNullOrEmpty(parameters[30])
                ? decimal.Parse(parameters[30]) / 100
                : 0.0m;
        }

        /// <summary>
        /// Maps the positional comma fields of a transaction reply onto TransactionDataDetails,
        /// then adds card data taken from the decoded TLV tags. Every index up to 32 must exist.
        /// Empty fields get fallbacks: the current local date and time, '?' for the reader and
        /// authorisation type codes, '1' for the authorisation method, and zero for numbers.
        /// Character codes become enum values by cast, so '?' gives 63.
        /// </summary>
        private void TransactionData(ref EServiceTerminalData terminalData, string[] additionalData, Dictionary<string, string> tags)
        {
            terminalData.TransactionData = new TransactionData();
            terminalData.TransactionData.Details = new TransactionDataDetails();
            terminalData.TransactionData.Details.AuthorizationCode = additionalData[0];
            terminalData.TransactionData.Details.ErrorMessage = additionalData[1];
            terminalData.TransactionData.Details.Mid = additionalData[2];
            terminalData.TransactionData.Details.MaskedCardNumber = additionalData[3];
            // DateTime.Parse and TimeSpan.Parse follow the current culture; an unparsable value
            // throws, and the whole reply becomes a GenericError result.
            var transactionDate = !string.IsNullOrEmpty(additionalData[4])
                    ? DateTime.Parse(additionalData[4])
                    : DateTime.Now;
            terminalData.TransactionData.Details.TransactionDate = transactionDate;
            var transactionTime = !string.IsNullOrEmpty(additionalData[5])
                    ? TimeSpan.Parse(additionalData[5])
                    : DateTime.Now.TimeOfDay;
            terminalData.TransactionData.Details.TransactionTime = transactionTime;
            terminalData.TransactionData.Details.CardBrandName = additionalData[6];
            var cardReaderType = !string.IsNullOrEmpty(additionalData[7])
                    ? char.Parse(additionalData[7])
                    : '?';
            terminalData.TransactionData.Details.CardReaderType = (CardReaderType)cardReaderType;
            terminalData.TransactionData.Details.TerminalId = additionalData[8];
            terminalData.TransactionData.Details.AuthorizationMessageNumber = additionalData[9];
            var authorizationType = !string.IsNullOrEmpty(additionalData[10])
                    ? char.Parse(additionalData[10])
                    : '?';
            terminalData.TransactionData.Details.AuthorizationType = (AuthorizationType)authorizationType;
            // Unlike the report amounts, these decimals are not divided by 100, so the field text
            // is taken as the amount itself.
            decimal valuePLN = !string.IsNullOrEmpty(additionalData[11])
                ? decimal.Parse(additionalData[11])
                : decimal.Zero;
            terminalData.TransactionData.Details.ValuePLN = valuePLN;
            char authorizationMethod = !string.IsNullOrEmpty(additionalData[12])
                    ? char.Parse(additionalData[12])
                    : '1';
            terminalData.TransactionData.Details.AuthorizationMethod = (AuthorizationMethod)authorizationMethod;
            // The counter is hex text: "001A" gives 26.
            var emvCardTransactionCounter = !string.IsNullOrEmpty(additionalData[13])
                    ? Int32.Parse(additionalData[13], System.Globalization.NumberStyles.HexNumber)
                    : 0;
            terminalData.TransactionData.Details.EmvCardTransactionCounter = emvCardTransactionCounter;
            terminalData.TransactionData.Details.EmvTransactionCryptogram = additionalData[14];
            terminalData.TransactionData.Details.EmvApplicationId = additionalData[15];
            // Reading resumes at position 20; positions 16 to 19 are not mapped into the details.
            terminalData.TransactionData.Details.TVR = additionalData[20];
            terminalData.TransactionData.Details.TSI = additionalData[21];
            terminalData.TransactionData.Details.TransactionTitle = additionalData[22];
            var printingIndicator = !string.IsNullOrEmpty(additionalData[23])
                   ? int.Parse(additionalData[23])
                   : 0;
            terminalData.TransactionData.Details.PrintingIndicator = printingIndicator;
            terminalData.TransactionData.Details.TransactionCurrency = additionalData[24];
            terminalData.TransactionData.Details.TerminalCurrency = additionalData[25];
            var value = !string.IsNullOrEmpty(additionalData[26])
                  ? decimal.Parse(additionalData[26])
                  : decimal.Zero;
            terminalData.TransactionData.Details.Value = value;
            var currencyRate = !string.IsNullOrEmpty(additionalData[27])
                  ? decimal.Parse(additionalData[27])
                  : decimal.Zero;
            terminalData.TransactionData.Details.CurrencyRate = currencyRate;
            terminalData.TransactionData.Details.DccText = additionalData[28];
            terminalData.TransactionData.Details.AdditionalDccText = additionalData[29];
            var cashbackCashValue = !string.IsNullOrEmpty(additionalData[30])
                 ? decimal.Parse(additionalData[30])
                 : decimal.Zero;
            terminalData.TransactionData.Details.CashbackCashValue = cashbackCashValue;
            var cardOfflineBalance = !string.IsNullOrEmpty(additionalData[31])
                  ? decimal.Parse(additionalData[31])
                  : decimal.Zero;
            terminalData.TransactionData.Details.CardOfflineBalance = cardOfflineBalance;
            var dccCurrencyPrecision = !string.IsNullOrEmpty(additionalData[32])
                 ? int.Parse(additionalData[32])
                 : 0;
            terminalData.TransactionData.Details.DccCurrencyPrecision = dccCurrencyPrecision;
            // A tag absent from the reply leaves its property null.
            terminalData.TransactionData.Details.BlikReferenceCode = tags.ContainsKey("DF01") ? tags["DF01"] : null;
            terminalData.TransactionData.Details.BlikEnteredCode = tags.ContainsKey("DF02") ? tags["DF02"] : null;
            // DF05 is read as two two-digit decimal numbers passed to YearMonth in order, so
            // "2512" gives 25 and 12. A value shorter than four characters throws in Substring.
            terminalData.TransactionData.Details.CardExpiryDate = tags.ContainsKey("DF05") ?
                new YearMonth(int.Parse(tags["DF05"].Substring(0, 2)), int.Parse(tags["DF05"].Substring(2, 2)))
                : default(YearMonth?);
        }

        /// <summary>
        /// Returns IsValid false with GenericError for null input or for any exception thrown
        /// inside. Otherwise IsValid is true, even for a command that matches no case; such a
        /// result carries only Command and status.
        /// </summary>
        public EServiceTerminalData Create(string data)
        {
            try
            {
                if (data == null)
                {
                    return new EServiceTerminalData()
                    {
                        TransactionCompletionStatus = CompletionStatus.GenericError,
                        IsValid = false
                    };
                }
                // Drops leading STX characters and cuts at the first ETX, which also removes the
                // checksum byte that follows it.
                data = ClearData(data);
                var parameters = data.Split(new[] { Convert.ToChar(ConstFlags.FS) });
                // With only two FS fields this is the status text itself, which has no comma, so
                // hasTransactionData stays false.
                var additionalData = parameters[parameters.Length - 1].Split(new[] { ',' });
                // Non-numeric command or status text, or a reply with no FS, throws here and ends
                // in the catch. Any number is accepted as a JobIdentifier, whether or not the enum
                // defines it.
                var command = int.Parse(parameters[0]);
                var status = int.Parse(parameters[1]);
                var parsedData = new EServiceTerminalData
                {
                    Command = (JobIdentifier)command,
                    TransactionCompletionStatus = (CompletionStatus)status,
                    IsValid = true
                };
                // One comma in the last field is enough: "a," splits into two elements.
                var hasTransactionData = additionalData != null && additionalData.Length > 1;
                switch (parsedData.Command)
                {
                    case JobIdentifier.StatusRead:
                        if (hasTransactionData)
                        {
                            ReadStatusData(ref parsedData, additionalData);
                        }
                        if (parameters.Length > 2)
                        {
                            // The transaction status field is hex: "1F" gives 31.
                            parsedData.TransactionStatus = (TransactionStatus)int.Parse(parameters[2], System.Globalization.NumberStyles.HexNumber);
                        }
                        if (parameters.Length > 3)
                        {
                            parsedData.SequencePromptNumber = !string.IsNullOrEmpty(parameters[3])
                                ? int.Parse(parameters[3])
                                : 0;
                        }

                        break;

                    case JobIdentifier.GeneralInformationRead:
                        if (hasTransactionData)
                        {
                            GeneralInformationData(ref parsedData, additionalData);
                        }

                        break;

                    case JobIdentifier.TransactionEnd:
                    case JobIdentifier.LastTransactionDataRead:
                    case JobIdentifier.TransactionAnalysisDetails:
                        if (hasTransactionData)
                        {
                            // Tags come from the text after the last comma of the whole cleared
                            // reply. The dictionary returned by TlvInterpreter.ConvertTags
                            // replaces the parsed one before the helper reads DF01, DF02 and DF05.
                            var tags = ParseAllTLVTags(data);
                            tags = TlvInterpreter.ConvertTags(tags);
                            TransactionData(ref parsedData, additionalData, tags);
                            // FS fields 2 to 4 hold the type, result and number. An unparsable
                            // type or result falls back to 0, but a reply with fewer than five FS
                            // fields throws.
                            parsedData.TransactionData.TransactionType = (TransactionType)(int.TryParse(parameters[2], out int transactionType) ? transactionType : 0);
                            parsedData.TransactionData.TransactionResult = (TransactionResult)(int.TryParse(parameters[3], out int transactionResult) ? transactionResult : 0);
                            parsedData.TransactionData.TransactionNumber = parameters[4];
                        }

                        break;

                    case JobIdentifier.TransactionReport:
                    case JobIdentifier.TransactionAnalysis:
                        // DailyReportData is set to a new report for these commands even when the
                        // reply has no comma data.
                        parsedData.DailyReportData = new DailyReport();
                        if (hasTransactionData)
                        {
                            parsedData.DailyReportData.NumberOfFirstTransaction = additionalData[0];
                            parsedData.DailyReportData.NumberOfLastTransaction = additionalData[1];
                        }

                        break;

                    case JobIdentifier.SummaryReport:
                    case JobIdentifier.TransactionAnalysisSummary:
                        parsedData.DailyReportData = new DailyReport();
                        // The summary comes from FS field 2, not from the comma data;
                        // DailyReportSummary replaces the empty report created just above.
                        if (parameters != null && parameters.Length >= 3 && !string.IsNullOrEmpty(parameters[2]))
                        {
                            DailyReportSummary(ref parsedData, parameters[2]);
                        }

                        break;
                }

                return parsedData;
            }
            catch (Exception)
            {
                return new EServiceTerminalData()
                {
                    TransactionCompletionStatus = CompletionStatus.GenericError,
                    IsValid = false
                };
            }
        }

        /// <summary>
        /// TrimStart removes every leading STX, not only the first. With no ETX the rest of the
        /// text is kept whole. Empty input returns empty, which then fails int.Parse in Create.
        /// </summary>
        private static string ClearData(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return string.Empty;
            }
            data = data.TrimStart(Convert.ToChar(ConstFlags.STX));
            var etx = data.IndexOf(Convert.ToChar(ConstFlags.ETX));
            if (etx != -1)
            {
                data = data.Substring(0, etx);
            }
            return data;
        }

        /// <summary>
        /// Converts each pair of hex digits to one character, so "4142" gives "AB". An odd-length
        /// string throws on its last Substring.
        /// </summary>
        private static string HexToAscii(string hex)
        {
            string ascii = "";
            for (int i = 0; i < hex.Length; i += 2)
            {
                int ch = int.Parse(hex.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
                ascii += ((char)ch).ToString();
            }
            return ascii;
        }


        /// <summary>
        /// Decodes hex TLV data into a map from tag to hex value. If a tag's first byte has all of
        /// its low five bits set, a second byte joins the tag. For example "DF0103414243" yields
        /// tag "DF01" with value "414243": 0xDF has those bits set, and length 03 means three
        /// bytes, which is six hex digits. Parsing stops at the first truncated element and returns
        /// what it has. A repeated tag keeps its last value.
        /// </summary>
        private static Dictionary<String, String> ParseAllTLVTags(string input)
        {
            // próba podzielenia danych po ostatnim przecinu, wg. dokumentacji jako ostatnia wartość idą TLV_DATA
            var tagsDictonary = new Dictionary<string, string>();
            int separator = input.LastIndexOf(',');
            if (separator == -1 || (separator == input.Length - 1))
            {
                return tagsDictonary;
            }

            var tagsString = input.Substring(separator + 1).Trim();
            int index = 0;
            while (index < tagsString.Length)
            {
                if (index + 2 > tagsString.Length)
                {
                    break;
                }
                string tag = tagsString.Substring(index, 2);
                index += 2;
                // A non-hex tag makes Convert.ToByte throw, and the exception reaches Create's
                // catch.
                if ((Convert.ToByte(tag, 16) & 0x1F) == 0x1F)
                {
                    if (index + 2 > tagsString.Length)
                    {
                        break;
                    }
                    tag += tagsString.Substring(index, 2);
                    index += 2;
                }
                if (index + 2 > tagsString.Length)
                {
                    break;
                }
                string lengthHex = tagsString.Substring(index, 2);
                index += 2;
                // The single length byte counts bytes from 0 to 255 and is doubled to count hex
                // digits.
                int length = Convert.ToInt32(lengthHex, 16) * 2;
                if (index + length > tagsString.Length)
                {
                    break;
                }
                string value = tagsString.Substring(index, length);
                index += length;
                tagsDictonary[tag] = value;
            }
            return tagsDictonary;
        }
    }
}
