namespace zaltelin.Payments.eService.Services
{
    /// <summary>
    /// Control bytes of the terminal's frames.
    /// </summary>
    public static class ConstFlags
    {
        public const byte STX = 0x02;
        public const byte ETX = 0x03;
        public const byte FS = 0x1C;
        public const byte GS = 0x1D;
        public const byte RS = 0x1E;
    }
}
