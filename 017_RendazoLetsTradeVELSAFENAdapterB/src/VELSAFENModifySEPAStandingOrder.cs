using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts changing a SEPA standing order the bank keeps to VELSAFEN: the order id, its pain
    /// format and the whole order with its new values, and records the TAN used.
    /// </summary>
    public class VELSAFENModifySEPAStandingOrder : LTModifySEPAStandingOrder
    {
        private string usedTan = null;

        #region Constructor
        public VELSAFENModifySEPAStandingOrder()
        {
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the segment is missing, or building it
        /// throws.
        /// </summary>
        public override Types.Parameter.ModifySEPAStandingOrderParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.ModifySEPAStandingOrder.Parameter.HBCICode))
                    {
                        return new Types.Parameter.ModifySEPAStandingOrderParameter(new VELSAFEN.Net.FinTS.SEPA.ModifySEPAStandingOrder.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.ModifySEPAStandingOrder.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public override bool ExecuteModifySEPAStandingOrder(LTContact contact, LTAccount account, Types.Requests.ModifySEPAStandingOrderRequest req, out Types.Responses.ModifySEPAStandingOrderResponse Response)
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

            VELSAFEN.Net.FinTS.SEPA.ModifySEPAStandingOrder _transaction = new VELSAFEN.Net.FinTS.SEPA.ModifySEPAStandingOrder(DAccount.Account);
            _transaction.OrderID = req.OrderId;
            _transaction.SEPADescriptor = req.SEPAPainDescriptor;
            _transaction.Amount.Currency = req.Amount.Currency;
            _transaction.Amount.Value = req.Amount.Value;
            _transaction.PayeeAcct.IBAN = req.PayeeAcct.IBAN;
            _transaction.PayeeAcct.BIC = req.PayeeAcct.BIC;
            _transaction.PayeeName = req.PayeeName_1;
            _transaction.PaymtPurposeSEPA = req.SEPAPurpose;
            _transaction.FirstScheduledDate = req.SEPAStandingOrder_Details.Execute_FirstTimeOn.Date;
            _transaction.LastScheduledDate = req.SEPAStandingOrder_Details.LastScheduledDate.Date;
            LTDDBACCommon.Methods.FillCycle(_transaction.Cycle, req.SEPAStandingOrder_Details);

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                VELSAFENAdapter.BACDialogProvider.TanProvided += new EventHandler<TanProvidedEventArgs>(OnTanProvided);
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.ModifySEPAStandingOrderResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed)
            {
                Response = new Types.Responses.ModifySEPAStandingOrderResponse();
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.ModifySEPAStandingOrderResponse();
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
