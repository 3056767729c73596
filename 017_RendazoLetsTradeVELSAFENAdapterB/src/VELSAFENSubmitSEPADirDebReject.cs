/*
 * Sends a rejection of a received SEPA direct debit through the VELSAFEN FinTS library.
 * GetParameter reports whether the bank's BPD offers the transaction and returns null for every
 * failure. The execute method authenticates the contact and requires a BIC and IBAN on the
 * ordering account. It copies the amount, booking date and time, payee data, mandate and order
 * references and the reject reason onto the transaction, then executes it. It returns only a
 * success flag and a response object.
 */
using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts a SEPA direct debit rejection to VELSAFEN. Unlike the other transactions it does not
    /// subscribe to TAN events, so no UsedTAN is reported.
    /// </summary>
    public class VELSAFENSubmitSEPADirDebReject : LTSubmitSEPADirDebReject
    {
        #region Constructor
        public VELSAFENSubmitSEPADirDebReject() { }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the segment is missing, or building it
        /// throws.
        /// </summary>
        public override Types.Parameter.SubmitSEPADirDebRejectParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    // A null segment means the bank does not offer direct debit rejection for this
                    // account; exceptions are reported the same way.
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.SubmitSEPADirDebReject.Parameter.HBCICode))
                    {
                        return new Types.Parameter.SubmitSEPADirDebRejectParameter(new VELSAFEN.Net.FinTS.SEPA.SubmitSEPADirDebReject.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.SubmitSEPADirDebReject.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true only when Execute succeeds. Authentication cancelled by the user gives
        /// false with a cancellation response, and a missing bank account, BIC or IBAN throws.
        /// </summary>
        public override bool ExecuteSubmitSEPADirDebReject(LTContact contact, LTAccount account, Types.Requests.SubmitSEPADirDebRejectRequest req, out Types.Responses.SubmitSEPADirDebRejectResponse Response)
        {
            bool NoError = false;

            Response = null;
            string usedTAN = string.Empty;
            LTDDBACContact DContact = (LTDDBACContact)contact;
            // These are hard casts, so a contact or account of another type throws
            // InvalidCastException.
            LTDDBACAccount DAccount = (LTDDBACAccount)account;

            if (null == DAccount.Account)
                throw new Exception(b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));
            if (null == DContact.TransactionContact.Security)
                DContact.TransactionContact.Security = DContact.TransactionContact.Contact.AuthenticateUI();

            // Checked right after the prompt, so a cancelled authentication returns before any
            // validation or field copying.
            if (null == DContact.TransactionContact.Security)
            {
                Response = new Types.Responses.SubmitSEPADirDebRejectResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            // The ordering account needs both a BIC and an IBAN; an empty string counts as
            // missing.
            if (string.IsNullOrEmpty(DAccount.Account.BIC) || string.IsNullOrEmpty(DAccount.Account.IBAN))
            {
                throw new Exception(b.i("RgD8AHIAIABkAGEAcwAgAEEAdQBmAHQAcgBhAGcAZwBlAGIAZQByAGsAbwBuAHQAbwAgAGkAcwB0ACAAawBlAGkAbgBlACAAQgBJAEMAIAB1AG4AZAAvAG8AZABlAHIAIABrAGUAaQBuAGUAIABJAEIAQQBOACAAaABpAG4AdABlAHIAbABlAGcAdAAuACAAQgBpAHQAdABlACAAcwB5AG4AYwBoAHIAbwBuAGkAcwBpAGUAcgBlAG4AIABTAGkAZQAgAGQAZQBuACAASwBvAG4AdABhAGsAdAAgAG4AZQB1ACAAbwBkAGUAcgAgAHQAcgBhAGcAZQBuACAAUwBpAGUAIABkAGkAZQAgAFcAZQByAHQAZQAgAGkAbQAgAEsAbwBuAHQAYQBrAHQAIABlAGkAbgAuAA=="));
            }

            VELSAFEN.Net.FinTS.SEPA.SubmitSEPADirDebReject _transaction = new VELSAFEN.Net.FinTS.SEPA.SubmitSEPADirDebReject(DAccount.Account);

            _transaction.Amount.Value = req.Amount.Value;
            _transaction.Amount.Currency = req.Amount.Currency;
            // Booking date and time come from two separate request fields and are set separately
            // on Booking_Time.
            _transaction.Booking_Time.Date = req.Booking_Date;
            _transaction.Booking_Time.Time = req.Booking_Time;
            // The payee is identified only by BIC and IBAN, with the name set separately below.
            _transaction.PayeeAcct.BIC = req.PayeeAcct.BIC;
            _transaction.PayeeAcct.IBAN = req.PayeeAcct.IBAN;
            _transaction.PayeeName = req.PayeeName;
            _transaction.EndToEndId = req.EndToEndId;
            _transaction.Identificationcode = req.Identificationcode;
            _transaction.MndtId = req.MndtId;
            _transaction.OrderID = req.OrderID;
            _transaction.PayeeID = req.PayeeID;
            // The purpose is assigned as one SEPA purpose value, not line by line as in the
            // domestic transfer.
            _transaction.PaymtPurposeSEPA = req.PaymentPurpose;
            // The reject reason from the request is passed through unchanged.
            _transaction.RejectReason = req.RejectReason;

            bool result = false;
            if (null != DContact.TransactionContact.Security)
            {
                // The request's values are sent with the contact's cached security object.
                result = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.SubmitSEPADirDebRejectResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (result == true)
            {
                Response = new Types.Responses.SubmitSEPADirDebRejectResponse();
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.SubmitSEPADirDebRejectResponse();
                // The cached security is dropped on failure so that the next transaction asks for
                // authentication again.
                DContact.TransactionContact.Security = null;
                // Raises a transaction event made of a fixed prefix plus the Message of the newly
                // created response.
                Types.Callback.LTCallback.TransEvent(b.i("SABLAEMARABCADoAIAA=") + Response.Message);
            }

            // Called with the result flag on success and on failure alike, after the response
            // object exists.
            VELSAFENAdapter.BACDialogProvider.RemoveTanProvidedEvent(Response, _transaction, result);

            return NoError;
        }

        #endregion //PublicMethods

    }
}
