/*
 * Fetches a TAN list from the bank through the VELSAFEN FinTS library for a VELSAFEN account and
 * reports the outcome in a TANListResponse. GetParameter tells the caller whether the bank's BPD
 * offers the transaction at all. ExecuteTANList subscribes OnTanProvided to the shared
 * BACDialogProvider.TanProvided event before running the transaction, so a TAN reported by the
 * dialog lands in usedTan and is copied into the response at the end. Security is obtained from
 * the contact's UI authentication only when none is cached, and it is dropped after a failed run.
 */
using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Requests a TAN list from the bank through VELSAFEN and records any TAN entered while doing so.
    /// </summary>
    public class DDBACTANList : LTTANList
    {
        /// <summary>
        /// Holds the TAN reported during the current execution; it is reset at the start of each
        /// run so that a TAN from an earlier run never reaches a later response.
        /// </summary>
        private string usedTan = null;

        #region Constructor
        public DDBACTANList() 
        { 
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the segment is missing, or building it
        /// throws.
        /// </summary>
        public override Types.Parameter.TANListParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    // The segment is looked up twice, once as a presence test and once to build
                    // the parameter; a null segment means the bank does not offer the transaction.
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.TANList.Parameter.HBCICode))
                    {
                        return new Types.Parameter.TANListParameter(new VELSAFEN.Net.FinTS.TANList.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.TANList.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    // Any exception while reading or wrapping the segment is reported the same way
                    // as a missing segment.
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true only when the library's Execute succeeds. A missing security object yields
        /// false with a cancellation response, and a missing bank account throws.
        /// </summary>
        public override bool ExecuteTANList(LTContact contact, LTAccount account, Types.Requests.TANListRequest req, out Types.Responses.TANListResponse Response)
        {
            bool NoError = false;

            Response = null;
            // These are hard casts, so a contact or account of another type throws
            // InvalidCastException instead of returning false.
            LTDDBACContact DContact = (LTDDBACContact)contact;
            LTDDBACAccount DAccount = (LTDDBACAccount)account;

            usedTan = null;
            // The handler is subscribed before Execute so that TANs entered during the bank dialog
            // reach OnTanProvided.
            VELSAFENAdapter.BACDialogProvider.TanProvided += new EventHandler<TanProvidedEventArgs>(OnTanProvided);

            if (null == DAccount.Account)
                throw new Exception(b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));
            if (null == DContact.TransactionContact.Security)
                DContact.TransactionContact.Security = DContact.TransactionContact.Contact.AuthenticateUI();

            VELSAFEN.Net.FinTS.TANList _transaction = new VELSAFEN.Net.FinTS.TANList(DAccount.Account);

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.TANListResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if(executed == true)
            {
                Response = new Types.Responses.TANListResponse();
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.TANListResponse();
                // Clearing the cached security after a failed run makes the next transaction with
                // this contact prompt for authentication again.
                DContact.TransactionContact.Security = null;

            }

            VELSAFENAdapter.BACDialogProvider.RemoveTanProvidedEvent(Response, _transaction, executed);

            if (null != usedTan)
            {
                // Set only when the dialog reported a TAN; otherwise UsedTAN keeps the value the
                // response constructor gave it.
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
