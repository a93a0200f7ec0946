namespace zaltelin.Payments.eService.Enums
{
    /// <summary>
    /// How the transaction was authorised; '?' when the reply does not say.
    /// </summary>
    public enum AuthorizationType : ushort
    {
        Unknown = '?'
    }
}
