using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts the top-up of a prepaid phone at one of the bank's providers to VELSAFEN and records the TAN
    /// used.
    /// </summary>
    public class VELSAFENLoadPrepaidCellPhone : LTLoadPrepaidCellPhone
    {
        private string usedTan = null;

        #region Constructor
        public VELSAFENLoadPrepaidCellPhone()
        {
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the bank does not offer the order, or building
        /// its parameter throws.
        /// </summary>
        public override Types.Parameter.LoadPrepaidCellPhoneParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.PrepaidLoad.Parameter.HBCICode))
                    {
                        return new Types.Parameter.LoadPrepaidCellPhoneParameter(new VELSAFEN.Net.FinTS.PrepaidLoad.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.PrepaidLoad.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public override bool ExecuteLoadPrepaidCellPhone(LTContact contact, LTAccount account, Types.Requests.LoadPrepaidCellPhoneRequest req, out Types.Responses.LoadPrepaidCellPhoneResponse Response)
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

            VELSAFEN.Net.FinTS.PrepaidLoad _transaction = new VELSAFEN.Net.FinTS.PrepaidLoad(DAccount.Account);
            _transaction.Amount.Currency = req.Betrag.Currency;
            _transaction.Amount.Value = req.Betrag.Value;
            _transaction.Provider = req.Mobilfunkprovider;
            _transaction.PhoneNumber = req.Mobilfunknummer;

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.LoadPrepaidCellPhoneResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed == true)
            {
                Response = new Types.Responses.LoadPrepaidCellPhoneResponse();
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.LoadPrepaidCellPhoneResponse();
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
