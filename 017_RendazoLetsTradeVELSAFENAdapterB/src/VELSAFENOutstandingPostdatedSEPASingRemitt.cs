/*
 * Retrieves outstanding postdated SEPA single remittances for an LTDDBAC account through the
 * VELSAFEN FinTS SEPA job, then adds the entries reported by the non-SEPA postdated job.
 * GetParameter reports whether the bank's parameter data offers the SEPA job.
 * ExecuteOutstandingPostdatedSEPASingRemitt runs in this order: authenticate if needed, check BIC
 * and IBAN, set up SEPA descriptors, execute, and build the response from the executed request.
 * After a successful run it calls VELSAFENOutstandingPostdatedSingRemitt with the same contact and
 * account and merges that job's results through addPostdatedSingleRemittancesSEPA. Both jobs share
 * the contact's cached security object, and the usedTan4 field is filled through the dialog
 * provider's TanProvided event.
 */
namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    using System;
    using Rendazo.LetsTrade.Types.BaseTypes;

    public class VELSAFENOutstandingPostdatedSEPASingRemitt : Rendazo.LetsTrade.BusinessTransactions.LTOutstandingPostdatedSEPASingRemitt
    {
        /// <summary>
        /// Receives the TAN reported by the dialog provider's TanProvided event through
        /// BACDialogProvider_TanProvided4; it is reset to null at the start of each execution so a
        /// value from an earlier run is not carried over.
        /// </summary>
        string usedTan4 = null;

        public VELSAFENOutstandingPostdatedSEPASingRemitt() { }

        /// <summary>
        /// Returns the bank's parameters for this job, or null when the account is not a VELSAFEN
        /// account, the bank does not offer the job, or reading its parameters throws.
        /// </summary>
        public override Rendazo.LetsTrade.Types.Parameter.OutstandingPostdatedSEPASingRemittParameter GetParameter(LTAccount Account)
        {

            // A failed 'as' cast yields null, so accounts of other adapters reach the final return
            // null instead of throwing.
            LTDDBACAccount Account2 = Account as LTDDBACAccount;
            if (Account2 != null)
            {
                try
                {
                    // FindOptimalBPDSegment is called twice: once to test that the bank's
                    // parameter data lists the SEPA job, and again to build the wrapped parameter;
                    // any exception in either call becomes null.
                    if (Account2.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.OutstandingPostdatedSEPASingRemitt.Parameter.HBCICode) != null)
                        return new Rendazo.LetsTrade.Types.Parameter.OutstandingPostdatedSEPASingRemittParameter(new VELSAFEN.Net.FinTS.SEPA.OutstandingPostdatedSEPASingRemitt.Parameter(Account2.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.OutstandingPostdatedSEPASingRemitt.Parameter.HBCICode)));
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        public override bool ExecuteOutstandingPostdatedSEPASingRemitt(LTContact contact, LTAccount account, Rendazo.LetsTrade.Types.Requests.OutstandingPostdatedSEPASingRemittRequest req, out Rendazo.LetsTrade.Types.Responses.OutstandingPostdatedSEPASingRemittResponse Response)
        {
            bool ret = false;
            Response = null;
            string response2 = string.Empty;
            LTDDBACContact contact2 = (LTDDBACContact)contact;
            LTDDBACAccount account3 = (LTDDBACAccount)account;

            // The field is reset before the handler is attached, so only a TAN entered during this
            // call is recorded.
            this.usedTan4 = null;
            VELSAFENAdapter.BACDialogProvider.TanProvided += BACDialogProvider_TanProvided4;
            if (account3.Account == null) throw new Exception(b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));

            // The authentication prompt is shown only when no security object is cached on the
            // transaction contact; a cancelled prompt leaves it null.
            if (contact2.TransactionContact.Security == null) contact2.TransactionContact.Security = contact2.TransactionContact.Contact.AuthenticateUI();

            // Null after the prompt means no credentials were given, so a response marked as
            // cancelled is returned with false and nothing is sent to the bank.
            if (contact2.TransactionContact.Security == null)
            {
                Response = new Rendazo.LetsTrade.Types.Responses.OutstandingPostdatedSEPASingRemittResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            // The SEPA job needs both BIC and IBAN of the ordering account; if either is missing
            // the method throws instead of returning a response.
            if (String.IsNullOrEmpty(account3.Account.BIC) || String.IsNullOrEmpty(account3.Account.IBAN))
            {
                throw new Exception(b.i("RgD8AHIAIABkAGEAcwAgAEEAdQBmAHQAcgBhAGcAZwBlAGIAZQByAGsAbwBuAHQAbwAgAGkAcwB0ACAAawBlAGkAbgBlACAAQgBJAEMAIAB1AG4AZAAvAG8AZABlAHIAIABrAGUAaQBuAGUAIABJAEIAQQBOACAAaABpAG4AdABlAHIAbABlAGcAdAAuACAAQgBpAHQAdABlACAAcwB5AG4AYwBoAHIAbwBuAGkAcwBpAGUAcgBlAG4AIABTAGkAZQAgAGQAZQBuACAASwBvAG4AdABhAGsAdAAgAG4AZQB1ACAAbwBkAGUAcgAgAHQAcgBhAGcAZQBuACAAUwBpAGUAIABkAGkAZQAgAFcAZQByAHQAZQAgAGkAbQAgAEsAbwBuAHQAYQBrAHQAIABlAGkAbgAuAA=="));
            }

            VELSAFEN.Net.FinTS.SEPA.OutstandingPostdatedSEPASingRemitt velsafenRequest = new VELSAFEN.Net.FinTS.SEPA.OutstandingPostdatedSEPASingRemitt(account3.Account);
            // Each SEPA descriptor the contact supports is assigned to a New entry of
            // SEPAPainMsg_Supported, except descriptors containing a fixed marker text, which are
            // skipped.
            foreach (var des in contact2.TransactionContact.Contact.AvailableSepaDescriptors)
            {
                if (des.Contains(b.i("MAAwADgA"))) continue;

                velsafenRequest.SEPAPainMsg_Supported.New.SEPADescriptor = des;
            }
            
            bool result = false;
            if (contact2.TransactionContact.Security != null)
            {
                result = velsafenRequest.Execute(contact2.TransactionContact.Security);
            }
            else
            {
                Response = new Rendazo.LetsTrade.Types.Responses.OutstandingPostdatedSEPASingRemittResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }
                
            if (result)
            {
                // The SEPA response is first built from the executed request; postdated
                // remittances from the non-SEPA job are added to it below.
                Response = new Rendazo.LetsTrade.Types.Responses.OutstandingPostdatedSEPASingRemittResponse(velsafenRequest);
                ret = true;

                bool success = false;
                // Walks the transactions of the last bank message; success becomes true on the
                // first pass where the bank offers the non-SEPA postdated job, and the break then
                // ends the loop, so that job runs at most once.
                foreach (var bacTransaction in velsafenRequest.LastMessage.Transactions)
                {
                    VELSAFEN.Net.BACStatusSegment accResponse = new VELSAFEN.Net.BACStatusSegment(bacTransaction.Acknowledgement);

                    // The nested adapter job uses the same contact and account, so its own
                    // authentication check finds the security already set, and its failure path
                    // clears that shared security object.
                    VELSAFENOutstandingPostdatedSingRemitt cTest = new VELSAFENOutstandingPostdatedSingRemitt();
                    
                    if (account3.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.OutstandingPostdatedSingRemitt.Parameter.HBCICode) != null)
                    {
                        success = true;
                        // An empty request is passed because the non-SEPA job reads no request
                        // fields.
                        LetsTrade.Types.Requests.OutstandingPostdatedSingRemittRequest remReq = new Rendazo.LetsTrade.Types.Requests.OutstandingPostdatedSingRemittRequest();
                        Rendazo.LetsTrade.Types.Responses.OutstandingPostdatedSingRemittResponse remResponse;
                        // Only a successful nested run adds entries, each one converted into a
                        // SEPAPostdatedSingRemitt.
                        if (cTest.ExecuteOutstandingPostdatedSingRemitt(contact, account, remReq, out remResponse)) {
                            // Postdated
                            addPostdatedSingleRemittancesSEPA(remResponse, Response);
                        }

                        // The nested job's message is kept in response2 and appended at the end;
                        // when there is no nested response a fixed fallback text is used instead.
                        if (remResponse != null)
                            response2 = remResponse.Message;
                        else
                            response2 = b.i("QgBlAGkAIABkAGUAcgAgAFQAZQByAG0AaQBuAGIAZQBzAHQAYQBuAGQAcwBhAGIAZgByAGEAZwBlACAAaQBzAHQAIABlAGkAbgAgAHUAbgBiAGUAawBhAG4AbgB0AGUAcgAgAEYAZQBoAGwAZQByACAAYQB1AGYAZwBlAHQAcgBlAHQAZQBuAC4A");
                    }

                    if (success)
                        break;
                }

            }
            else
            {
                // On failure the cached security is dropped so the next call prompts for
                // credentials again, and the response message is reported through
                // LTCallback.TransEvent with a fixed prefix.
                Response = new Rendazo.LetsTrade.Types.Responses.OutstandingPostdatedSEPASingRemittResponse();
                contact2.TransactionContact.Security = null;
                Rendazo.LetsTrade.Types.Callback.LTCallback.TransEvent(b.i("SABLAEMAUwBCADoAIAA=") + Response.Message);
            }
            // This runs for both success and failure and attaches the request's execution result
            // to the response.
            LTDDBACCommon.Methods.AddExecuteToResponse(Response, velsafenRequest, result);

            // A non-empty response2 is formatted into a fixed suffix and appended to
            // Response.Message.
            if (!String.IsNullOrEmpty(response2)) Response.Message += String.Format(b.i("IAAoAEgASwBUAFUAQgAtAFIAZQBzAHUAbAB0ADoAIAB7ADAAfQApAA=="), response2);

            return ret;
        }

        /// <summary>
        /// Converts each postdated single remittance from the non-SEPA response into a
        /// SEPAPostdatedSingRemitt and appends it to the SEPA response's list, keeping their order.
        /// </summary>
        private void addPostdatedSingleRemittancesSEPA(Rendazo.LetsTrade.Types.Responses.OutstandingPostdatedSingRemittResponse cTestResponse, Rendazo.LetsTrade.Types.Responses.OutstandingPostdatedSEPASingRemittResponse response)
        {
            foreach (var bt in cTestResponse.PostdatedSingRemitts)
            {
                response.PostdatedSingRemitts.Add(new SEPAPostdatedSingRemitt(bt));
            }
        }

        /// <summary>
        /// Handler for TanProvided; it stores the reported TAN in usedTan4.
        /// </summary>
        private void BACDialogProvider_TanProvided4(object sender, TanProvidedEventArgs e)
        {
            this.usedTan4 = e.Tan;
        }
    }
}
