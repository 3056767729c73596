/*
 * Changes the user's PIN through the VELSAFEN FinTS ChangePIN job. GetParameter reports the bank's
 * parameters for this job, or null if the bank offers none. ExecuteChangePIN ensures the contact
 * holds a security object and asks the dialog provider for the new PIN. It then executes the job
 * with the current security and wraps the outcome in a ChangePINResponse. A TanProvided handler
 * stores any TAN reported during execution, and the method copies it into the response.
 */
using System;
using System.Xml.Serialization;

using Rendazo.LetsTrade.Types.Callback;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.LetsTrade.Types.Parameter;

using Rendazo.LetsTrade.BusinessTransactions;



using Parameter = VELSAFEN.Net.FinTS.ChangePIN.Parameter;
using Rendazo.LetsTrade.Logging;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
	/// <summary>
    /// Auftrags der PIN änderung 
	/// </summary>
	public class VELSAFENChangePIN : LTChangePIN
	{
        /// <summary>
        /// changeed the PIN 
        /// </summary>
        #region

        private string TanReftobeSigned = null;
        public VELSAFENChangePIN()
            : base()
		{
		}

        /// <summary>
        /// Null for a foreign account type, for a missing BPD segment, or when the lookup throws;
        /// otherwise the segment is wrapped as ChangePINParameter.
        /// </summary>
        public override ChangePINParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount VELSAFENAccount = Account as LTDDBACAccount;
            if (VELSAFENAccount != null)
            {
                try
                {
                    if (VELSAFENAccount.Account.FindOptimalBPDSegment(Parameter.HBCICode) != null)
                        return new ChangePINParameter(new Parameter(VELSAFENAccount.Account.FindOptimalBPDSegment(Parameter.HBCICode)));
                    else return null;
                }
                catch
                {
                   return null;
                }
            }
            else return null;
        } 
            
        

        public override bool ExecuteChangePIN(LTContact contact, LTAccount account, ChangePINRequest req, out ChangePINResponse Response)
        {
            bool Result = false;
            Response = null;

            // Hard casts: a contact or account of another adapter type throws
            // InvalidCastException.
            LTDDBACContact VELSAFENContact = (LTDDBACContact)contact;
            LTDDBACAccount VELSAFENAccount = (LTDDBACAccount)account;
            // Reset before subscribing so only a TAN from this execution can end up in the
            // response.
            TanReftobeSigned = null;
            VELSAFENAdapter.BACDialogProvider.TanProvided += new EventHandler<TanProvidedEventArgs>(BACDialogProvider_TanProvided);

            if (VELSAFENAccount.Account == null) throw new Exception(global::b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));

            // Authentication happens before the new PIN is requested, so the user may be prompted
            // for credentials first and then for the new PIN.
            if (VELSAFENContact.TransactionContact.Security == null)
                VELSAFENContact.TransactionContact.Security = VELSAFENContact.TransactionContact.Contact.AuthenticateUI();

            VELSAFEN.Net.FinTS.ChangePIN PINChange = new VELSAFEN.Net.FinTS.ChangePIN(VELSAFENAccount.Account);
            // A null or empty answer from the dialog is treated as the user cancelling; the job is
            // not built further or executed.
            PINChange.PIN = VELSAFENAdapter.BACDialogProvider.GetNewPIN(global::b.i("RwBlAGIAZQBuACAAUwBpAGUAIABkAGkAZQAgAG4AZQB1AGUAIABQAEkATgAgAGUAaQBuAC4A"));
            if (string.IsNullOrEmpty(PINChange.PIN))
            {
                Response = new ChangePINResponse();
                Response.Message = global::b.i("QQBiAGYAcgBhAGcAZQAgAG4AZQB1AGUAIABQAEkATgAgAGEAYgBnAGUAYgByAG8AYwBoAGUAbgA=");
                Response.TransResult = global::b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                Result = false;
                return false;
            }

            bool Job = false;
            // execute PINChangeJob
            if (VELSAFENContact.TransactionContact.Security != null)
            {
                // The new PIN travels in the job, while the current credentials come from the
                // security object.
                Job = PINChange.Execute(VELSAFENContact.TransactionContact.Security);
            }
            else
            {
                Response = new ChangePINResponse();
                Response.Message = global::b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = global::b.i(""); ;
                return false;
            }

            if (Job)
            {
                Response = new ChangePINResponse();
                Result = true;
            }
            else
            {
                // After a failed change the cached security is dropped, forcing a fresh
                // authentication next time.
                Response = new ChangePINResponse();
                VELSAFENContact.TransactionContact.Security = null;
            }

            // Runs for success and failure only; the two cancel paths above return before logging.
            LTFuncs.LoggCustomerTransMsg(Response, PINChange, Job);

            // Filled by BACDialogProvider_TanProvided if a TAN was requested during Execute.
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
