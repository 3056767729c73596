/*
 * Describes a change to a postdated SEPA single remittance: the order reference, the payee's name,
 * IBAN and BIC, the amount, the purpose, the execution date, a schema check flag and the SEPA XML
 * message data. Each property reads or writes its own private field with no checks. ToString
 * renders the object through the shared name-value helper.
 */
using System;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.PropertyTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class ModifyPostdatedSEPASingRemittRequest
    {
        private string _orderId;
        private string _payeeName;
        private string _iban;
        private string _bic;
        /// <summary>
        /// Only the amount gets an instance at construction, so RemittAmount is non-null until a
        /// caller assigns null. The other reference fields start null.
        /// </summary>
        private Amount _amount = new Amount();
        private string _purpose;
        private bool _verifySchema;
        /// <summary>
        /// A DateTime defaults to DateTime.MinValue, which ExecutionDate returns when it is never
        /// set.
        /// </summary>
        private DateTime _executionDate;
        private SEPAPainInformation _sepaPainInformation;
        private string _sepaPainDescriptor;

        public override string ToString()
        {
            return this.ToNameValueString(false);
        }

        /// <summary>
        /// Referenznummer der Überweisung.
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
        /// Zahlungsempfänger
        /// </summary>
        public string IBAN
        {
            get { return _iban; }
            set { _iban = value; }
        }

        /// <summary>
        /// Zahlungsempfänger
        /// </summary>
        public string BIC
        {
            get { return _bic; }
            set { _bic = value; }
        }

        /// <summary>
        /// Betrag
        /// </summary>
        public Amount RemittAmount
        {
            // Setting this replaces the preset Amount instance rather than copying into it.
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
        /// Exposes the flag as given. Nothing in this class reads it, and it starts false.
        /// </summary>
        public bool VerifySchema
        {
            get { return _verifySchema; }
            set { _verifySchema = value; }
        }

        /// <summary>
        /// Datum der Durchführung 
        /// </summary>
        public DateTime ExecutionDate
        {
            get { return _executionDate; }
            set { _executionDate = value; }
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
        /// SEPA-XML-Nachricht-Beschreibung
        /// </summary>
        public string SEPAPainDescriptor
        {
            get { return _sepaPainDescriptor; }
            set { _sepaPainDescriptor = value; }
        }
    }
}
