using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.Responses;

namespace Rendazo.LetsTrade.Types
{
    /// <summary>
    /// The matching hash of a booking.
    /// </summary>
    public partial class BookingHash
    {
        public BookingHash()
        {
        }

        public BookingHash(string hash)
        {
            Hash = hash;
        }

        public string Hash { get; set; }

        public string GetHash()
        {
            return Hash;
        }
    }

    /// <summary>
    /// The matching hash of a booking: the fields that identify it, hashed (SHA-1, hex).
    /// </summary>
    public partial class CalculateBookingHash
    {
        private readonly StringBuilder fields = new StringBuilder();

        private void Add(object value)
        {
            fields.Append(Convert.ToString(value, CultureInfo.InvariantCulture)).Append('|');
        }

        /// <summary>
        /// A bonus programme booking: amount and unit, and unless amountOnly also date, name and purpose.
        /// </summary>
        public void InsertBonusCardBooking(SwiftStatementLine line, bool amountOnly)
        {
            Add(line.Amount == null ? 0 : line.Amount.Value);
            Add(line.Amount == null ? null : line.Amount.Currency);
            if (amountOnly)
                return;
            Add(line.EntryDate.ToString("yyyyMMdd"));
            Add(line.Name);
            foreach (string purpose in line.PurposeLines)
                Add(purpose);
        }

        /// <summary>
        /// A PayPal booking: its transaction id, date and amount.
        /// </summary>
        public void InsertPayPalBooking(SwiftStatementLine line, string transactionID)
        {
            Add(transactionID);
            Add(line.EntryDate.ToString("yyyyMMdd"));
            Add(line.Amount == null ? 0 : line.Amount.Value);
            Add(line.Amount == null ? null : line.Amount.Currency);
        }

        public BookingHash GetHash()
        {
            using (SHA1 sha = SHA1.Create())
                return new BookingHash(BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(fields.ToString()))).Replace("-", ""));
        }
    }
}

namespace Rendazo.LetsTrade.Types.BaseTypes
{
    /// <summary>
    /// Reconciles a turnover download with the bookings delivered before (kept as hashes in a blob), so that
    /// downloads may overlap without bookings being delivered twice.
    /// </summary>
    public partial class Buchungsabgleich : IBuchungsabgleich
    {
        private static List<SwiftStatementLine> Lines(AccountMovementsSpecifiedPeriodResponse response)
        {
            return response == null || response.BookedTransactions == null ? new List<SwiftStatementLine>() : response.BookedTransactions.StatementLines;
        }

        /// <summary>
        /// The last booking day of the download, from which the next one starts; MinValue without bookings.
        /// </summary>
        public DateTime CreateNewFromDate(AccountMovementsSpecifiedPeriodResponse Response, DateTime? ActualFromDate)
        {
            List<SwiftStatementLine> lines = Lines(Response);
            return lines.Count == 0 ? DateTime.MinValue : lines.Max(l => l.EntryDate).Date;
        }

        /// <summary>
        /// Marks each booking as new (sa_Insert) or already delivered (sa_Ignore); true when there is a new one.
        /// </summary>
        public bool Comparision(ref AccountMovementsSpecifiedPeriodResponse Response, BookingHashBlob Blob)
        {
            bool anyNew = false;
            foreach (SwiftStatementLine line in Lines(Response))
            {
                bool known = Blob != null && line.MatchingHash != null && Blob.Hashes.Contains(line.MatchingHash.GetHash()) && line.EntryDate.Date >= Blob.Grenztag.Date;
                line.Action = known ? StatementAction.sa_Ignore : StatementAction.sa_Insert;
                anyNew |= !known;
            }
            return anyNew;
        }

        /// <summary>
        /// The blob for the next download: the hashes of the bookings from FromDate on, of both downloads.
        /// </summary>
        public BookingHashBlob CreateNewBlob(AccountMovementsSpecifiedPeriodResponse InitialResponse, AccountMovementsSpecifiedPeriodResponse ResponseFromNewStartDate, DateTime FromDate)
        {
            BookingHashBlob blob = new BookingHashBlob { UseBlob = true, Grenztag = FromDate, Methode = Abgleichmethode.MitAdjustment };
            foreach (SwiftStatementLine line in Lines(InitialResponse).Concat(Lines(ResponseFromNewStartDate)))
                if (line.EntryDate.Date >= FromDate.Date && line.MatchingHash != null && !blob.Hashes.Contains(line.MatchingHash.GetHash()))
                    blob.Hashes.Add(line.MatchingHash.GetHash());
            return blob;
        }

        /// <summary>
        /// Opening balance = closing balance less the bookings of the download.
        /// </summary>
        public void AdjustStartBalance(AccountMovementsSpecifiedPeriodResponse Response)
        {
            SwiftStatement statement = Response.BookedTransactions;
            if (statement == null || statement.ClosingBalance == null || statement.ClosingBalance.Amount == null)
                return;
            decimal sum = statement.StatementLines.Where(l => l.Amount != null).Sum(l => l.Amount.Value);
            statement.OpeningBalance = new Balance
            {
                Amount = new Amount(statement.ClosingBalance.Amount.Value - sum, statement.ClosingBalance.Amount.Currency),
                Date = statement.StatementLines.Count == 0 ? statement.ClosingBalance.Date : statement.StatementLines.Min(l => l.EntryDate)
            };
        }

        /// <summary>
        /// Drops the bookings before FromDate.
        /// </summary>
        public void AdjustFromDate(AccountMovementsSpecifiedPeriodResponse Response, DateTime? FromDate)
        {
            AdjustBookings(Response, FromDate, null);
        }

        /// <summary>
        /// Keeps only the bookings from FromDate to EndDate.
        /// </summary>
        public void AdjustBookings(AccountMovementsSpecifiedPeriodResponse Response, DateTime? FromDate, DateTime? EndDate)
        {
            Lines(Response).RemoveAll(l => (FromDate.HasValue && l.EntryDate.Date < FromDate.Value.Date) || (EndDate.HasValue && l.EntryDate.Date > EndDate.Value.Date));
        }
    }
}
