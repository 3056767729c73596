/*
 * Sends a free-text customer message to the bank through the VELSAFEN FinTS CustMsg job.
 * GetParameter reports the bank's parameters for this job, or null if the bank offers none.
 * ExecuteCustMsg rejects empty text, ensures the contact holds a security object and executes the
 * job with the message. It returns the result as a CustMsgResponse and logs it. Unlike the other
 * transactions in this adapter, this class records no TAN.
 */
using System;
using System.Xml.Serialization;

using Rendazo.LetsTrade.Types.Callback;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.LetsTrade.Types.Parameter;

using Rendazo.LetsTrade.BusinessTransactions;



using Parameter = VELSAFEN.Net.FinTS.CustMsg.Parameter;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
	/// <summary>
	/// Summary description for VELSAFENCustMsg.
	/// </summary>
	public class VELSAFENCustMsg : LTCustMsg
	{
        /// <summary>
        /// Sends a customized message  to the bank.  
        /// </summary>
        #region

        public VELSAFENCustMsg()
            : base ()
		{
		}

        /// <summary>
        /// Null for a foreign account type, for a missing BPD segment, or when the lookup throws;
        /// otherwise the segment is wrapped as CustMsgParameter.
        /// </summary>
        public override CustMsgParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount VELSAFENAccount = Account as LTDDBACAccount;
            if (VELSAFENAccount != null)
            {
                try
                {
                    if (VELSAFENAccount.Account.FindOptimalBPDSegment(Parameter.HBCICode) != null)
                        return new CustMsgParameter(new Parameter(VELSAFENAccount.Account.FindOptimalBPDSegment(Parameter.HBCICode)));
                    else return null;
                }
                catch
                {
                    return null;
                }
            }
            else return null;
        }

        public override bool ExecuteCustMsg(LTContact contact, LTAccount account, CustMsgRequest req, out CustMsgResponse Response)
        {
            bool Result = false;
            Response = null;

            // Hard casts: passing a contact or account of another adapter type throws
            // InvalidCastException.
            LTDDBACContact VELSAFENContact = (LTDDBACContact)contact;
            LTDDBACAccount VELSAFENAccount = (LTDDBACAccount)account;

            // Empty or null text is rejected first, before the account check and before any
            // authentication prompt, so the user is never asked to log in for nothing.
            if (string.IsNullOrEmpty(req.CustomerMessageText))
            {
                Response = new CustMsgResponse();
                Response.Message = global::b.i("");
                Response.TransResult = global::b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                Result = false;
                return false;
            }

            if (VELSAFENAccount.Account == null) throw new Exception(global::b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));

            // Reuses the security object cached on the contact; the prompt only appears when none
            // is cached and may still produce null.
            if (VELSAFENContact.TransactionContact.Security == null)
                VELSAFENContact.TransactionContact.Security = VELSAFENContact.TransactionContact.Contact.AuthenticateUI();

            VELSAFEN.Net.FinTS.CustMsg Msg = new VELSAFEN.Net.FinTS.CustMsg(VELSAFENAccount.Account);
            Msg.PlainTextMsg = req.CustomerMessageText;

            bool Job = false;
            // execute CustMsgJob
            if (VELSAFENContact.TransactionContact.Security != null)
            {
                Job = Msg.Execute(VELSAFENContact.TransactionContact.Security);
            }
            else
            {
                // Authentication gave no security object: a cancelled response is returned and
                // nothing is logged.
                Response = new CustMsgResponse();
                Response.Message = global::b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = global::b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (Job)
            {
                Response = new CustMsgResponse();
                Result = true;
            }
            else
            {
                // A failed send clears the cached security so the next transaction
                // re-authenticates.
                Response = new CustMsgResponse();
                VELSAFENContact.TransactionContact.Security = null;
            }

            // Logged after success or failure, never on the two cancel paths.
            LTFuncs.LoggCustomerTransMsg(Response, Msg, Job);

            return Result;
        }

        #endregion

    }
}
