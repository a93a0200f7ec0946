/*
 * Thrown by ReConnect and CheckConnection when Initialize has never created a port; the protected
 * constructor supports serialization.
 */
using System;
using System.Runtime.Serialization;

namespace zaltelin.Scale.Exceptions
{
    [Serializable]
    public class NotInitializedException : Exception
    {
        public NotInitializedException()
        {
        }

        protected NotInitializedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
