namespace zaltelin.Payments.eService.Enums
{
    /// <summary>
    /// Characters the terminal accepts at a prompt; '1' when the reply names none.
    /// </summary>
    public enum AllowedCharacters : ushort
    {
        Numeric = '1'
    }
}
