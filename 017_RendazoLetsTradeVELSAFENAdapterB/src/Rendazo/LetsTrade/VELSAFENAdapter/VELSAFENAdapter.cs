using System;
using System.Collections.Generic;
using System.Linq;
using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.Events;
using Rendazo.LetsTrade.Types.Responses;
using VELSAFEN.Net;

namespace Rendazo.LetsTrade.VELSAFENAdapter
{
    public class VELSAFENAdapter
    {
        /// <summary>
        /// The engine's answer to VELSAFEN.Net's PIN and TAN questions: it asks the host (OnGetPin,
        /// OnGetTan) for the account of the running transaction and tells the transactions which TAN
        /// was used.
        /// </summary>
        public static class BACDialogProvider
        {
            public static LegacyAccountKey TransactionAccount;
            public static event EventHandler<GetPinEventArgs> OnGetPin;
            public static event EventHandler<GetPinEventArgs> OnGetTan;
            public static event EventHandler<TanProvidedEventArgs> TanProvided;
            public static event EventHandler<SecurityParameterEventArgs> OnGetSecurityParameter;

            static BACDialogProvider()
            {
                BACBanking.DialogDataProvider = new Provider();
            }

            /// <summary>
            /// Removes the transactions' TAN handlers once their order is done and puts the order's
            /// result into the response.
            /// </summary>
            public static void RemoveTanProvidedEvent(TransactionResponse response, BACTransactionBase transaction, bool executed)
            {
                TanProvided = null;
                LTDDBACCommon.Methods.AddExecuteToResponse(response, transaction, executed);
            }

            public static string GetNewPIN(string prompt)
            {
                GetPinEventArgs e = Ask(OnGetPin, null);
                return e.Result == LTDialogResults.Success ? TakePin() : null;
            }

            private static GetPinEventArgs Ask(EventHandler<GetPinEventArgs> handler, BACContact contact)
            {
                if (TransactionAccount == null)
                    TransactionAccount = new LegacyAccountKey();
                GetPinEventArgs e = new GetPinEventArgs(IntPtr.Zero, contact, TransactionAccount);
                if (handler != null)
                    handler(null, e);
                return e;
            }

            private static string TakePin()
            {
                string pin = TransactionAccount.PIN;
                TransactionAccount.PIN = String.Empty;
                return pin;
            }

            private class Provider : BACDialogDataProvider
            {
                public override BACDialogResults QuerySecurityQuestion(IntPtr parent, BACContact contact, List<BACSecurityField> fields)
                {
                    GetPinEventArgs e = Ask(OnGetPin, contact);
                    // The answer is the account's PIN, or the contact's when the caller put it there.
                    string answer = !String.IsNullOrEmpty(TransactionAccount.PIN) ? TakePin() : (contact == null ? null : contact["PIN"]);
                    if (e.Result != LTDialogResults.Success || String.IsNullOrEmpty(answer))
                        return BACDialogResults.Cancel;
                    SecurityParameterEventArgs pin = new SecurityParameterEventArgs { Pin = answer };
                    EventHandler<SecurityParameterEventArgs> transform = OnGetSecurityParameter;
                    if (transform != null)
                        transform(null, pin);
                    fields[0].Value = new BACSecureString(pin.Pin);
                    return BACDialogResults.OK;
                }

                public override BACDialogResults QueryTAN(IntPtr parent, BACContact contact, BACChallengeResponseData data, BACConcreteTwoStepProcedure procedure, BACSegment order)
                {
                    GetPinEventArgs e = Ask(OnGetTan, contact);
                    if (e.Result != LTDialogResults.Success || String.IsNullOrEmpty(TransactionAccount.PIN))
                        return BACDialogResults.Cancel;
                    data.Response = TakePin();
                    EventHandler<TanProvidedEventArgs> provided = TanProvided;
                    if (provided != null)
                        provided(null, new TanProvidedEventArgs { Tan = data.Response });
                    return BACDialogResults.OK;
                }
            }
        }
    }

    namespace LTDDBACCommon
    {
        public static class Methods
        {
            /// <summary>
            /// Puts the result of an executed order into a response: RC_OK or RC_ERROR and, when the
            /// response has no message yet, the bank's acknowledgement texts.
            /// </summary>
            public static void AddExecuteToResponse(TransactionResponse response, BACTransactionBase transaction, bool executed)
            {
                if (response == null)
                    return;
                if (String.IsNullOrEmpty(response.TransResult))
                    response.TransResult = executed ? "RC_OK" : "RC_ERROR";
                if (String.IsNullOrEmpty(response.Message) && transaction != null && transaction.LastMessage != null)
                    response.Message = String.Join(" ", transaction.LastMessage.Transactions.Where(t => t.Acknowledgement != null)
                        .Select(t => Convert.ToString(t.Acknowledgement["Rueckmeldung", BACDataElementsTypes.ReturnTextKeyOptional])));
            }

            /// <summary>
            /// Puts a standing order's cycle into the order: the engine names a weekly cycle in several spellings
            /// (weekly, Weekly, Week); every other unit is monthly.
            /// </summary>
            public static void FillCycle(PeriodicCycleParameters cycle, StandingOrder_Details details)
            {
                cycle.TIMEUNIT = details.TimeUnit.ToString().StartsWith("W", StringComparison.OrdinalIgnoreCase) ? "W" : "M";
                cycle.MONTHSBETWEEN = details.PeriodLen ?? 0;
                cycle.EXECUTIONDAY = details.ExecDay ?? 0;
            }
        }
    }

    public static class LTFuncs
    {
        private static readonly LTLogger log = new LTLogger(LTLogger.ConfiguredLoggers.LetsBanking);

        /// <summary>
        /// Logs a customer transaction's outcome and puts it into its response.
        /// </summary>
        public static void LoggCustomerTransMsg(TransactionResponse response, BACTransactionBase transaction, bool executed)
        {
            LTDDBACCommon.Methods.AddExecuteToResponse(response, transaction, executed);
            log.Info(transaction.HBCICode + ": " + (response == null ? "" : response.TransResult + " " + response.Message));
        }
    }
}
