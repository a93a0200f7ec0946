/*
 * Thrown by CheckConnection when a closed port stays closed after one reopen attempt; the
 * protected constructor supports serialization.
 */
using System;
using System.Runtime.Serialization;

namespace zaltelin.Scale.Exceptions
{
    [Serializable]
    public class CannotConnectException : Exception
    {
        public CannotConnectException()
        {
        }

        protected CannotConnectException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

}
