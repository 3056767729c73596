/*
 * Adds IBAN, BIC and a schema check flag to the inherited SingRemitt data for a SEPA single
 * remittance.
 */
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.PropertyTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class SepaSingRemittRequest : SingRemitt
    {
        /// <summary>
        /// These fields belong to this subclass. IBAN and BIC start null and VerifySchema starts
        /// false until set.
        /// </summary>
        private string _iban;
        private string _bic;
        private bool _verifySchema;

        /// <summary>
        /// Delegates to the name-value helper.
        /// </summary>
        public override string ToString()
        {
            return this.ToNameValueString(false);
        }

        /// <summary>
        /// IBAN
        /// </summary>
        public string IBAN
        {
            get { return _iban; }
            set { _iban = value; }
        }

        /// <summary>
        /// BIC
        /// </summary>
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
    }
}
