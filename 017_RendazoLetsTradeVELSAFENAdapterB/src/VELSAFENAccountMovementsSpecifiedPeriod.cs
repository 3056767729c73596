using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Reads the booked turnovers of a period from the bank through VELSAFEN, with the opening and closing
    /// balance, and records the TAN used.
    /// </summary>
    public class VELSAFENAccountMovementsSpecifiedPeriod : LTAccountMovementsSpecifiedPeriod
    {
        private string usedTan = null;

        #region Constructor
        public VELSAFENAccountMovementsSpecifiedPeriod()
        {
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the bank does not offer the order, or building
        /// its parameter throws.
        /// </summary>
        public override Types.Parameter.AccountMovementsSpecifiedPeriodParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.AcctMvmtsSpecifiedPeriod.Parameter.HBCICode))
                    {
                        return new Types.Parameter.AccountMovementsSpecifiedPeriodParameter(new VELSAFEN.Net.FinTS.AcctMvmtsSpecifiedPeriod.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.AcctMvmtsSpecifiedPeriod.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public override bool ExecuteAccountMovementsSpecifiedPeriod(LTContact contact, LTAccount account, Types.Requests.AccountMovementsSpecifiedPeriodRequest req, out Types.Responses.AccountMovementsSpecifiedPeriodResponse Response)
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

            VELSAFEN.Net.FinTS.AcctMvmtsSpecifiedPeriod _transaction = new VELSAFEN.Net.FinTS.AcctMvmtsSpecifiedPeriod(DAccount.Account);
            // Without a start the bank sends all turnovers it keeps, without an end those up to today.
            _transaction.StartDate = req.StartDate;
            _transaction.EndDate = req.EndDate;

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.AccountMovementsSpecifiedPeriodResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed == true)
            {
                Response = new Types.Responses.AccountMovementsSpecifiedPeriodResponse(_transaction.BookedTransactions);
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.AccountMovementsSpecifiedPeriodResponse();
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
