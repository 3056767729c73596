using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts deleting a standing order the bank keeps to VELSAFEN, named by its order id, and records
    /// the TAN used.
    /// </summary>
    public class VELSAFENCancelStandingOrder : LTCancelStandingOrder
    {
        private string usedTan = null;

        #region Constructor
        public VELSAFENCancelStandingOrder()
        {
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the segment is missing, or building it
        /// throws.
        /// </summary>
        public override Types.Parameter.CancelStandingOrderParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.CancelStandingOrder.Parameter.HBCICode))
                    {
                        return new Types.Parameter.CancelStandingOrderParameter(new VELSAFEN.Net.FinTS.CancelStandingOrder.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.CancelStandingOrder.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public override bool ExecuteCancelStandingOrder(LTContact contact, LTAccount account, Types.Requests.CancelStandingOrderRequest req, out Types.Responses.CancelStandingOrderResponse Response)
        {
            bool NoError = false;

            Response = null;
            LTDDBACContact DContact = (LTDDBACContact)contact;
            LTDDBACAccount DAccount = (LTDDBACAccount)account;

            usedTan = null;

            if (null == DAccount.Account)
                throw new Exception(b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));
            if (null == DContact.TransactionContact.Security)
                DContact.TransactionContact.Security = DContact.TransactionContact.Contact.AuthenticateUI();

            VELSAFEN.Net.FinTS.CancelStandingOrder _transaction = new VELSAFEN.Net.FinTS.CancelStandingOrder(DAccount.Account);
            _transaction.OrderID = req.OrderID;

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                VELSAFENAdapter.BACDialogProvider.TanProvided += new EventHandler<TanProvidedEventArgs>(OnTanProvided);
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.CancelStandingOrderResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed)
            {
                Response = new Types.Responses.CancelStandingOrderResponse();
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.CancelStandingOrderResponse();
                // Forces a fresh login on the next transaction after a failed execution.
                DContact.TransactionContact.Security = null;
            }

            // Called on both outcomes, before the captured TAN is copied into the response.
            VELSAFENAdapter.BACDialogProvider.RemoveTanProvidedEvent(Response, _transaction, executed);

            if (null != usedTan)
            {
                Response.UsedTAN = usedTan;
            }

            return NoError;
        }

        private void OnTanProvided(object sender, TanProvidedEventArgs e)
        {
            usedTan = e.Tan;
        }

        #endregion //PublicMethods

    }
}
