using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts setting up a standing order to VELSAFEN, with domestic account number, bank code and
    /// text key, its cycle (time unit, interval, execution day) and first and last execution, and
    /// records the TAN used.
    /// </summary>
    public class VELSAFENSetupStandingOrder : LTSetupStandingOrder
    {
        private string usedTan = null;

        #region Constructor
        public VELSAFENSetupStandingOrder()
        {
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the segment is missing, or building it
        /// throws.
        /// </summary>
        public override Types.Parameter.SetupStandingOrderParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SetupStandingOrder.Parameter.HBCICode))
                    {
                        return new Types.Parameter.SetupStandingOrderParameter(new VELSAFEN.Net.FinTS.SetupStandingOrder.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SetupStandingOrder.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public override bool ExecuteSetupStandingOrder(LTContact contact, LTAccount account, Types.Requests.SetupStandingOrderRequest req, out Types.Responses.SetupStandingOrderResponse Response)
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

            VELSAFEN.Net.FinTS.SetupStandingOrder _transaction = new VELSAFEN.Net.FinTS.SetupStandingOrder(DAccount.Account);
            _transaction.Amount.Currency = req.Amount.Currency;
            _transaction.Amount.Value = req.Amount.Value;
            _transaction.PayeeAcct.AcctNo = req.PayeeAcct.AcctNo;
            _transaction.PayeeAcct.BankCode = req.PayeeAcct.BankID.BankCode;
            _transaction.PayeeAcct.CountryCode = req.PayeeAcct.BankID.CountryCode;
            _transaction.PayeeName_1 = req.PayeeName_1;
            _transaction.PayeeName_2 = req.PayeeName_2;
            foreach (string _str in req.PaymentPurpose)
            {
                _transaction.PaymtPurpose.New.PaymtPurposeLine = _str;
            }
            _transaction.TextKey = req.TextKey;
            _transaction.TextKeyExt = req.TextKeyExt;
            _transaction.FirstScheduledDate = req.StandingOrder_Details.Execute_FirstTimeOn.Date;
            _transaction.LastScheduledDate = req.StandingOrder_Details.LastScheduledDate.Date;
            LTDDBACCommon.Methods.FillCycle(_transaction.Cycle, req.StandingOrder_Details);

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                VELSAFENAdapter.BACDialogProvider.TanProvided += new EventHandler<TanProvidedEventArgs>(OnTanProvided);
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.SetupStandingOrderResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed)
            {
                Response = new Types.Responses.SetupStandingOrderResponse(_transaction.getResponse);
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.SetupStandingOrderResponse();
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
