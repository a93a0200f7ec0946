using System;

namespace zaltelin.Payments.eService.Exceptions
{
    /// <summary>
    /// Thrown when the terminal stops sending in the middle of a reply.
    /// </summary>
    public class ReadTimeoutException : Exception
    {
        public ReadTimeoutException()
        {
        }
    }
}
