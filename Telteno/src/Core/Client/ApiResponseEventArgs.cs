using System;

namespace Telteno.Core.Client
{
    /// <summary>
    /// Carries the response of a call to the success event of its operation.
    /// </summary>
    public class ApiResponseEventArgs : EventArgs
    {
        public ApiResponseEventArgs(ApiResponse apiResponse)
        {
            ApiResponse = apiResponse;
        }

        public ApiResponse ApiResponse { get; }
    }

    /// <summary>
    /// Carries the exception of a failed call to the error event of its operation.
    /// </summary>
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }
}
