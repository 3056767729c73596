/*
 * Submits a batch of scheduled SEPA direct debits, core or business-to-business, through the
 * VELSAFEN FinTS library. GetParameter and the execute path both pick the standard or B2B variant
 * by a flag and look up the matching BPD segment. ExecuteSubmitPostdatedSEPAMultDirDeb
 * authenticates the contact and checks the ordering account's BIC and IBAN. It then fills the
 * transaction's SEPA pain message with one order per debit and adds a totals field when the bank's
 * parameters require one. It optionally verifies the schema and then executes. OnTanProvided
 * catches a TAN that BACDialogProvider reports during execution, and that TAN is copied into the
 * response.
 */
using System;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
    /// <summary>
    /// Adapts the scheduled SEPA direct debit batch, core or business-to-business, to VELSAFEN; the
    /// TAN typed in during execution is captured for the response.
    /// </summary>
    public class VELSAFENSubmitPostdatedSEPAMultDirDeb : LTSubmitPostdatedSEPAMultDirDeb
    {
        /// <summary>
        /// Holds the TAN reported during the current execution; it is cleared at the start of each
        /// run so that one batch never reports another batch's TAN.
        /// </summary>
        private string usedTan = null;

        #region Constructor
        public VELSAFENSubmitPostdatedSEPAMultDirDeb() 
        { 
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Returns null when the account is not a VELSAFEN account, when the bank sends no matching
        /// BPD segment, or when reading the segment throws, so null means "not offered" for every
        /// cause.
        /// </summary>
        public override Types.Parameter.SubmitPostdatedSEPAMultDirDebParameter GetParameter(LTAccount Account, bool B2B)
        {
            LTDDBACAccount DAccount = Account as LTDDBACAccount;
            if (null != DAccount)
            {
                try
                {
                    // The B2B flag selects which BPD segment code is looked up. Both variants are
                    // wrapped in the same parameter type, so the return type does not show which
                    // one was found.
                    if (!B2B)
                    {
                        if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAMultDirDeb.Parameter.HBCICode))
                        {
                            return new Types.Parameter.SubmitPostdatedSEPAMultDirDebParameter(new VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAMultDirDeb.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAMultDirDeb.Parameter.HBCICode)));
                        }
                    }
                    else
                    {
                        if (null != DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAB2BMultDirDeb.Parameter.HBCICode))
                        {
                            return new Types.Parameter.SubmitPostdatedSEPAMultDirDebParameter(new VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAB2BMultDirDeb.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAB2BMultDirDeb.Parameter.HBCICode)));
                        }
                    }
                }
                catch
                {
                    // Any exception while reading the segment is treated as "not offered", like a
                    // missing segment.
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true only when Execute succeeds, and false with a cancellation message when no
        /// security object can be obtained. It throws on a missing bank account, on a missing BIC
        /// or IBAN, or on a failed schema check.
        /// </summary>
        public override bool ExecuteSubmitPostdatedSEPAMultDirDeb(LTContact contact, LTAccount account, Types.Requests.SubmitPostdatedSEPAMultDirDebRequest req, out Types.Responses.SubmitPostdatedSEPAMultDirDebResponse Response)
        {
            bool NoError = false;

            Response = null;
            LTDDBACContact DContact = (LTDDBACContact)contact;
            LTDDBACAccount DAccount = (LTDDBACAccount)account;

            usedTan = null;
            // The handler is subscribed before execution so that a TAN entered during the bank
            // dialog is recorded in usedTan.
            VELSAFENAdapter.BACDialogProvider.TanProvided += new EventHandler<TanProvidedEventArgs>(OnTanProvided);

            if (null == DAccount.Account)
                throw new Exception(b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));
            if (null == DContact.TransactionContact.Security)
                DContact.TransactionContact.Security = DContact.TransactionContact.Contact.AuthenticateUI();
            // Checked right after the prompt, so a cancelled authentication returns before any
            // validation or message building.
            if (null == DContact.TransactionContact.Security)
            {
                Response = new Types.Responses.SubmitPostdatedSEPAMultDirDebResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            // The ordering account needs both a BIC and an IBAN; an empty string counts as
            // missing, the same as null.
            if (string.IsNullOrEmpty(DAccount.Account.BIC) || string.IsNullOrEmpty(DAccount.Account.IBAN))
            {
                throw new Exception(b.i("RgD8AHIAIABkAGEAcwAgAEEAdQBmAHQAcgBhAGcAZwBlAGIAZQByAGsAbwBuAHQAbwAgAGkAcwB0ACAAawBlAGkAbgBlACAAQgBJAEMAIAB1AG4AZAAvAG8AZABlAHIAIABrAGUAaQBuAGUAIABJAEIAQQBOACAAaABpAG4AdABlAHIAbABlAGcAdAAuACAAQgBpAHQAdABlACAAcwB5AG4AYwBoAHIAbwBuAGkAcwBpAGUAcgBlAG4AIABTAGkAZQAgAGQAZQBuACAASwBvAG4AdABhAGsAdAAgAG4AZQB1ACAAbwBkAGUAcgAgAHQAcgBhAGcAZQBuACAAUwBpAGUAIABkAGkAZQAgAFcAZQByAHQAZQAgAGkAbQAgAEsAbwBuAHQAYQBrAHQAIABlAGkAbgAuAA=="));
            }

            // _Transaction is the common base used for Execute and RemoveTanProvidedEvent. Exactly
            // one of _B2BTransaction and _Standard is set and the other stays null, which the
            // totals step relies on.
            VELSAFEN.Net.BACTransactionBase _Transaction;
            VELSAFEN.Net.BACSepaMessage sepaMessage;

            VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAB2BMultDirDeb _B2BTransaction = null;
            VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAMultDirDeb _Standard = null;

            if (req.B2B)
            {
                _B2BTransaction = new VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAB2BMultDirDeb(DAccount.Account);
                _B2BTransaction.SingBooking_Desired = req.SingleBookingDesired;
                // The pain message is taken from the transaction object itself, so orders added to
                // sepaMessage are sent with that transaction.
                sepaMessage = _B2BTransaction.SEPAPainMessage;
                _Transaction = _B2BTransaction;
            }
            else
            {
                _Standard = new VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAMultDirDeb(DAccount.Account);
                _Standard.SingBooking_Desired = req.SingleBookingDesired;
                sepaMessage = _Standard.SEPAPainMessage;
                _Transaction = _Standard;
            }

            // These header values apply to every order in the batch: the ordering account, the
            // direct debit type from the request, and one execution date.
            sepaMessage.FromAccount = DAccount.Account;
            sepaMessage.DirDebType = req.GetDirDebType();
            sepaMessage.ExecutionDate = req.ExecutionDate;
            // One order is added per debit, in request order. An empty SepaDebits list produces a
            // message with no orders, and this method does not reject that case.
            foreach (Types.BaseTypes.SEPADebit _deb in req.SepaDebits)
            {
                VELSAFEN.Net.BACSepaOrder _order = sepaMessage.Orders.Add();
                VELSAFEN.Net.BACAccount _account = new VELSAFEN.Net.BACAccount();
                _account.NameEins = _deb.PayeeAcct.Name;
                _account.IBAN = _deb.PayeeAcct.IBAN;
                _account.BIC = _deb.PayeeAcct.BIC;

                // Only the debit amount's Value is copied; the currency is set from a fixed
                // string, not from the debit.
                _order.Amount = _deb.Amount.Value;
                _order.CurrencyCode = b.i("RQBVAFIA");
                _order.Purpose = _deb.SEPAPurpose;
                _order.ToAccount = _account;
                _order.MandateId = _deb.MandateId;
                _order.MandateDate = _deb.MandateDate;
                _order.CreditorId = _deb.CreditorId;

                _order.EndToEndId = _deb.EndToEndId;
            }

            // Stays false when the bank's parameter leaves TotalsField_Required unset (HasValue is
            // false).
            bool TotalsField_Required = false;
            VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAB2BMultDirDeb.Parameter ParamB2B;
            VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAMultDirDeb.Parameter Param;
            if (req.B2B)
            {
                // The BPD segment is read again here to learn whether the bank wants a control
                // total for this variant.
                ParamB2B = new VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAB2BMultDirDeb.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAB2BMultDirDeb.Parameter.HBCICode));
                if (ParamB2B.SubmitPostdatedSEPAMultDirDeb_Param.TotalsField_Required.HasValue)
                    TotalsField_Required = ParamB2B.SubmitPostdatedSEPAMultDirDeb_Param.TotalsField_Required.Value;
            }
            else
            {
                Param = new VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAMultDirDeb.Parameter(DAccount.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAMultDirDeb.Parameter.HBCICode));
                if (Param.SubmitPostdatedSEPAMultDirDeb_Param.TotalsField_Required.HasValue)
                    TotalsField_Required = Param.SubmitPostdatedSEPAMultDirDeb_Param.TotalsField_Required.Value;
            }

            // The total goes only to the variant that is not null. req.TotalAmountValue is copied
            // as given and is not recomputed: with debits of 10.00 and 5.50, the bank gets
            // whatever total the request holds, and 15.50 only if the caller set that.
            if (TotalsField_Required)
            {
                if (null != _B2BTransaction)
                {
                    _B2BTransaction.TotalsField.Value = req.TotalAmountValue;
                    _B2BTransaction.TotalsField.Currency = b.i("RQBVAFIA");
                }
                if (null != _Standard)
                {
                    _Standard.TotalsField.Value = req.TotalAmountValue;
                    _Standard.TotalsField.Currency = b.i("RQBVAFIA");
                }
            }

            // Schema verification is opt-in. Verify reports problems through the ref string, and a
            // non-empty reason aborts with that text before anything is sent.
            if (req.VerifySchema)
            {
                string verifyreason = "";
                sepaMessage.Verify(ref verifyreason);
                if (!string.IsNullOrEmpty(verifyreason))
                {
                    throw new Exception(verifyreason);
                }
            }

            bool executed = false;
            if (null != DContact.TransactionContact.Security)
            {
                // Execute is called through the common base type, so one call covers both
                // variants.
                executed = _Transaction.Execute(DContact.TransactionContact.Security);
            }
            else
            {
                Response = new Types.Responses.SubmitPostdatedSEPAMultDirDebResponse();
                Response.Message = b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (executed == true)
            {
                Response = new Types.Responses.SubmitPostdatedSEPAMultDirDebResponse();
                NoError = true;
            }
            else
            {
                Response = new Types.Responses.SubmitPostdatedSEPAMultDirDebResponse();
                // The cached security is dropped on failure so that the next transaction asks for
                // authentication again.
                DContact.TransactionContact.Security = null;
                // Raises a transaction event made of a fixed prefix plus the Message of the newly
                // created response.
                Types.Callback.LTCallback.TransEvent(b.i("SABLAEMARABFADoAIAA=") + Response.Message);
            }

            // Called on success and on failure alike, with the executed flag, once the response
            // object exists.
            VELSAFENAdapter.BACDialogProvider.RemoveTanProvidedEvent(Response, _Transaction, executed);

            if (null != usedTan)
            {
                // Copied only when a TAN was reported during this run.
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
