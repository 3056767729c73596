using System;
using Rendazo.LetsTrade.Types.BaseTypes;

namespace Rendazo.LetsTrade.Types.Responses
{
    /// <summary>
    /// Result of a business transaction: TransResult is empty on success, else an RC_ code; Message is the bank's text.
    /// </summary>
    public class TransactionResponse
    {
        public string Message { get; set; }
        public string TransResult { get; set; }
    }

    public class AccountBalanceResponse : TransactionResponse
    {
        public Balance CurrentValutaBalance { get; set; }
        public string AccountCurrency { get; set; }
    }

    public class AccountMovementsSpecifiedPeriodResponse : TransactionResponse
    {
        public AccountMovementsSpecifiedPeriodResponse()
        {
            BookedTransactions = new SwiftStatement();
        }

        public SwiftStatement BookedTransactions { get; set; }
        public SwiftStatement NonBookedTransactions { get; set; }
        public DateTime? NewStartDate { get; set; }
        public string Blob { get; set; }
    }

    public class AcctDetailsResponse : TransactionResponse { }
    public class AcctStatementResponse : TransactionResponse { }
    public class AllSEPAStandingOrdersResponse : TransactionResponse { }
    public class AllStandingOrdersResponse : TransactionResponse { }
    public class BlockPINResponse : TransactionResponse { }
    public class CancelPostdatedSEPASingRemittResponse : TransactionResponse { }
    public class CancelPostdatedSingRemittResponse : TransactionResponse { }
    public class CancelSEPAStandingOrderResponse : TransactionResponse { }
    public class CancelStandingOrderResponse : TransactionResponse { }
    public class ChangePINResponse : TransactionResponse { }
    public class CustMsgResponse : TransactionResponse { }
    public class DirDebListResponse : TransactionResponse { }
    public class EUStandRemittResponse : TransactionResponse { }
    public class EuroSTPPaymtResponse : TransactionResponse { }
    public class ExistentPayeeAcctResponse : TransactionResponse { }
    public class InternationalRemittNonNotifyResponse : TransactionResponse { }
    public class InternationalRemittResponse : TransactionResponse { }
    public class LoadPrepaidCellPhoneResponse : TransactionResponse { }
    public class ModifyPostdatedSEPASingRemittResponse : TransactionResponse { }
    public class ModifyPostdatedSingRemittResponse : TransactionResponse { }
    public class ModifySEPAStandingOrderResponse : TransactionResponse { }
    public class ModifyStandingOrderResponse : TransactionResponse { }
    public class MultDirDebResponse : TransactionResponse { }
    public class MultRemittResponse : TransactionResponse { }
    public class OutstandingPostdatedSEPASingRemittResponse : TransactionResponse { }
    public class OutstandingPostdatedSingRemittResponse : TransactionResponse { }
    public class PortfListResponse : TransactionResponse { }
    public class ReclassificationResponse : TransactionResponse { }
    public class ReferenzkontoUeberweisungResponse : TransactionResponse { }
    public class SEPADirDebListResponse : TransactionResponse { }
    public class SEPAMultRemittResponse : TransactionResponse { }
    public class SEPASingRemittPayeeAcctResponse : TransactionResponse { }
    public class SepaPostdatedSingleDirDebResponse : TransactionResponse { }
    public class SepaPostdatedSingleRemittResponse : TransactionResponse { }
    public class SepaSingRemittResponse : TransactionResponse { }
    public class SetupSEPAStandingOrderResponse : TransactionResponse { }
    public class SetupStandingOrderResponse : TransactionResponse { }
    public class SingDirDebResponse : TransactionResponse { }
    public class SingRemittResponse : TransactionResponse { }
    public class SubmitPostdatedSEPAMultDirDebResponse : TransactionResponse { }
    public class SubmitPostdatedSingRemittResponse : TransactionResponse { }
    public class SubmitSEPADirDebRejectResponse : TransactionResponse { }
    public class TANListResponse : TransactionResponse { }
}
