using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts the national single debit, collected from the payer's account number and bank code, to
    /// VELSAFEN and records the TAN used.
    /// </summary>
    public class VELSAFENSingDirDeb : LTSingDirDeb
    {
        private string usedTan = null;

        #region Constructor
        public VELSAFENSingDirDeb()
        {
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the bank does not offer the order, or building
        /// its parameter throws.
        /// </summary>
        public override Types.Parameter.SingDirDebParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SingDirDeb.Parameter.HBCICode))
                    {
                        return new Types.Parameter.SingDirDebParameter(new VELSAFEN.Net.FinTS.SingDirDeb.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SingDirDeb.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public override bool ExecuteSingDirDeb(LTContact contact, LTAccount account, Types.Requests.SingDirDebRequest req, out Types.Responses.SingDirDebResponse Response)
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

            VELSAFEN.Net.FinTS.SingDirDeb _transaction = new VELSAFEN.Net.FinTS.SingDirDeb(DAccount.Account);
            _transaction.Amount.Currency = req.Amount.Currency;
            _transaction.Amount.Value = req.Amount.Value;
            // The order's counterpart is the payer, whose account the bank collects from.
            _transaction.PayeeAcct.AcctNo = req.PayerAcct.AcctNo;
            _transaction.PayeeAcct.BankCode = req.PayerAcct.BankID.BankCode;
            _transaction.PayeeAcct.CountryCode = req.PayerAcct.BankID.CountryCode;
            _transaction.OrderingCustAcct.AcctNo = DAccount.Account.AccountNumber;
            _transaction.OrderingCustAcct.BankCode = DAccount.Account.BankCode;
            _transaction.PayeeName_1 = req.PayerName_1;
            _transaction.PayeeName_2 = req.PayerName_2;
            foreach (string _str in req.PaymentPurpose)
            {
                _transaction.PaymtPurpose.New.PaymtPurposeLine = _str;
            }
            _transaction.TextKey = req.TextKey;
            _transaction.TextKeyExt = req.TextKeyExt;

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.SingDirDebResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed == true)
            {
                Response = new Types.Responses.SingDirDebResponse();
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.SingDirDebResponse();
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
