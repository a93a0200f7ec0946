using zaltelin.Payments.eService.Enums;

namespace zaltelin.Payments.eService.Models
{
    /// <summary>
    /// The prompt the terminal shows while it waits for data input.
    /// </summary>
    public class TerminalStatus
    {
        public int CharactersMinimalNumber { get; set; }
        public int CharactersMaximalNumber { get; set; }
        public AllowedCharacters AllowedCharacters { get; set; }
        public AllowedSpecialCharacters AllowedSpecialCharacters { get; set; }
        public string PropmtText { get; set; }
    }
}
