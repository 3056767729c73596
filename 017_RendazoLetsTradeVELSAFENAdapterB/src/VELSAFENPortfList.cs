/*
 * Fetches a securities portfolio list for an LTDDBAC account through the VELSAFEN FinTS PortfList
 * job. GetParameter reports whether the bank's parameter data offers the job. ExecutePortfList
 * authenticates if needed, copies the paging inputs from the request, and runs the job either
 * directly or through ThreadedTransaction. It builds the response from the job's parsed reply and
 * fills in a missing currency for empty portfolios. A failed run clears the contact's cached
 * security object, so the next call prompts again.
 */
namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    using System;
    using Rendazo.LetsTrade.BusinessTransactions;
    using Rendazo.LetsTrade.Types.BaseTypes;
    using Rendazo.LetsTrade.Types.Callback;
    using Rendazo.LetsTrade.Types.Parameter;
    using Rendazo.LetsTrade.Types.Requests;
    using Rendazo.LetsTrade.Types.Responses;
    using VELSAFEN.Net.FinTS;

    public class VELSAFENPortfList : LTPortfList
    {
        public VELSAFENPortfList() : base() { }

        /// <summary>
        /// Returns null when the account is not a VELSAFEN account, the bank does not offer the job,
        /// or reading its parameters throws.
        /// </summary>
        public override PortfListParameter GetParameter(LTAccount Account)
        {

            // Accounts that are not LTDDBAC accounts cast to null and return null; any exception
            // while reading the parameter data also returns null.
            LTDDBACAccount Account2 = Account as LTDDBACAccount;
            if (Account2 != null)
            {
                try
                {
                    if (Account2.Account.FindOptimalBPDSegment(PortfList.Parameter.HBCICode) != null)
                        return new PortfListParameter(new PortfList.Parameter(Account2.Account.FindOptimalBPDSegment(PortfList.Parameter.HBCICode)));
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        public override bool ExecutePortfList(LTContact contact, LTAccount account, PortfListRequest req, out PortfListResponse Response)
        {
            bool ret = false;
            Response = null;
            LTDDBACContact contact2 = (LTDDBACContact)contact;
            LTDDBACAccount account3 = (LTDDBACAccount)account;

            if (account3.Account == null) throw new Exception(b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));

            // The authentication prompt appears only when no security object is cached; a
            // cancelled prompt leaves it null and leads to the cancelled response below.
            if (contact2.TransactionContact.Security == null) contact2.TransactionContact.Security = contact2.TransactionContact.Contact.AuthenticateUI();

            PortfList velsafenRequest = new PortfList(account3.Account);
            // The maximum entry count, list currency and scroll reference are copied from the
            // request unchanged, so the caller controls paging through ScrollRef.
            velsafenRequest.MaxNo_Entries = req.MaxNo_Entries;
            velsafenRequest.PortfolioSecur_List_Ccy = req.PortfolioSecur_List_Ccy;
            velsafenRequest.ScrollRef = req.ScrollRef;

            bool result = false;
            if (contact2.TransactionContact.Security != null)
            {
                // When ThreadedExec is set, the job runs through ThreadedTransaction with alive
                // ticks forwarded to OnAlive; otherwise it runs on the calling thread.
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
                // No credentials were given, so false is returned with a cancelled response and
                // nothing is sent to the bank.
                Response = new PortfListResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (result)
            {
                // The response is built from the job's parsed reply, read through getResponse.
                var dResponse = velsafenRequest.getResponse;
                Response = new PortfListResponse(dResponse);

                // An empty portfolio (null or zero statement entries) can come back with a blank
                // total currency. For example, with no entries and an empty Currency, the
                // account's Waehrung is filled in. A portfolio with entries keeps the bank's
                // value.
                if (Response.PortfolioContent.StatementEntries == null || Response.PortfolioContent.StatementEntries.Count == 0)
                {
                    if (String.IsNullOrEmpty(Response.PortfolioContent.FinalAmount.Amount.Currency))
                    {
                        Response.PortfolioContent.FinalAmount.Amount.Currency = account3.Waehrung;
                    }
                }

                ret = true;
            }
            else
            {
                Response = new PortfListResponse();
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
