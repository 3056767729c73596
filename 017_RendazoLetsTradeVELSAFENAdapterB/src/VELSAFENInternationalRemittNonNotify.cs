using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts the foreign transfer without notification, to the payee's IBAN and BIC, to VELSAFEN and
    /// records the TAN used.
    /// </summary>
    public class VELSAFENInternationalRemittNonNotify : LTInternationalRemittNonNotify
    {
        private string usedTan = null;

        #region Constructor
        public VELSAFENInternationalRemittNonNotify()
        {
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the bank does not offer the order, or building
        /// its parameter throws.
        /// </summary>
        public override Types.Parameter.InternationalRemittNonNotifyParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.InternationalRemittNonNotify.Parameter.HBCICode))
                    {
                        return new Types.Parameter.InternationalRemittNonNotifyParameter(new VELSAFEN.Net.FinTS.InternationalRemittNonNotify.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.InternationalRemittNonNotify.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public override bool ExecuteInternationalRemittNonNotify(LTContact contact, LTAccount account, Types.Requests.InternationalRemittNonNotifyRequest req, out Types.Responses.InternationalRemittNonNotifyResponse Response)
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

            VELSAFEN.Net.FinTS.InternationalRemittNonNotify _transaction = new VELSAFEN.Net.FinTS.InternationalRemittNonNotify(DAccount.Account);
            _transaction.Amount.Currency = req.Amount.Currency;
            _transaction.Amount.Value = req.Amount.Value;
            _transaction.CostBearer = (int)req.CostBearer;
            _transaction.OrderingCustName_AZV = req.OrderingCustName_AZV;
            _transaction.Payee_IBAN = req.PayeeIBAN;
            _transaction.Payee_BIC = req.PayeeBIC;
            _transaction.PayeeName_AZV = req.PayeeName_AZV;
            _transaction.PaymtPurpose_AZV = req.PaymtPurpose_AZV;

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.InternationalRemittNonNotifyResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed == true)
            {
                Response = new Types.Responses.InternationalRemittNonNotifyResponse();
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.InternationalRemittNonNotifyResponse();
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
