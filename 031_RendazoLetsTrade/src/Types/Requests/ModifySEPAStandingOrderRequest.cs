/*
 * Builds a request to modify a SEPA standing order on top of SEPABaseOrder. It adds the order
 * reference, the payee name, the amount, the purpose, the execution date, the SEPA XML data and
 * the standing order parameters. The constructor fills the inherited Amount and PayeeAcct and this
 * class's own standing order details, so callers can set their nested values at once.
 */
using System;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    /// <summary>
    /// Modification of a standing order, where the properties according to 
    /// SEPAStandingOrder_Details and SEPAStandingOrderDetails are permissible.
    /// </summary>
    public class ModifySEPAStandingOrderRequest : SEPABaseOrder
    {
        private StandingOrder_Details _standingOrder_Details;
        private string _orderId;
        private string _payeeName;
        /// <summary>
        /// The field behind RemittAmount is separate from the inherited Amount that the constructor
        /// creates, and it starts null.
        /// </summary>
        private Amount _amount;
        private string _purpose;
        /// <summary>
        /// Left unset, ExecutionDate returns DateTime.MinValue.
        /// </summary>
        private DateTime _executionDate;
        private string _sepaPainDescriptor;
        private SEPAPainInformation _sepaPainInformation;

        /// <summary>
        /// Without these three allocations, writing a nested value, such as a member of
        /// SEPAStandingOrder_Details, on a fresh instance would throw NullReferenceException.
        /// </summary>
        public ModifySEPAStandingOrderRequest()
        {
            base.Amount = new Amount();
            _standingOrder_Details = new StandingOrder_Details();
            base.PayeeAcct = new Account();
        }

        /// <summary>
        /// Referenznummer der Überweisung
        /// </summary>
        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; }
        }

        /// <summary>
        /// Zahlungsempfänger
        /// </summary>
        public string RecipientName
        {
            get { return _payeeName; }
            set { _payeeName = value; }
        }

        /// <summary>
        /// Betrag
        /// </summary>
        public Amount RemittAmount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        /// <summary>
        /// Verwendungszweck
        /// </summary>
        public string Purpose
        {
            get { return _purpose; }
            set { _purpose = value; }
        }

        /// <summary>
        /// Datum der Ausführung
        /// </summary>
        public DateTime ExecutionDate
        {
            get { return _executionDate; }
            set { _executionDate = value; }
        }

        /// <summary>
        /// SEPA-XML-Nachricht-Beschreibung
        /// </summary>
        public string SEPAPainDescriptor
        {
            get { return _sepaPainDescriptor; }
            set { _sepaPainDescriptor = value; }
        }

        /// <summary>
        /// Dauerauftragsparameter. 
        /// </summary>
        public StandingOrder_Details SEPAStandingOrder_Details
        {
            // Assigning null here undoes the constructor's default, so any later nested access
            // must check for it.
            get { return _standingOrder_Details; }
            set { _standingOrder_Details = value; }
        }

        /// <summary>
        /// SEPA-XML-Nachricht
        /// </summary>
        public SEPAPainInformation SepaPainInformation
        {
            get { return _sepaPainInformation; }
            set { _sepaPainInformation = value; }
        }

        /// <summary>
        /// Renders through the ToNameValueString extension, passing false.
        /// </summary>
        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
}
