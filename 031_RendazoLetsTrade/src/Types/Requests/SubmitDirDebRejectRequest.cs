/*
 * Gathers the data for rejecting a direct debit: the ordering and customer accounts, the booking
 * time, the amount, two client name lines, a Primanot value, an order ID and purpose lines. No
 * constructor runs, so every reference, including the PaymtPurpose list, starts null.
 */
using System.Collections.Generic;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class SubmitDirDebRejectRequest
    {
        private Account _orderingCustAcct;
        private Timestamp _bookingTimestamp;
        private Amount _amount;
        private Account _account;
        private string _clientName_1;
        private string _clientName_2;
        private string _primanoteKBC;
        private string _orderId;
        private List<string> _paymtPurpose;
        public override string ToString()
        {
           return this.ToNameValueString(false);
        }

        /// <summary>
        /// A caller must assign a list before adding lines, because the field starts null.
        /// </summary>
        public List<string> PaymtPurpose
        {
            get { return _paymtPurpose; }
            set { _paymtPurpose = value; }
        }

        public string OrderID
        {
            get { return _orderId; }
            set { _orderId = value; }
        }

        /// <summary>
        /// Exposes _primanoteKBC under a different name.
        /// </summary>
        public string Primanot
        {
            get { return _primanoteKBC; }
            set { _primanoteKBC = value; }
        }

        public string ClientName_2
        {
            get { return _clientName_2; }
            set { _clientName_2 = value; }
        }

        public string ClientName_1
        {
            get { return _clientName_1; }
            set { _clientName_1 = value; }
        }

        public Account OrderingCustAcct
        {
            get { return _orderingCustAcct; }
            set { _orderingCustAcct = value; }
        }

        public Amount Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        /// <summary>
        /// Booking_Time and CustAcct below map to _bookingTimestamp and _account, so their property
        /// names differ from the field names.
        /// </summary>
        public Timestamp Booking_Time
        {
            get { return _bookingTimestamp; }
            set { _bookingTimestamp = value; }
        }

        public Account CustAcct
        {
            get { return _account; }
            set { _account = value; }
        }

    }
}
