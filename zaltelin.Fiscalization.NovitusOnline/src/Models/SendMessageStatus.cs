namespace zaltelin.Fiscalization.NovitusOnline.Models
{
    /// <summary>
    /// Outcome of one command: whether the printer accepted it, its reply and its error code.
    /// </summary>
    public class SendMessageStatus
    {
        public SendMessageStatus(bool isSuccess, string rawMessage, int errorCode = 0)
        {
            IsSuccess = isSuccess;
            RawMessage = rawMessage;
            ErrorCode = errorCode;
        }

        public bool IsSuccess { get; }
        public string RawMessage { get; }
        public int ErrorCode { get; }
    }
}
