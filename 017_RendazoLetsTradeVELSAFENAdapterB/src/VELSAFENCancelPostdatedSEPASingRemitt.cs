using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts deleting a scheduled SEPA single transfer the bank keeps to VELSAFEN, named by its order
    /// id, and records the TAN used.
    /// </summary>
    public class VELSAFENCancelPostdatedSEPASingRemitt : LTCancelPostdatedSEPASingRemitt
    {
        private string usedTan = null;

        #region Constructor
        public VELSAFENCancelPostdatedSEPASingRemitt()
        {
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the segment is missing, or building it
        /// throws.
        /// </summary>
        public override Types.Parameter.CancelPostdatedSEPASingRemittParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.CancelPostdatedSEPASingRemitt.Parameter.HBCICode))
                    {
                        return new Types.Parameter.CancelPostdatedSEPASingRemittParameter(new VELSAFEN.Net.FinTS.SEPA.CancelPostdatedSEPASingRemitt.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.CancelPostdatedSEPASingRemitt.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public override bool ExecuteCancelPostdatedSEPASingRemitt(LTContact contact, LTAccount account, Types.Requests.CancelPostdatedSEPASingRemittRequest req, out Types.Responses.CancelPostdatedSEPASingRemittResponse Response)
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

            VELSAFEN.Net.FinTS.SEPA.CancelPostdatedSEPASingRemitt _transaction = new VELSAFEN.Net.FinTS.SEPA.CancelPostdatedSEPASingRemitt(DAccount.Account);
            _transaction.OrderID = req.OrderId;

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                VELSAFENAdapter.BACDialogProvider.TanProvided += new EventHandler<TanProvidedEventArgs>(OnTanProvided);
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.CancelPostdatedSEPASingRemittResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed)
            {
                Response = new Types.Responses.CancelPostdatedSEPASingRemittResponse();
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.CancelPostdatedSEPASingRemittResponse();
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
