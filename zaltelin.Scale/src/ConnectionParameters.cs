/*
 * Parity and data-bit pairs that Initialize maps onto SerialPort settings.
 */
namespace zaltelin.Scale
{
    public enum ConnectionParameters
    {
        E81,
        n81,
        o81,
        E71,
        o71
    }
}
