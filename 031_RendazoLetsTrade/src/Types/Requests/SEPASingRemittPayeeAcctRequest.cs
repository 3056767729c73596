/*
 * Carries a SEPA single remittance to a payee account: the account, the amount, a purpose text and
 * a schema check flag.
 */
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.PropertyTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class SEPASingRemittPayeeAcctRequest
    {
        private bool _verifySchema;
        private SEPAAccount _payeeAccount;
        private Amount _amount;
        private string _purpose;

        /// <summary>
        /// Preallocates PayeeAccount and Amount through their setters so a caller can fill their
        /// members directly. SEPAPurpose stays null and VerifySchema stays false.
        /// </summary>
        public SEPASingRemittPayeeAcctRequest()
        {
            PayeeAccount = new SEPAAccount();
            Amount = new Amount();
        }

        /// <summary>
        /// BIC+IBAN
        /// </summary>
        public SEPAAccount PayeeAccount
        {
            get { return _payeeAccount; }
            set { _payeeAccount = value; }
        }

        /// <summary>
        /// Amount to be sent
        /// </summary>
        public Amount Amount
        {
            // Assigning this replaces the preset Amount instance, so a caller can set it back to
            // null.
            get { return _amount; }
            set { _amount = value; }
        }

        /// <summary>
        /// Zweck der Überweisung
        /// </summary>
        public string SEPAPurpose
        {
            get { return _purpose; }
            set { _purpose = value; }
        }

        public bool VerifySchema
        {
            get { return _verifySchema; }
            set { _verifySchema = value; }
        }

        /// <summary>
        /// Formats through the ToNameValueString extension, passing false.
        /// </summary>
        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
}
