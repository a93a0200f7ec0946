/*
 * Numbers written as the first field of every request and read back from the first field of every
 * reply, so they must match the terminal's own numbering; StatusRead, for example, goes out as
 * "20".
 */
namespace zaltelin.Payments.eService.Enums
{
    /// <summary>
    /// Command identifier, the first field of every frame.
    /// </summary>
    public enum JobIdentifier
    {
        TransactionBeginning = 1,
        StatusRead = 20,
        Reconciliation = 21,
        TransactionEnd = 22,
        DataInput = 23,
        TransactionReport = 24,
        SummaryReport = 25,
        GeneralInformationRead = 26,
        LastTransactionDataRead = 27,
        TransactionAnalysis = 33,
        TransactionAnalysisDetails = 34,
        TransactionAnalysisSummary = 35
    }
}
