namespace zaltelin.Fiscalization.NovitusOnline.Utils
{
    /// <summary>
    /// Control bytes sent to the printer outside a frame.
    /// </summary>
    public static class ConstFlags
    {
        /// <summary>
        /// DLE: the one-byte extended status request.
        /// </summary>
        public const byte DLE2 = 0x10;
    }
}
