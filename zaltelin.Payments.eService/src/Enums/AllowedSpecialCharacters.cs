namespace zaltelin.Payments.eService.Enums
{
    /// <summary>
    /// Special characters the terminal accepts at a prompt; -1 when the reply names none.
    /// </summary>
    public enum AllowedSpecialCharacters
    {
        None = -1
    }
}
