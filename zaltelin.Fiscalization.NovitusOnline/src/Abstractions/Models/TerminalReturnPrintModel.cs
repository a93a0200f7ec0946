namespace zaltelin.Fiscalization.Abstractions.Models
{
    /// <summary>
    /// Data of a terminal refund confirmation; not supported by this driver.
    /// </summary>
    public class TerminalReturnPrintModel
    {
    }
}
