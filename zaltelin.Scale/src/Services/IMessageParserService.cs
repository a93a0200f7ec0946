/*
 * Per-protocol frame check, parsing and hex formatting used by the scale services.
 */
namespace zaltelin.Scale.Services
{
    public interface IMessageParserService
    {
        bool IsValid(byte[] msg);
        WeightResult ReadWeight(byte[] msg);
        string ParseUnknownMessage(byte[] msg);
    }
}
