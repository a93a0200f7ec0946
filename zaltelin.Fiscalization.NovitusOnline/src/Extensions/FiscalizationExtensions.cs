using System.Globalization;
using zaltelin.Fiscalization.Abstractions;
using zaltelin.Fiscalization.Abstractions.Enums;
using zaltelin.Fiscalization.NovitusOnline.Models;

namespace zaltelin.Fiscalization.NovitusOnline.Extensions
{
    /// <summary>
    /// Conversions to the printer's formats and to results.
    /// </summary>
    public static class FiscalizationExtensions
    {
        /// <summary>
        /// Two decimals, '.' as separator and no grouping, e.g. 1234.5 gives "1234.50".
        /// </summary>
        public static string ToDecimalString(this decimal value)
        {
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The printer's number of the payment form.
        /// </summary>
        public static int ToNovitusPaymentType(this PaymentMethod paymentMethod)
        {
            return paymentMethod == PaymentMethod.Card ? 2 : 0;
        }

        public static FiscalizationResult<T> ToFiscalizationResult<T>(this SendMessageStatus status, T result)
        {
            return status.IsSuccess
                ? new FiscalizationResult<T>(status.RawMessage, result)
                : new FiscalizationResult<T>(status.RawMessage, result, new FiscalizationError(status.ErrorCode));
        }
    }
}
