/*
 * Submits a scheduled single credit transfer through the VELSAFEN FinTS library, using domestic
 * account data: account number, bank code and country code. GetParameter reports whether the
 * bank's BPD offers the transaction. The execute method authenticates, copies the request fields
 * onto the transaction and runs it. On success it wraps the library's raw response in the
 * adapter's response type. OnTanProvided records a TAN reported through
 * BACDialogProvider.TanProvided during execution, and that TAN is put into UsedTAN.
 */
using System;
using Rendazo.LetsTrade.BusinessTransactions;
using Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts the scheduled single transfer to VELSAFEN, with domestic account number, bank code and
    /// text key, and records the TAN used.
    /// </summary>
    public class VELSAFENSubmitPostdatedSingRemitt : LTSubmitPostdatedSingRemitt
    {
        /// <summary>
        /// Holds the TAN reported during the current run; it is reset at the start of each
        /// execution.
        /// </summary>
        private string usedTan = null;

        #region Constructor
        public VELSAFENSubmitPostdatedSingRemitt() 
        {
            
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the segment is missing, or building it
        /// throws.
        /// </summary>
        public override Types.Parameter.SubmitPostdatedSingRemittParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    // A null segment means the bank does not offer scheduled single transfers for
                    // this account; exceptions also end in null.
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SubmitPostdatedSingRemitt.Parameter.HBCICode))
                    {
                        return new Types.Parameter.SubmitPostdatedSingRemittParameter(new VELSAFEN.Net.FinTS.SubmitPostdatedSingRemitt.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SubmitPostdatedSingRemitt.Parameter.HBCICode)));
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
        /// Returns true only when Execute succeeds. A missing bank account throws, and a missing
        /// security object returns false with a cancellation response.
        /// </summary>
        public override bool ExecuteSubmitPostdatedSingRemitt(LTContact contact, LTAccount account, Types.Requests.SubmitPostdatedSingRemittRequest req, out Types.Responses.SubmitPostdatedSingRemittResponse Response)
        {
            bool NoError = false;

            Response = null;
            LTDDBACContact DContact = (LTDDBACContact)contact;
            LTDDBACAccount DAccount = (LTDDBACAccount)account;

            usedTan = null;
            // Subscribed before execution so that the TAN typed into the bank dialog reaches
            // OnTanProvided.
            VELSAFENAdapter.BACDialogProvider.TanProvided += new EventHandler<TanProvidedEventArgs>(OnTanProvided);

            if (null == DAccount.Account)
                throw new Exception(b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));
            // Unlike the SEPA adapters, there is no null check right after the prompt. A cancelled
            // prompt is handled below, after the transaction has been filled.
            if (null == DContact.TransactionContact.Security)
                DContact.TransactionContact.Security = DContact.TransactionContact.Contact.AuthenticateUI();

            VELSAFEN.Net.FinTS.SubmitPostdatedSingRemitt _transaction = new VELSAFEN.Net.FinTS.SubmitPostdatedSingRemitt(DAccount.Account);
            _transaction.Amount.Currency = req.Amount.Currency;
            _transaction.Amount.Value = req.Amount.Value;
            // For both accounts, BankID is split into a bank code and a country code; only the
            // ordering account also carries a sub-account characteristic.
            _transaction.PayeeAcct.AcctNo = req.PayeeAcct.AcctNo;
            _transaction.PayeeAcct.BankCode = req.PayeeAcct.BankID.BankCode;
            _transaction.PayeeAcct.CountryCode = req.PayeeAcct.BankID.CountryCode;
            _transaction.OrderingCustAcct.AcctNo = req.OrderingCustAcct.AcctNo;
            _transaction.OrderingCustAcct.BankCode = req.OrderingCustAcct.BankID.BankCode;
            _transaction.OrderingCustAcct.CountryCode = req.OrderingCustAcct.BankID.CountryCode;
            _transaction.OrderingCustAcct.SubAcctCharacteristic = req.OrderingCustAcct.SubAccountCharacteristic;
            _transaction.PayeeName_1 = req.PayeeName_1;
            _transaction.PayeeName_2 = req.PayeeName_2;
            // Each request string is assigned to PaymtPurpose.New, one purpose line per string, in
            // request order.
            foreach (string _str in req.PaymentPurpose)
            {
                _transaction.PaymtPurpose.New.PaymtPurposeLine = _str;
            }
            _transaction.ScheduledDate = req.ScheduledDate;
            // The text key and its extension are passed through unchanged.
            _transaction.TextKey = req.TextKey;
            _transaction.TextKeyExt = req.TextKeyExt;

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.SubmitPostdatedSingRemittResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if(executed == true)
            {
                // Only the success path builds the response from the library's raw response; on
                // failure an empty response is created.
                VELSAFEN.Net.FinTS.SubmitPostdatedSingRemitt.Response _responseRaw = _transaction.getResponse;
                Response = new Types.Responses.SubmitPostdatedSingRemittResponse(_responseRaw);
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.SubmitPostdatedSingRemittResponse();
                // Clearing the cached security on failure makes the next transaction prompt for
                // authentication again.
                DContact.TransactionContact.Security = null;

            }

            // Receives the executed flag so that success and failure go through the same call.
            VELSAFENAdapter.BACDialogProvider.RemoveTanProvidedEvent(Response, _transaction, executed);

            if (null != usedTan)
            {
                // Copied only when the dialog reported a TAN during this run.
                Response.UsedTAN = usedTan;
            }

            return NoError;
        }

        private void OnTanProvided(object sender, TanProvidedEventArgs e)
        {
            usedTan = e.Tan;
        }

        #endregion //PublicMethods

    }
}
