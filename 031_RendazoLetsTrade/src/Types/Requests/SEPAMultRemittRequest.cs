using System.Collections.Generic;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class SEPAMultRemittRequest
    {
        private List<SEPARemitt> _sepaRemitts;

        /// <summary>
        /// Ist der optionale Parameter SingleBookingDesired auf true gesetzt, so sind alle verarbeiteten Siammelüberweisungen ohne Sammler zu
        /// erfassen.
        /// </summary>
        public bool? SingleBookingDesired = false;

        /// <summary>
        /// Starts with an empty list so TotalAmountValue and callers can enumerate it without a
        /// null check.
        /// </summary>
        public SEPAMultRemittRequest()
        {
            VerifySchema = false;
            SepaRemitts = new List<SEPARemitt>();
        }

        public List<SEPARemitt> SepaRemitts
        {
            get { return _sepaRemitts; }
            set { _sepaRemitts = value; }
        }

        /// <summary>
        /// Calculates the totalAmount of an request to check at server side.
        /// </summary>
        public decimal TotalAmountValue
        {
            // Throws a NullReferenceException if SepaRemitts has been set to null. Entries with a
            // null Amount are skipped, so items of 10.00, none and 5.50 sum to 15.50, and an empty
            // list gives 0.
            get
            {
                decimal amount = 0;
                foreach (SEPARemitt s in SepaRemitts)
                {
                    if (s.Amount == null) continue;
                    amount += s.Amount.Value;
                }
                return amount;
            }
        }

        private bool _verifySchema;

        public bool VerifySchema
        {
            get { return _verifySchema; }
            set { _verifySchema = value; }
        }

        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
}
