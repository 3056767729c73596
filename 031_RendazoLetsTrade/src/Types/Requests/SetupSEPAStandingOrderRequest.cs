/*
 * Sets up a SEPA standing order on top of SEPABaseOrder, adding the standing order parameters.
 */
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class SetupSEPAStandingOrderRequest : SEPABaseOrder
    {
        private StandingOrder_Details _standingOrder_Details;

        public override string ToString()
        {
            return this.ToNameValueString(false);
        }

        /// <summary>
        /// Fills this class's own details and the inherited PayeeAcct and Amount, so their members
        /// can be set on a fresh instance without null checks.
        /// </summary>
        public SetupSEPAStandingOrderRequest()
        {
            _standingOrder_Details = new StandingOrder_Details();
            base.PayeeAcct = new Account();
            base.Amount = new Amount();
        }

        public StandingOrder_Details SEPAStandingOrder_Details
        {
            get { return _standingOrder_Details; }
            set { _standingOrder_Details = value; }
        }
    }
}
