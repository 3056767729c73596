using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Lists the SEPA standing orders the bank keeps for one account.
    /// </summary>
    public class VELSAFENAllSEPAStandingOrders : LTAllSEPAStandingOrders
    {
        public VELSAFENAllSEPAStandingOrders() : base() { }

        /// <summary>
        /// Returns null when the account is not a VELSAFEN account, the bank does not offer the job,
        /// or reading its parameters throws.
        /// </summary>
        public override Types.Parameter.AllSEPAStandingOrdersParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount Account2 = Account as LTDDBACAccount;
            if (Account2 != null)
            {
                try
                {
                    if (Account2.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.AllSEPAStandingOrders.Parameter.HBCICode) != null)
                        return new Types.Parameter.AllSEPAStandingOrdersParameter(new VELSAFEN.Net.FinTS.SEPA.AllSEPAStandingOrders.Parameter(Account2.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.AllSEPAStandingOrders.Parameter.HBCICode)));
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
        public override bool ExecuteAllSEPAStandingOrders(LTContact contact, LTAccount account, Types.Requests.AllSEPAStandingOrdersRequest req, out Types.Responses.AllSEPAStandingOrdersResponse Response)
        {
            bool ret = false;
            Response = null;
            LTDDBACContact contact2 = (LTDDBACContact)contact;
            LTDDBACAccount account3 = (LTDDBACAccount)account;

            if (account3.Account == null) throw new Exception(b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));

            if (contact2.TransactionContact.Security == null) contact2.TransactionContact.Security = contact2.TransactionContact.Contact.AuthenticateUI();

            VELSAFEN.Net.FinTS.SEPA.AllSEPAStandingOrders velsafenRequest = new VELSAFEN.Net.FinTS.SEPA.AllSEPAStandingOrders(account3.Account);

            bool result = false;
            if (contact2.TransactionContact.Security != null)
            {
                result = velsafenRequest.Execute(contact2.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.AllSEPAStandingOrdersResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (result)
            {
                Response = new Types.Responses.AllSEPAStandingOrdersResponse(velsafenRequest);
                ret = true;
            }
            else
            {
                Response = new Types.Responses.AllSEPAStandingOrdersResponse();
                // Clearing the security forces a new sign-in before the next job.
                contact2.TransactionContact.Security = null;
            }
            LTDDBACCommon.Methods.AddExecuteToResponse(Response, velsafenRequest, result);

            return ret;
        }
    }
}
