using System;

namespace zaltelin.Payments.eService.Exceptions
{
    /// <summary>
    /// Thrown when an amount has more than two decimals or more than eight digits in grosze.
    /// </summary>
    public class PaymentAmmountException : Exception
    {
        public PaymentAmmountException(string message) : base(message)
        {
        }
    }
}
