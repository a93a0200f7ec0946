namespace zaltelin.Payments.eService.Enums
{
    /// <summary>
    /// Completion status of a command, the second field of every reply; GenericError when the reply could not be read.
    /// </summary>
    public enum CompletionStatus
    {
        GenericError = -1
    }
}
