/*
 * Holds a terminal's name, both address lines, MID and terminal ID, read in that order from the
 * five comma-separated entries of a 26 reply.
 */
namespace zaltelin.Payments.eService.Models
{
    /// <summary>
    /// The terminal's owner and identifiers.
    /// </summary>
    public class TerminalGeneralInformation
    {
        public string Name { get; set; }
        public string FirstAddressLine { get; set; }
        public string SecondAddressLine { get; set; }
        public string Mid { get; set; }
        public string TerminalId { get; set; }
    }
}
