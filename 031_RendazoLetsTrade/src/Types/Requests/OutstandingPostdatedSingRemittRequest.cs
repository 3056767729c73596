/*
 * Holds the ordering account, a start and end date, an entry limit and a scroll reference for a
 * request on outstanding postdated single remittances, all as plain properties.
 */
using System;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class OutstandingPostdatedSingRemittRequest
    {
        private Account _orderingCustAcct;
        /// <summary>
        /// The dates and the limit are non-nullable value types, so when unset they hold
        /// DateTime.MinValue and 0 rather than null.
        /// </summary>
        private DateTime _startDate;
        private DateTime _endDate;
        private int _maxNo_Entries;
        /// <summary>
        /// Starts null, as does OrderingCustAcct.
        /// </summary>
        private string _scrollRef;

        public override string ToString()
        {
            return this.ToNameValueString(false);
        }


        public string ScrollRef
        {
            get { return _scrollRef; }
            set { _scrollRef = value; }
        }

        public int MaxNo_Entries
        {
            get { return _maxNo_Entries; }
            set { _maxNo_Entries = value; }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        public Account OrderingCustAcct
        {
            get { return _orderingCustAcct; }
            set { _orderingCustAcct = value; }
        }
    }
}
