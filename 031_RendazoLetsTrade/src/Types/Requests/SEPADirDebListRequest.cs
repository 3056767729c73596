/*
 * Holds an optional date range for listing SEPA direct debits.
 */
using System;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class SEPADirDebListRequest
    {
        /// <summary>
        /// Nullable, so an unset bound stays null and can be told apart from a real date such as
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? _startDate;
        private DateTime? _endDate;

        public override string ToString()
        {
            return this.ToNameValueString(false);
        }

        public DateTime? StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        public DateTime? EndDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }
    }
}
