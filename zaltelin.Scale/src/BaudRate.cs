/*
 * Baud rates for Initialize; each member's value is cast and passed to SerialPort.
 */
namespace zaltelin.Scale
{
    public enum BaudRate
    {
        _2400 = 2400,
        _4800 = 4800,
        _9600 = 9600,
        _19200 = 19200,
        _38400 = 38400,
        _57600 = 57600,
        _115200 = 115200,
    }
}
