namespace zaltelin.Fiscalization.Abstractions.Models
{
    /// <summary>
    /// The device's unique number and the number of the last document printed.
    /// </summary>
    public class CountersStatus
    {
        public string IdentificationNumber { get; set; }
        public int LastReceiptNumber { get; set; }
    }
}
