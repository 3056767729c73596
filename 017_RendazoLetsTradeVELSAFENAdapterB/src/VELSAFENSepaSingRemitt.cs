using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts the SEPA single transfer to VELSAFEN as a pain message of one order to the payee's IBAN and
    /// BIC, and records the TAN used.
    /// </summary>
    public class VELSAFENSepaSingRemitt : LTSepaSingRemitt
    {
        private string usedTan = null;

        #region Constructor
        public VELSAFENSepaSingRemitt()
        {
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the bank does not offer the order, or building
        /// its parameter throws.
        /// </summary>
        public override Types.Parameter.SepaSingRemittParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.SEPASingRemitt.Parameter.HBCICode))
                    {
                        return new Types.Parameter.SepaSingRemittParameter(new VELSAFEN.Net.FinTS.SEPA.SEPASingRemitt.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.SEPASingRemitt.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public override bool ExecuteSepaSingRemitt(LTContact contact, LTAccount account, Types.Requests.SepaSingRemittRequest req, out Types.Responses.SepaSingRemittResponse Response)
        {
            bool NoError = false;

            Response = null;
            LTDDBACContact DContact = (LTDDBACContact)contact;
            LTDDBACAccount DAccount = (LTDDBACAccount)account;

            usedTan = null;
            VELSAFENAdapter.BACDialogProvider.TanProvided += new EventHandler<TanProvidedEventArgs>(OnTanProvided);

            if (null == DAccount.Account)
                throw new Exception(b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));
            if (null == DContact.TransactionContact.Security)
                DContact.TransactionContact.Security = DContact.TransactionContact.Contact.AuthenticateUI();

            VELSAFEN.Net.FinTS.SEPA.SEPASingRemitt _transaction = new VELSAFEN.Net.FinTS.SEPA.SEPASingRemitt(DAccount.Account);
            _transaction.SEPAPainMessage.FromAccount = DAccount.Account;
            VELSAFEN.Net.BACSepaOrder _order = _transaction.SEPAPainMessage.Orders.Add();
            _order.Amount = req.Amount.Value;
            _order.CurrencyCode = req.Amount.Currency;
            _order.ToAccount.IBAN = req.IBAN;
            _order.ToAccount.BIC = req.BIC;
            _order.ToAccount.NameEins = req.PayeeName_1;
            // The purpose lines go into the one unstructured purpose of the order.
            _order.Purpose = string.Join(" ", req.PaymentPurpose);

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.SepaSingRemittResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed == true)
            {
                Response = new Types.Responses.SepaSingRemittResponse();
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.SepaSingRemittResponse();
                // A refused order clears the security, so the next one authenticates again.
                DContact.TransactionContact.Security = null;
            }

            // Puts the bank's answer into the response on both outcomes.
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
