using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts the SEPA transfer to a payee account the bank keeps for the account to VELSAFEN and records
    /// the TAN used.
    /// </summary>
    public class VELSAFENSEPASingRemittPayeeAcct : LTSEPASingRemittPayeeAcct
    {
        private string usedTan = null;

        #region Constructor
        public VELSAFENSEPASingRemittPayeeAcct()
        {
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the bank does not offer the order, or building
        /// its parameter throws.
        /// </summary>
        public override Types.Parameter.SEPASingRemittPayeeAcctParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.SEPASingRemittPayeeAcct.Parameter.HBCICode))
                    {
                        return new Types.Parameter.SEPASingRemittPayeeAcctParameter(new VELSAFEN.Net.FinTS.SEPA.SEPASingRemittPayeeAcct.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.SEPASingRemittPayeeAcct.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public override bool ExecuteSepaSingRemittPayeeAcct(LTContact contact, LTAccount account, Types.Requests.SEPASingRemittPayeeAcctRequest req, out Types.Responses.SEPASingRemittPayeeAcctResponse Response)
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

            VELSAFEN.Net.FinTS.SEPA.SEPASingRemittPayeeAcct _transaction = new VELSAFEN.Net.FinTS.SEPA.SEPASingRemittPayeeAcct(DAccount.Account);
            _transaction.SEPAPainMessage.FromAccount = DAccount.Account;
            VELSAFEN.Net.BACSepaOrder _order = _transaction.SEPAPainMessage.Orders.Add();
            _order.Amount = req.Amount.Value;
            _order.CurrencyCode = req.Amount.Currency;
            _order.ToAccount.IBAN = req.PayeeAccount.IBAN;
            _order.ToAccount.BIC = req.PayeeAccount.BIC;
            _order.ToAccount.NameEins = req.PayeeAccount.Name;
            _order.Purpose = req.SEPAPurpose;

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.SEPASingRemittPayeeAcctResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed == true)
            {
                Response = new Types.Responses.SEPASingRemittPayeeAcctResponse();
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.SEPASingRemittPayeeAcctResponse();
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
