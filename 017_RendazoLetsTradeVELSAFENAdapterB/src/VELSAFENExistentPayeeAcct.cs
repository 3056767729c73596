/*
 * Asks the bank through the VELSAFEN FinTS ExistentPayeeAcct job whether an account exists.
 * GetParameter reports the bank's parameters for this job, or null if the bank offers none.
 * ExecuteExistentPayeeAcct ensures the contact holds a security object and requires the account to
 * have both BIC and IBAN. It then executes the job and, on success, builds the
 * ExistentPayeeAcctResponse from the job's own response object. A failed job clears the cached
 * security and raises a transaction event.
 */
using System;
using System.Xml.Serialization;

using Rendazo.LetsTrade.Types.Callback;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.LetsTrade.Types.Parameter;

using Rendazo.LetsTrade.BusinessTransactions;



using Parameter = VELSAFEN.Net.FinTS.ExistentPayeeAcct.Parameter;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
	/// <summary>
    /// Account existence enquiry.
	/// </summary>
    public class VELSAFENExistentPayeeAcct : LTExistentPayeeAcct
	{
        /// <summary>
	    /// checkes whether this bank communication account exists or not by the entered IBAN and BIC.
	    /// </summary>
        #region
       
        public VELSAFENExistentPayeeAcct()
            : base()
		{
		}

        /// <summary>
        /// Null for a foreign account type, for a missing BPD segment, or when the lookup throws;
        /// otherwise the segment is wrapped as ExistentPayeeAcctParameter.
        /// </summary>
        public override ExistentPayeeAcctParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount VELSAFENAccount = Account as LTDDBACAccount;
            if (VELSAFENAccount != null)
            {
                try
                {
                    if (VELSAFENAccount.Account.FindOptimalBPDSegment(Parameter.HBCICode) != null)
                        return new ExistentPayeeAcctParameter(new Parameter(VELSAFENAccount.Account.FindOptimalBPDSegment(Parameter.HBCICode)));
                    else return null;
                }
                catch
                {
                    return null;
                }
            }
            else return null;
        }

        public override bool ExecuteExistentPayeeAcct(LTContact contact, LTAccount account, ExistentPayeeAcctRequest req, out ExistentPayeeAcctResponse Response)
        {
            bool Result = false;
            Response = null;
            string TANReftoSign = string.Empty;

            // Hard casts: a contact or account of another adapter type throws
            // InvalidCastException.
            LTDDBACContact VELSAFENContact = (LTDDBACContact)contact;
            LTDDBACAccount VELSAFENAccount = (LTDDBACAccount)account;

            if (VELSAFENAccount.Account == null) throw new Exception(global::b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));

            // Prompts only when no security object is cached on the contact.
            if (VELSAFENContact.TransactionContact.Security == null)
                VELSAFENContact.TransactionContact.Security = VELSAFENContact.TransactionContact.Contact.AuthenticateUI();
            // If authentication still gives no security object, the method returns a cancelled
            // response right away, before the BIC and IBAN check.
            if (VELSAFENContact.TransactionContact.Security == null)
            {
                Response = new ExistentPayeeAcctResponse();
                Response.Message = global::b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = global::b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            // Both BIC and IBAN of the ordering account must be set; a missing one is an exception
            // rather than a failed response, so the caller has to catch it.
            if (string.IsNullOrEmpty(VELSAFENAccount.Account.BIC) || string.IsNullOrEmpty(VELSAFENAccount.Account.IBAN))
            {
                throw new Exception(global::b.i("RgD8AHIAIABkAGEAcwAgAEEAdQBmAHQAcgBhAGcAZwBlAGIAZQByAGsAbwBuAHQAbwAgAGkAcwB0ACAAawBlAGkAbgBlACAAQgBJAEMAIAB1AG4AZAAvAG8AZABlAHIAIABrAGUAaQBuAGUAIABJAEIAQQBOACAAaABpAG4AdABlAHIAbABlAGcAdAAuACAAQgBpAHQAdABlACAAcwB5AG4AYwBoAHIAbwBuAGkAcwBpAGUAcgBlAG4AIABTAGkAZQAgAGQAZQBuACAASwBvAG4AdABhAGsAdAAgAG4AZQB1ACAAbwBkAGUAcgAgAHQAcgBhAGcAZQBuACAAUwBpAGUAIABkAGkAZQAgAFcAZQByAHQAZQAgAGkAbQAgAEsAbwBuAHQAYQBrAHQAIABlAGkAbgAuAA=="));
            }

            // The job is built from the account alone and takes nothing from the request.
            VELSAFEN.Net.FinTS.ExistentPayeeAcct ExistenetPayeeAcctJ = new VELSAFEN.Net.FinTS.ExistentPayeeAcct(VELSAFENAccount.Account);
            bool Job = false;
            // execute ExistentPayeeAcctJob
            if (VELSAFENContact.TransactionContact.Security != null)
            {
                Job = ExistenetPayeeAcctJ.Execute(VELSAFENContact.TransactionContact.Security);
            }
            else
            {
                Response = new ExistentPayeeAcctResponse();
                Response.Message = global::b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = global::b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            // Only on success is the bank's answer read from getResponse and turned into the
            // LetsTrade response; otherwise an empty response is returned.
            if (Job)
            {
                VELSAFEN.Net.FinTS.ExistentPayeeAcct.Response ExistenetPayeeAcctresponse = ExistenetPayeeAcctJ.getResponse;
                Response = new ExistentPayeeAcctResponse(ExistenetPayeeAcctresponse);
                
                Result = true;
            }
            else
            {
                // Dropping the cached security forces a new authentication on the contact's next
                // transaction.
                Response = new ExistentPayeeAcctResponse();
                VELSAFENContact.TransactionContact.Security = null;
                LTCallback.TransEvent(global::b.i("SABLAEMAVQBCADoAIAA=") + Response.Message);
            }

            // Logged for success and failure; the cancelled paths returned earlier and are not
            // logged.
            LTFuncs.LoggCustomerTransMsg(Response, ExistenetPayeeAcctJ, Job);

            return Result;
        }

        #endregion

    }
}
