using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts the national single transfer, with account number, bank code and text key, to VELSAFEN and
    /// records the TAN used.
    /// </summary>
    public class VELSAFENSingRemitt : LTSingRemitt
    {
        private string usedTan = null;

        #region Constructor
        public VELSAFENSingRemitt()
        {
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the bank does not offer the order, or building
        /// its parameter throws.
        /// </summary>
        public override Types.Parameter.SingRemittParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SingRemitt.Parameter.HBCICode))
                    {
                        return new Types.Parameter.SingRemittParameter(new VELSAFEN.Net.FinTS.SingRemitt.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SingRemitt.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public override bool ExecuteSingRemitt(LTContact contact, LTAccount account, Types.Requests.SingRemittRequest req, out Types.Responses.SingRemittResponse Response)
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

            VELSAFEN.Net.FinTS.SingRemitt _transaction = new VELSAFEN.Net.FinTS.SingRemitt(DAccount.Account);
            _transaction.Amount.Currency = req.Amount.Currency;
            _transaction.Amount.Value = req.Amount.Value;
            _transaction.PayeeAcct.AcctNo = req.PayeeAcct.AcctNo;
            _transaction.PayeeAcct.BankCode = req.PayeeAcct.BankID.BankCode;
            _transaction.PayeeAcct.CountryCode = req.PayeeAcct.BankID.CountryCode;
            _transaction.PayeeAcct.SubAcctCharacteristic = req.PayeeAcct.SubAccountCharacteristic;
            _transaction.OrderingCustAcct.AcctNo = DAccount.Account.AccountNumber;
            _transaction.OrderingCustAcct.BankCode = DAccount.Account.BankCode;
            _transaction.PayeeName_1 = req.PayeeName_1;
            _transaction.PayeeName_2 = req.PayeeName_2;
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
                Response = new Types.Responses.SingRemittResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed == true)
            {
                Response = new Types.Responses.SingRemittResponse();
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.SingRemittResponse();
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
