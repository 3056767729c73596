/*
 * Runs a SEPA-style transfer through the VELSAFEN FinTS EUStandRemitt job for a LetsTrade account.
 * GetParameter reports the bank's parameters for this job, or null if the bank offers none.
 * ExecuteEUStandRemitt copies the ordering account data and the request's payee, purpose and
 * amount onto the job. It ensures the contact holds a security object, executes the job and
 * returns the outcome as an EUStandRemittResponse. While the job runs, a TanProvided handler
 * stores any TAN the dialog provider reports, and that TAN is attached to the response afterwards.
 */
using System;
using System.Xml.Serialization;

using Rendazo.LetsTrade.Types.Callback;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.LetsTrade.Types.Parameter;

using Rendazo.LetsTrade.BusinessTransactions;



using Parameter = VELSAFEN.Net.FinTS.EUStandRemitt.Parameter;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
	/// <summary>
	/// Summary description for DDBACEUStandRemitt.
	/// </summary>
	public class DDBACEUStandRemitt : LTEUStandRemitt
	{
        /// <summary>
        /// debits money from this account and transfer it to a fix given intermediary account.  
        /// </summary>
        #region
        string TanReftobeSigned = null;
        public DDBACEUStandRemitt()
            : base()
		{
		}

        /// <summary>
        /// Returns null in three cases: the account is not an LTDDBACAccount, the account has no
        /// BPD segment for the job code, or the lookup throws. Otherwise it wraps the segment,
        /// which is looked up a second time to build the parameter.
        /// </summary>
        public override EUStandRemittParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount VELSAFENAccount = Account as LTDDBACAccount;
            if (VELSAFENAccount != null)
            {
                try
                {
                    if (VELSAFENAccount.Account.FindOptimalBPDSegment(Parameter.HBCICode) != null)
                        return new EUStandRemittParameter(new Parameter(VELSAFENAccount.Account.FindOptimalBPDSegment(Parameter.HBCICode)));
                    else return null;
                }
                catch
                {
                    return null;
                }
            }
            else return null;
        }

        public override bool ExecuteEUStandRemitt(LTContact contact, LTAccount account, EUStandRemittRequest req, out EUStandRemittResponse Response)
        {
            bool Result = false;
            Response = null;

            // These are hard casts, so an account or contact from another adapter raises
            // InvalidCastException here, unlike the as-cast in GetParameter.
            LTDDBACContact VELSAFENContact = (LTDDBACContact)contact;
            LTDDBACAccount VELSAFENAccount = (LTDDBACAccount)account;
            // Cleared before subscribing so that a TAN captured by an earlier call cannot be
            // reported as used by this one.
            TanReftobeSigned = null;
            VELSAFENAdapter.BACDialogProvider.TanProvided += BACDialogProvider_TanProvided;

            if (VELSAFENAccount.Account == null) throw new Exception(global::b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));

            // The security object cached on the contact is reused across transactions; only when
            // it is missing is the user asked to authenticate, and that can still yield null,
            // handled below.
            if (VELSAFENContact.TransactionContact.Security == null)
                VELSAFENContact.TransactionContact.Security = VELSAFENContact.TransactionContact.Contact.AuthenticateUI();

            VELSAFEN.Net.FinTS.EUStandRemitt Remitt = new VELSAFEN.Net.FinTS.EUStandRemitt(VELSAFENAccount.Account);
            Remitt.BIC_BankPayee = req.BIC_BankPayee;
            // The ordering side is taken from the bank account itself; only payee, purpose and
            // amount come from the request.
            Remitt.OrderingCust_IBAN = VELSAFENAccount.Account.IBAN;
            Remitt.OrderingCustName_AZV_short = VELSAFENAccount.Account.NameEins;
            Remitt.Payee_IBAN = req.PayeeIBAN;
            Remitt.PayeeName_AZV_short = req.PayeeName_AZV;
            Remitt.PaymtPurpose_AZV_short = req.PaymtPurpose_AZV;
            Remitt.Amount.Currency = req.Amount.Currency;
            Remitt.Amount.Value = req.Amount.Value;

            bool Job = false;
            // execute EUStandRemittJob
            if (VELSAFENContact.TransactionContact.Security != null)
            {
                Job = Remitt.Execute(VELSAFENContact.TransactionContact.Security);
            }
            else
            {
                // No security object after authentication: the job is not executed and nothing is
                // logged, the caller just gets a cancelled response.
                Response = new EUStandRemittResponse();
                Response.Message = global::b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = global::b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                Result = false;
                return false;
            }

            if (Job)
            {
                Response = new EUStandRemittResponse();
                Result = true;
            }
            else
            {
                // A failed job discards the cached security so the next transaction on this
                // contact authenticates again.
                Response = new EUStandRemittResponse();
                VELSAFENContact.TransactionContact.Security = null;
                LTCallback.TransEvent(global::b.i("SABLAEUAUwBVADoAIAA=") + Response.Message);
            }

            // Reached for both success and failure, but not for the cancelled path, which returned
            // earlier.
            LTFuncs.LoggCustomerTransMsg(Response, Remitt, Job);

            // Set only if the dialog provider raised TanProvided while Execute was running.
            if (TanReftobeSigned != null)
            {
                Response.UsedTAN = TanReftobeSigned;
            }

            return Result;
        }

        void BACDialogProvider_TanProvided(object sender, TanProvidedEventArgs e)
        {
            TanReftobeSigned = e.Tan;
        }

        #endregion

    }
}
