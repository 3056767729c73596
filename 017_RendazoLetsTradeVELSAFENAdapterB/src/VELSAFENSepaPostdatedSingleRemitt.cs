using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts the scheduled SEPA single transfer to VELSAFEN, with the payee's IBAN and BIC and the
    /// execution date, and records the TAN used.
    /// </summary>
    public class VELSAFENSepaPostdatedSingleRemitt : LTSepaPostdatedSingleRemitt
    {
        private string usedTan = null;

        #region Constructor
        public VELSAFENSepaPostdatedSingleRemitt()
        {
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the segment is missing, or building it
        /// throws.
        /// </summary>
        public override Types.Parameter.SepaPostdatedSingleRemittParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPASingRemitt.Parameter.HBCICode))
                    {
                        return new Types.Parameter.SepaPostdatedSingleRemittParameter(new VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPASingRemitt.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPASingRemitt.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public override bool ExecuteSepaPostdatedSingleRemitt(LTContact contact, LTAccount account, Types.Requests.SepaPostdatedSingleRemittRequest req, out Types.Responses.SepaPostdatedSingleRemittResponse Response)
        {
            bool NoError = false;

            Response = null;
            LTDDBACContact DContact = (LTDDBACContact)contact;
            LTDDBACAccount DAccount = (LTDDBACAccount)account;

            usedTan = null;

            if (null == DAccount.Account)
                throw new Exception(b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));
            if (null == DContact.TransactionContact.Security)
                DContact.TransactionContact.Security = DContact.TransactionContact.Contact.AuthenticateUI();

            VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPASingRemitt _transaction = new VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPASingRemitt(DAccount.Account);
            _transaction.Amount.Currency = req.Amount.Currency;
            _transaction.Amount.Value = req.Amount.Value;
            _transaction.PayeeAcct.IBAN = req.PayeeAcct.IBAN;
            _transaction.PayeeAcct.BIC = req.PayeeAcct.BIC;
            _transaction.PayeeName = req.PayeeName_1;
            _transaction.PaymtPurposeSEPA = req.SEPAPurpose;
            _transaction.ExecutionDate = req.ExecutionDate;

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                VELSAFENAdapter.BACDialogProvider.TanProvided += new EventHandler<TanProvidedEventArgs>(OnTanProvided);
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.SepaPostdatedSingleRemittResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed)
            {
                Response = new Types.Responses.SepaPostdatedSingleRemittResponse(_transaction.getResponse);
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.SepaPostdatedSingleRemittResponse();
                // Forces a fresh login on the next transaction after a failed execution.
                DContact.TransactionContact.Security = null;
            }

            // Called on both outcomes, before the captured TAN is copied into the response.
            VELSAFENAdapter.BACDialogProvider.RemoveTanProvidedEvent(Response, _transaction, executed);

            if (null != usedTan)
            {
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
