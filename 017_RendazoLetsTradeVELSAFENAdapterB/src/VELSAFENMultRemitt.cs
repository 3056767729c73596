using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts the batch transfer of a DTAUS file (type GK) to VELSAFEN and records the TAN used.
    /// </summary>
    public class VELSAFENMultRemitt : LTMultRemitt
    {
        private string usedTan = null;

        #region Constructor
        public VELSAFENMultRemitt()
        {
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the bank does not offer the order, or building
        /// its parameter throws.
        /// </summary>
        public override Types.Parameter.MultRemittParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.MultRemitt.Parameter.HBCICode))
                    {
                        return new Types.Parameter.MultRemittParameter(new VELSAFEN.Net.FinTS.MultRemitt.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.MultRemitt.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public override bool ExecuteMultRemitt(LTContact contact, LTAccount account, Types.Requests.MultRemittRequest req, out Types.Responses.MultRemittResponse Response)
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

            VELSAFEN.Net.FinTS.MultRemitt _transaction = new VELSAFEN.Net.FinTS.MultRemitt(DAccount.Account);
            _transaction.DTAUS_DataRec = req.DTA_DataRec.DTAFile;

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.MultRemittResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed == true)
            {
                Response = new Types.Responses.MultRemittResponse();
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.MultRemittResponse();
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
