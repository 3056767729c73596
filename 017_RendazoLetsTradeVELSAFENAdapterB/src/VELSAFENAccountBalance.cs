using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Reads the balance of the account from the bank through VELSAFEN, with the account it is for, and
    /// records the TAN used.
    /// </summary>
    public class VELSAFENAccountBalance : LTAccountBalance
    {
        private string usedTan = null;

        #region Constructor
        public VELSAFENAccountBalance()
        {
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the bank does not offer the order, or building
        /// its parameter throws.
        /// </summary>
        public override Types.Parameter.AccountBalanceParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.AcctBal.Parameter.HBCICode))
                    {
                        return new Types.Parameter.AccountBalanceParameter(new VELSAFEN.Net.FinTS.AcctBal.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.AcctBal.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public override bool ExecuteAccountBalance(LTContact contact, LTAccount account, out Types.Responses.AccountBalanceResponse Response)
        {
            bool NoError = false;

            Response = null;
            LTDDBACContact DContact = (LTDDBACContact)contact;
            LTDDBACAccount DAccount = (LTDDBACAccount)account;

            usedTan = null;
            VELSAFENAdapter.BACDialogProvider.TanProvided += new EventHandler<TanProvidedEventArgs>(OnTanProvided);

            if (null == DAccount.Account)
                throw new Exception(b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));
            if (null == DContact.TransactionContact.Security)
                DContact.TransactionContact.Security = DContact.TransactionContact.Contact.AuthenticateUI();

            VELSAFEN.Net.FinTS.AcctBal _transaction = new VELSAFEN.Net.FinTS.AcctBal(DAccount.Account);

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.AccountBalanceResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed == true)
            {
                Response = new Types.Responses.AccountBalanceResponse(_transaction.getResponse);
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.AccountBalanceResponse();
                // A refused order clears the security, so the next one authenticates again.
                DContact.TransactionContact.Security = null;
            }

            // Puts the bank's answer into the response on both outcomes.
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
