/*
 * Extends SingDirDeb with the data of a postdated SEPA single direct debit: IBAN and BIC, the
 * execution and mandate dates, the mandate, creditor and end-to-end identifiers, a B2B flag, a
 * schema check flag and a debit type. GetDirDebType turns the typed DirDebType into the string
 * that LTDirDeb.ConvertType yields.
 */
using System;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.PropertyTypes;
using Rendazo.LetsTrade.Utils;
using Rendazo.LetsTrade.Logging;

namespace Rendazo.LetsTrade.Types.Requests
{
    /// <summary>
    /// Sepa Einzellastschrift erstellen request.
    /// </summary>
    public class SepaPostdatedSingleDirDebRequest : SingDirDeb 
    {
        private string _iban;
        private string _bic;
        private bool _verifySchema;
        private DateTime _executionDate;
        /// <summary>
        /// Starts at the enum's zero value, so GetDirDebType converts that value when DirDebType is
        /// never set.
        /// </summary>
        private LTDirDebType _dirDebType;
        private string _creditorId;
        private string _endToEndId;
        /// <summary>
        /// Like ExecutionDate, this defaults to DateTime.MinValue when unset.
        /// </summary>
        private DateTime _mandateDate;
        private string _mandateId;
        private bool _b2b;

        /// <exclude/>
        public override string ToString()
        {
            // Uses the ToNameValueString extension from Rendazo.LetsTrade.Utils, passing false.
            return this.ToNameValueString(false);
        }

        public string IBAN
        {
            get { return _iban; }
            set { _iban = value; }
        }

        public string BIC
        {
            get { return _bic; }
            set { _bic = value; }
        }

        public bool VerifySchema
        {
            get { return _verifySchema; }
            set { _verifySchema = value; }
        }

        public DateTime ExecutionDate
        {
            get { return _executionDate; }
            set { _executionDate = value; }
        }

        /// <summary>
        /// Reads DirDebType through the property on each call, so the string follows the latest
        /// assignment.
        /// </summary>
        public string GetDirDebType()
        {
                return LetsTrade.Types.PropertyTypes.LTDirDeb.ConvertType(DirDebType);
        }

        public LTDirDebType DirDebType
        {
            get { return _dirDebType; }
            set { _dirDebType = value; }
        }

        public string CreditorId
        {
            get { return _creditorId; }
            set { _creditorId = value; }
        }

        public string EndToEndId
        {
            get { return _endToEndId; }
            set { _endToEndId = value; }
        }

        public DateTime MandateDate
        {
            get { return _mandateDate; }
            set { _mandateDate = value; }
        }

        public string MandateId
        {
            get { return _mandateId; }
            set { _mandateId = value; }
        }

        public bool B2B
        {
            get { return _b2b; }
            set { _b2b = value; }
        }
    }
}
