using System;
using Rendazo.LetsTrade.BusinessTransactions;
using Rendazo.LetsTrade.Types.Callback;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Lists the standing orders the bank keeps for one account.
    /// </summary>
    public class VELSAFENAllStandingOrders : LTAllStandingOrders
    {
        public VELSAFENAllStandingOrders() : base() { }

        /// <summary>
        /// Returns null when the account is not a VELSAFEN account, the bank does not offer the job,
        /// or reading its parameters throws.
        /// </summary>
        public override Types.Parameter.AllStandingOrdersParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount Account2 = Account as LTDDBACAccount;
            if (Account2 != null)
            {
                try
                {
                    if (Account2.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.AllStandingOrders.Parameter.HBCICode) != null)
                        return new Types.Parameter.AllStandingOrdersParameter(new VELSAFEN.Net.FinTS.AllStandingOrders.Parameter(Account2.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.AllStandingOrders.Parameter.HBCICode)));
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true only when the bank job ran; a missing sign-in yields a cancelled response
        /// and false.
        /// </summary>
        public override bool ExecuteAllStandingOrders(LTContact contact, LTAccount account, Types.Requests.AllStandingOrdersRequest req, out Types.Responses.AllStandingOrdersResponse Response)
        {
            bool ret = false;
            Response = null;
            LTDDBACContact contact2 = (LTDDBACContact)contact;
            LTDDBACAccount account3 = (LTDDBACAccount)account;

            if (account3.Account == null) throw new Exception(b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));

            if (contact2.TransactionContact.Security == null) contact2.TransactionContact.Security = contact2.TransactionContact.Contact.AuthenticateUI();

            VELSAFEN.Net.FinTS.AllStandingOrders velsafenRequest = new VELSAFEN.Net.FinTS.AllStandingOrders(account3.Account);

            bool result = false;
            if (contact2.TransactionContact.Security != null)
            {
                // In threaded mode the job runs on a worker and reports keep-alive ticks through
                // OnAlive.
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
                Response = new Types.Responses.AllStandingOrdersResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (result)
            {
                Response = new Types.Responses.AllStandingOrdersResponse(velsafenRequest);
                ret = true;
            }
            else
            {
                Response = new Types.Responses.AllStandingOrdersResponse();
                // Clearing the security forces a new sign-in before the next job.
                contact2.TransactionContact.Security = null;
            }
            LTDDBACCommon.Methods.AddExecuteToResponse(Response, velsafenRequest, result);

            return ret;
        }

        /// <summary>
        /// Sends an empty transaction event on each keep-alive tick, ignoring the counter.
        /// </summary>
        private void OnAlive(int counter)
        {
            LTCallback.TransEvent("");
        }
    }
}
