namespace zaltelin.Fiscalization.NovitusOnline.Models
{
    /// <summary>
    /// The printer's answer to the status request: last error, counters and four flag bytes.
    /// Flags[0] holds the mechanism bits (paper out, cover open, mechanism error), Flags[1] the
    /// controller bits (in menu, awaiting the user, commands disabled).
    /// </summary>
    public class ExtendedStatus
    {
        public int LastError { get; set; }
        public int LastPrintNumber { get; set; }
        public int LastReceiptNumber { get; set; }
        public byte[] Flags { get; set; }

        public bool PaperOut => (Flags[0] & 0x01) != 0;
        public bool PrinterCoverOpen => (Flags[0] & 0x02) != 0;
        public bool PrintingMechanismError => (Flags[0] & 0x04) != 0;
        public bool PrinterInMenu => (Flags[1] & 0x01) != 0;
        public bool AwaitingUserInteraction => (Flags[1] & 0x02) != 0;
        public bool ProcessingCommandsDisabled => (Flags[1] & 0x04) != 0;
    }
}
