using System;

namespace zaltelin.Payments.eService.Exceptions
{
    /// <summary>
    /// Thrown when the local port given for the link is already taken.
    /// </summary>
    public class PortAlreadyInUseException : Exception
    {
        public PortAlreadyInUseException(string message) : base(message)
        {
        }
    }
}
