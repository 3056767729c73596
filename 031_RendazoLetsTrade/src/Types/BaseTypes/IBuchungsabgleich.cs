/*
 * Declares a contract for reconciling an account-movements response against a stored
 * BookingHashBlob: derive a new from-date, compare, build a new blob, and adjust start balance,
 * from-date and bookings.
 */
using System;
using Rendazo.LetsTrade.Types.Responses;

namespace Rendazo.LetsTrade.Types.BaseTypes
{
    public interface IBuchungsabgleich
    {
        DateTime CreateNewFromDate(AccountMovementsSpecifiedPeriodResponse Response, DateTime? ActualFromDate);
        /// <summary>
        /// Response is passed by ref, so an implementation may replace the caller's response
        /// object, not only change it.
        /// </summary>
        bool Comparision(ref AccountMovementsSpecifiedPeriodResponse Response, BookingHashBlob Blob);
        BookingHashBlob CreateNewBlob(AccountMovementsSpecifiedPeriodResponse InitialResponse, AccountMovementsSpecifiedPeriodResponse ResponseFromNewStartDate, DateTime FromDate);
        void AdjustStartBalance(AccountMovementsSpecifiedPeriodResponse Response);
        void AdjustFromDate(AccountMovementsSpecifiedPeriodResponse Response, DateTime? FromDate);
        void AdjustBookings(AccountMovementsSpecifiedPeriodResponse Response, DateTime? FromDate, DateTime? EndDate);
    }
}
