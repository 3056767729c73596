/*
 * Retrieves outstanding postdated single remittances through the VELSAFEN FinTS
 * OutstandingPostdatedSingRemitt job for an LTDDBAC account. GetParameter reports whether the
 * bank's parameter data offers the job. ExecuteOutstandingPostdatedSingRemitt authenticates if
 * needed, runs the job directly or through ThreadedTransaction, and builds the response from the
 * executed request. The contact's cached security object is shared state: the prompt creates it
 * when it is missing, and a failed run clears it. The SEPA adapter job calls this class to merge
 * its results.
 */
namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    using System;
    using Rendazo.LetsTrade.BusinessTransactions;
    using Rendazo.LetsTrade.Types.BaseTypes;
    using Rendazo.LetsTrade.Types.Callback;
    using Rendazo.LetsTrade.Types.Parameter;
    using Rendazo.LetsTrade.Types.Responses;
    using VELSAFEN.Net.FinTS;

    public class VELSAFENOutstandingPostdatedSingRemitt : Rendazo.LetsTrade.BusinessTransactions.LTOutstandingPostdatedSingRemitt
    {
        public VELSAFENOutstandingPostdatedSingRemitt() : base() { }

        /// <summary>
        /// Returns null when the account is not a VELSAFEN account, the bank does not offer the job,
        /// or reading its parameters throws.
        /// </summary>
        public override OutstandingPostdatedSingRemittParameter GetParameter(LTAccount Account)
        {

            // Accounts that are not LTDDBAC accounts cast to null and return null; any exception
            // while reading the parameter data also returns null.
            LTDDBACAccount Account2 = Account as LTDDBACAccount;
            if (Account2 != null)
            {
                try
                {
                    if (Account2.Account.FindOptimalBPDSegment(OutstandingPostdatedSingRemitt.Parameter.HBCICode) != null)
                        return new OutstandingPostdatedSingRemittParameter(new OutstandingPostdatedSingRemitt.Parameter(Account2.Account.FindOptimalBPDSegment(OutstandingPostdatedSingRemitt.Parameter.HBCICode)));
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }


        public override bool ExecuteOutstandingPostdatedSingRemitt(LTContact contact, LTAccount account, Rendazo.LetsTrade.Types.Requests.OutstandingPostdatedSingRemittRequest req, out Rendazo.LetsTrade.Types.Responses.OutstandingPostdatedSingRemittResponse Response)
        {
            bool ret = false;
            Response = null;
            LTDDBACContact contact2 = (LTDDBACContact)contact;
            LTDDBACAccount account3 = (LTDDBACAccount)account;

            if (account3.Account == null) throw new Exception(b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));

            // The authentication prompt appears only when no security object is cached; a
            // cancelled prompt leaves it null.
            if (contact2.TransactionContact.Security == null) contact2.TransactionContact.Security = contact2.TransactionContact.Contact.AuthenticateUI();

            // No request fields are read, so the job is built from the account alone.
            OutstandingPostdatedSingRemitt velsafenRequest = new OutstandingPostdatedSingRemitt(account3.Account);

            bool result = false;
            if (contact2.TransactionContact.Security != null)
            {
                // When ThreadedExec is set, the job runs through ThreadedTransaction, and its
                // alive ticks are forwarded to OnAlive while it waits; otherwise the job runs on
                // the calling thread.
                if (ThreadedTransaction.ThreadedExec)
                {
                    ThreadedTransaction tt = new ThreadedTransaction();
                    tt.OnAlive += new Alive(OnAlive);
                    result = tt.Execute(velsafenRequest, contact2.TransactionContact.Security);
                }
                else
                {
                    result = velsafenRequest.Execute(contact2.TransactionContact.Security);
                }
            }
            else
            {
                // A null security object after the prompt returns a cancelled response and false
                // without contacting the bank.
                Response = new OutstandingPostdatedSingRemittResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (result)
            {
                Response = new OutstandingPostdatedSingRemittResponse(velsafenRequest);
                ret = true;
            }
            else
            {
                Response = new OutstandingPostdatedSingRemittResponse();
                // Clearing the security forces a fresh authentication on the next call with this
                // contact.
                contact2.TransactionContact.Security = null;
            }
            // Execution details are attached for both outcomes.
            LTDDBACCommon.Methods.AddExecuteToResponse(Response, velsafenRequest, result);

            return ret;
        }

        /// <summary>
        /// Sends an empty TransEvent for each alive tick; the counter is not used.
        /// </summary>
        private void OnAlive(int counter)
        {
            LTCallback.TransEvent("");
        }
    }
}
