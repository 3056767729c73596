using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts changing a scheduled single transfer the bank keeps to VELSAFEN: the order id and the
    /// whole transfer with its new values, as for submitting it, and records the TAN used.
    /// </summary>
    public class VELSAFENModifyPostdatedSingRemitt : LTModifyPostdatedSingRemitt
    {
        private string usedTan = null;

        #region Constructor
        public VELSAFENModifyPostdatedSingRemitt()
        {
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the segment is missing, or building it
        /// throws.
        /// </summary>
        public override Types.Parameter.ModifyPostdatedSingRemittParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.ModifyPostdatedSingRemitt.Parameter.HBCICode))
                    {
                        return new Types.Parameter.ModifyPostdatedSingRemittParameter(new VELSAFEN.Net.FinTS.ModifyPostdatedSingRemitt.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.ModifyPostdatedSingRemitt.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public override bool ExecuteModifyPostdatedSingRemitt(LTContact contact, LTAccount account, Types.Requests.ModifyPostdatedSingRemittRequest req, out Types.Responses.ModifyPostdatedSingRemittResponse Response)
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

            VELSAFEN.Net.FinTS.ModifyPostdatedSingRemitt _transaction = new VELSAFEN.Net.FinTS.ModifyPostdatedSingRemitt(DAccount.Account);
            _transaction.OrderID = req.OrderID;
            _transaction.Amount.Currency = req.Amount.Currency;
            _transaction.Amount.Value = req.Amount.Value;
            _transaction.PayeeAcct.AcctNo = req.PayeeAcct.AcctNo;
            _transaction.PayeeAcct.BankCode = req.PayeeAcct.BankID.BankCode;
            _transaction.PayeeAcct.CountryCode = req.PayeeAcct.BankID.CountryCode;
            _transaction.OrderingCustAcct.AcctNo = req.OrderingCustAcct.AcctNo;
            _transaction.OrderingCustAcct.BankCode = req.OrderingCustAcct.BankID.BankCode;
            _transaction.OrderingCustAcct.CountryCode = req.OrderingCustAcct.BankID.CountryCode;
            _transaction.OrderingCustAcct.SubAcctCharacteristic = req.OrderingCustAcct.SubAccountCharacteristic;
            _transaction.PayeeName_1 = req.PayeeName_1;
            _transaction.PayeeName_2 = req.PayeeName_2;
            foreach (string _str in req.PaymentPurpose)
            {
                _transaction.PaymtPurpose.New.PaymtPurposeLine = _str;
            }
            _transaction.ScheduledDate = req.ScheduledDate;
            _transaction.TextKey = req.TextKey;
            _transaction.TextKeyExt = req.TextKeyExt;

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                VELSAFENAdapter.BACDialogProvider.TanProvided += new EventHandler<TanProvidedEventArgs>(OnTanProvided);
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.ModifyPostdatedSingRemittResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed)
            {
                Response = new Types.Responses.ModifyPostdatedSingRemittResponse();
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.ModifyPostdatedSingRemittResponse();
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
