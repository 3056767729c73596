/*
 * Sends a reclassification order for an LTDDBAC account through the VELSAFEN FinTS
 * Reclassification job. GetParameter reports whether the bank's parameter data offers the job.
 * ExecuteReclassification first resets usedTan2 and attaches a TanProvided handler, then
 * authenticates if needed. It copies amount, payee, names, text keys and purpose lines from the
 * request and executes on the calling thread. The response holds only execution details and, if
 * one was reported during the call, the TAN that was used. A failed run clears the contact's
 * cached security object.
 */
namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    using Rendazo.LetsTrade.BusinessTransactions;
    using Rendazo.LetsTrade.Types.BaseTypes;
    using VELSAFEN.Net.FinTS;

    public class VELSAFENReclassification : LTReclassification
    {
        /// <summary>
        /// Receives the TAN reported by TanProvided through BACDialogProvider_TanProvided2; it is
        /// reset at the start of each execution.
        /// </summary>
        string usedTan2 = null;
        
        public VELSAFENReclassification() : base() { }

        /// <summary>
        /// Returns null when the account is not a VELSAFEN account, the bank does not offer the job,
        /// or reading its parameters throws.
        /// </summary>
        public override Rendazo.LetsTrade.Types.Parameter.ReclassificationParameter GetParameter(LTAccount Account)
        {

            // Accounts that are not LTDDBAC accounts cast to null and return null; any exception
            // while reading the parameter data also returns null.
            LTDDBACAccount Account2 = Account as LTDDBACAccount;
            if (Account2 != null)
            {
                try
                {
                    if (Account2.Account.FindOptimalBPDSegment(Reclassification.Parameter.HBCICode) != null)
                        return new Rendazo.LetsTrade.Types.Parameter.ReclassificationParameter(new VELSAFEN.Net.FinTS.Reclassification.Parameter(Account2.Account.FindOptimalBPDSegment(Reclassification.Parameter.HBCICode)));
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        public override bool ExecuteReclassification(LTContact contact, LTAccount account, Rendazo.LetsTrade.Types.Requests.ReclassificationRequest singRemittRequest, out Rendazo.LetsTrade.Types.Responses.ReclassificationResponse Response)
        {
            bool ret = false;
            Response = null;
            // The field is reset before the handler is attached, so only a TAN entered during this
            // call ends up in the response.
            usedTan2 = null;
            VELSAFENAdapter.BACDialogProvider.TanProvided += BACDialogProvider_TanProvided2;
            LTDDBACContact contact2 = (LTDDBACContact)contact;
            LTDDBACAccount account3 = (LTDDBACAccount)account;

            if (account3.Account == null) throw new System.Exception(b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));

            // The authentication prompt appears only when no security object is cached; a
            // cancelled prompt leaves it null.
            if (contact2.TransactionContact.Security == null) contact2.TransactionContact.Security = contact2.TransactionContact.Contact.AuthenticateUI();

            Reclassification velsafenRequest = new Reclassification(account3.Account);
            // Request values are copied one-to-one; the payee's bank code and country code come
            // from its BankID.
            velsafenRequest.Amount.Value = singRemittRequest.Amount.Value;
            velsafenRequest.Amount.Currency = singRemittRequest.Amount.Currency;
            velsafenRequest.PayeeAcct.AcctNo = singRemittRequest.PayeeAcct.AcctNo;
            velsafenRequest.PayeeAcct.BankCode = singRemittRequest.PayeeAcct.BankID.BankCode;
            velsafenRequest.PayeeAcct.CountryCode = singRemittRequest.PayeeAcct.BankID.CountryCode;
            velsafenRequest.PayeeName_1 = singRemittRequest.PayeeName_1;
            velsafenRequest.PayeeName_2 = singRemittRequest.PayeeName_2;
            velsafenRequest.TextKey = singRemittRequest.TextKey;
            velsafenRequest.TextKeyExt = singRemittRequest.TextKeyExt;
            // Each purpose line becomes its own New entry, in request order; an empty list adds
            // none.
            foreach (var purpose in singRemittRequest.PaymentPurpose)
            {
                velsafenRequest.PaymtPurpose.New.PaymtPurposeLine = purpose;
            }

            bool result = false;
            if (contact2.TransactionContact.Security != null)
            {
                // Unlike the listing jobs, this one always runs on the calling thread, with no
                // ThreadedTransaction path.
                result = velsafenRequest.Execute(contact2.TransactionContact.Security);
            }
            else
            {
                // No credentials were given, so a cancelled response and false are returned
                // without contacting the bank.
                Response = new Rendazo.LetsTrade.Types.Responses.ReclassificationResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }
                
            if (result)
            {
                // A successful response takes no data from the request object; only the execution
                // details and the TAN are added below.
                Response = new Rendazo.LetsTrade.Types.Responses.ReclassificationResponse();
                ret = true;
            }
            else
            {
                Response = new Rendazo.LetsTrade.Types.Responses.ReclassificationResponse();
                // Clearing the security forces a fresh authentication on the next call with this
                // contact.
                contact2.TransactionContact.Security = null;
            }
            LTDDBACCommon.Methods.AddExecuteToResponse(Response, velsafenRequest, result);

            // UsedTAN is set only when the TanProvided event fired during this call; otherwise it
            // keeps the response's default.
            if (this.usedTan2 != null)
            {
                Response.UsedTAN = this.usedTan2;
            }
            return ret;
        }

        /// <summary>
        /// Handler for TanProvided; it stores the reported TAN in usedTan2.
        /// </summary>
        private void BACDialogProvider_TanProvided2(object sender, TanProvidedEventArgs e)
        {
            this.usedTan2 = e.Tan;
        }
    }
}
