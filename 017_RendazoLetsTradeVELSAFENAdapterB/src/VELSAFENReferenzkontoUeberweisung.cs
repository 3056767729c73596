/*
 * Sends a transfer to a reference account for an LTDDBAC account through the VELSAFEN FinTS DKURK
 * job. GetParameter reports whether the bank's parameter data offers that job.
 * ExecuteReferenzkontoUeberweisung first resets usedTan3 and attaches a TanProvided handler, then
 * authenticates if needed. It maps the request's English fields onto the job's German-named fields
 * and executes on the calling thread. The response holds only execution details and the TAN, if
 * one was reported during the call. A failed run clears the contact's cached security object.
 */
namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    using Rendazo.LetsTrade.BusinessTransactions;
    using Rendazo.LetsTrade.Types.BaseTypes;
    using VELSAFEN.Net.FinTS;

    public class VELSAFENReferenzkontoUeberweisung : LTReferenzkontoUeberweisung
    {
        /// <summary>
        /// Receives the TAN reported by TanProvided through BACDialogProvider_TanProvided3; it is
        /// reset at the start of each execution.
        /// </summary>
        string usedTan3 = null;

        public VELSAFENReferenzkontoUeberweisung() : base() { }

        /// <summary>
        /// Returns null when the account is not a VELSAFEN account, the bank does not offer the job,
        /// or reading its parameters throws.
        /// </summary>
        public override Rendazo.LetsTrade.Types.Parameter.ReferenzkontoUeberweisungParameter GetParameter(LTAccount Account)
        {

            // Accounts that are not LTDDBAC accounts cast to null and return null; any exception
            // while reading the parameter data also returns null.
            LTDDBACAccount Account2 = Account as LTDDBACAccount;
            if (Account2 != null)
            {
                try
                {
                    if (Account2.Account.FindOptimalBPDSegment(DKURK.Parameter.HBCICode) != null)
                        return new Rendazo.LetsTrade.Types.Parameter.ReferenzkontoUeberweisungParameter(new VELSAFEN.Net.FinTS.DKURK.Parameter(Account2.Account.FindOptimalBPDSegment(DKURK.Parameter.HBCICode)));
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        public override bool ExecuteReferenzkontoUeberweisung(LTContact contact, LTAccount account, Rendazo.LetsTrade.Types.Requests.ReferenzkontoUeberweisungRequest singRemittRequest, out Rendazo.LetsTrade.Types.Responses.ReferenzkontoUeberweisungResponse Response)
        {
            bool ret = false;
            Response = null;
            // The field is reset before the handler is attached, so only a TAN entered during this
            // call ends up in the response.
            usedTan3 = null;
            VELSAFENAdapter.BACDialogProvider.TanProvided += BACDialogProvider_TanProvided3;
            LTDDBACContact contact2 = (LTDDBACContact)contact;
            LTDDBACAccount account3 = (LTDDBACAccount)account;

            if (account3.Account == null) throw new System.Exception(b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));

            // The authentication prompt appears only when no security object is cached; a
            // cancelled prompt leaves it null.
            if (contact2.TransactionContact.Security == null) contact2.TransactionContact.Security = contact2.TransactionContact.Contact.AuthenticateUI();

            DKURK velsafenRequest = new DKURK(account3.Account);
            // Request values are mapped one-to-one: Amount goes to Zahlungsbetrag, and PayeeAcct
            // with its BankID goes to EmpfaengerKontoverbindung. PayeeName_1 and PayeeName_2 go to
            // EmpfaengerNameEins and EmpfaengerNameZwei, and TextKey and TextKeyExt go to
            // Textschluessel and Textschluesselergaenzung.
            velsafenRequest.Zahlungsbetrag.Wert = singRemittRequest.Amount.Value;
            velsafenRequest.Zahlungsbetrag.Waehrung = singRemittRequest.Amount.Currency;
            velsafenRequest.EmpfaengerKontoverbindung.Kontonummer = singRemittRequest.PayeeAcct.AcctNo;
            velsafenRequest.EmpfaengerKontoverbindung.Kreditinstitutcode = singRemittRequest.PayeeAcct.BankID.BankCode;
            velsafenRequest.EmpfaengerKontoverbindung.Laenderkennzeichen = singRemittRequest.PayeeAcct.BankID.CountryCode;
            velsafenRequest.EmpfaengerNameEins =singRemittRequest.PayeeName_1;
            velsafenRequest.EmpfaengerNameZwei =singRemittRequest.PayeeName_2;
            velsafenRequest.Textschluessel =singRemittRequest.TextKey;
            velsafenRequest.Textschluesselergaenzung = singRemittRequest.TextKeyExt;
            // Each purpose line becomes its own New entry of Verwendungszweck, in request order;
            // an empty list adds none.
            foreach (var purpose in singRemittRequest.PaymentPurpose)
            {
                velsafenRequest.Verwendungszweck.New.Zeile = purpose;
            }

            bool result = false;
            if (contact2.TransactionContact.Security != null)
            {
                // This job always runs on the calling thread, with no ThreadedTransaction path.
                result = velsafenRequest.Execute(contact2.TransactionContact.Security);
            }
            else
            {
                // No credentials were given, so a cancelled response and false are returned
                // without contacting the bank.
                Response = new Rendazo.LetsTrade.Types.Responses.ReferenzkontoUeberweisungResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }
                
            if (result)
            {
                // A successful response takes no data from the request object; only the execution
                // details and the TAN are added below.
                Response = new Rendazo.LetsTrade.Types.Responses.ReferenzkontoUeberweisungResponse();
                ret = true;
            }
            else
            {
                Response = new Rendazo.LetsTrade.Types.Responses.ReferenzkontoUeberweisungResponse();
                // Clearing the security forces a fresh authentication on the next call with this
                // contact.
                contact2.TransactionContact.Security = null;
            }
            // Execution details are attached for both outcomes before the TAN is added.
            LTDDBACCommon.Methods.AddExecuteToResponse(Response, velsafenRequest, result);

            // UsedTAN is set only when the TanProvided event fired during this call; otherwise it
            // keeps the response's default.
            if (this.usedTan3 != null)
            {
                Response.UsedTAN = this.usedTan3;
            }
            return ret;
        }

        /// <summary>
        /// Handler for TanProvided; it stores the reported TAN in usedTan3.
        /// </summary>
        private void BACDialogProvider_TanProvided3(object sender, TanProvidedEventArgs e)
        {
            this.usedTan3 = e.Tan;
        }
    }
}
