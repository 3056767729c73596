using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts the SEPA batch transfer to VELSAFEN as a pain message with one order per transfer, and
    /// records the TAN used.
    /// </summary>
    public class VELSAFENSEPAMultRemitt : LTSEPAMultRemitt
    {
        private string usedTan = null;

        #region Constructor
        public VELSAFENSEPAMultRemitt()
        {
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Null when the account is not a VELSAFEN account, the bank does not offer the order, or building
        /// its parameter throws.
        /// </summary>
        public override Types.Parameter.SEPAMultRemittParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.SEPAMultRemitt.Parameter.HBCICode))
                    {
                        return new Types.Parameter.SEPAMultRemittParameter(new VELSAFEN.Net.FinTS.SEPA.SEPAMultRemitt.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.SEPAMultRemitt.Parameter.HBCICode)));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public override bool ExecuteSEPAMultRemitt(LTContact contact, LTAccount account, Types.Requests.SEPAMultRemittRequest req, out Types.Responses.SEPAMultRemittResponse Response)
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

            VELSAFEN.Net.FinTS.SEPA.SEPAMultRemitt _transaction = new VELSAFEN.Net.FinTS.SEPA.SEPAMultRemitt(DAccount.Account);
            _transaction.SingBooking_Desired = req.SingleBookingDesired == true;
            _transaction.SEPAPainMessage.FromAccount = DAccount.Account;
            foreach (Types.BaseTypes.SEPARemitt _remitt in req.SepaRemitts)
            {
                VELSAFEN.Net.BACSepaOrder _order = _transaction.SEPAPainMessage.Orders.Add();
                _order.Amount = _remitt.Amount.Value;
                _order.CurrencyCode = _remitt.Amount.Currency;
                _order.ToAccount.IBAN = _remitt.PayeeAcct.IBAN;
                _order.ToAccount.BIC = _remitt.PayeeAcct.BIC;
                // The payee's name comes with its SEPA account, else with the transfer.
                Types.BaseTypes.SEPAAccount _payee = _remitt.PayeeAcct as Types.BaseTypes.SEPAAccount;
                _order.ToAccount.NameEins = null != _payee ? _payee.Name : _remitt.PayeeName;
                _order.Purpose = _remitt.SEPAPurpose;
                _order.EndToEndId = _remitt.EndToEndId;
            }

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                executed = _transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.SEPAMultRemittResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed == true)
            {
                Response = new Types.Responses.SEPAMultRemittResponse();
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.SEPAMultRemittResponse();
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
