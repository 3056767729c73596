using System;
using Rendazo.LetsTrade.Types.BaseTypes;

namespace Rendazo.LetsTrade.Types.Responses
{
    /// <summary>
    /// Result of a business transaction: TransResult is empty on success, else an RC_ code; Message is the bank's text.
    /// </summary>
    public partial class TransactionResponse
    {
        public string Message { get; set; }
        public string TransResult { get; set; }
    }

    public partial class AccountBalanceResponse : TransactionResponse
    {
        public Balance CurrentValutaBalance { get; set; }
        public string AccountCurrency { get; set; }
    }

    public partial class AccountMovementsSpecifiedPeriodResponse : TransactionResponse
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

    public partial class AcctDetailsResponse : TransactionResponse { }
    public partial class AcctStatementResponse : TransactionResponse { }
    public partial class AllSEPAStandingOrdersResponse : TransactionResponse { }
    public partial class AllStandingOrdersResponse : TransactionResponse { }
    public partial class BlockPINResponse : TransactionResponse { }
    public partial class CancelPostdatedSEPASingRemittResponse : TransactionResponse { }
    public partial class CancelPostdatedSingRemittResponse : TransactionResponse { }
    public partial class CancelSEPAStandingOrderResponse : TransactionResponse { }
    public partial class CancelStandingOrderResponse : TransactionResponse { }
    public partial class ChangePINResponse : TransactionResponse { }
    public partial class CustMsgResponse : TransactionResponse { }
    public partial class DirDebListResponse : TransactionResponse { }
    public partial class EUStandRemittResponse : TransactionResponse { }
    public partial class EuroSTPPaymtResponse : TransactionResponse { }
    public partial class ExistentPayeeAcctResponse : TransactionResponse { }
    public partial class InternationalRemittNonNotifyResponse : TransactionResponse { }
    public partial class InternationalRemittResponse : TransactionResponse { }
    public partial class LoadPrepaidCellPhoneResponse : TransactionResponse { }
    public partial class ModifyPostdatedSEPASingRemittResponse : TransactionResponse { }
    public partial class ModifyPostdatedSingRemittResponse : TransactionResponse { }
    public partial class ModifySEPAStandingOrderResponse : TransactionResponse { }
    public partial class ModifyStandingOrderResponse : TransactionResponse { }
    public partial class MultDirDebResponse : TransactionResponse { }
    public partial class MultRemittResponse : TransactionResponse { }
    public partial class OutstandingPostdatedSEPASingRemittResponse : TransactionResponse { }
    public partial class OutstandingPostdatedSingRemittResponse : TransactionResponse
    {
        private System.Collections.Generic.List<PostdatedSingRemitt> postdatedSingRemitts = new System.Collections.Generic.List<PostdatedSingRemitt>();

        public System.Collections.Generic.List<PostdatedSingRemitt> PostdatedSingRemitts
        {
            get { return postdatedSingRemitts; }
            set { postdatedSingRemitts = value; }
        }
    }
    public partial class PortfListResponse : TransactionResponse { }
    public partial class ReclassificationResponse : TransactionResponse { }
    public partial class ReferenzkontoUeberweisungResponse : TransactionResponse { }
    public partial class SEPADirDebListResponse : TransactionResponse { }
    public partial class SEPAMultRemittResponse : TransactionResponse { }
    public partial class SEPASingRemittPayeeAcctResponse : TransactionResponse { }
    public partial class SepaPostdatedSingleDirDebResponse : TransactionResponse { }
    public partial class SepaPostdatedSingleRemittResponse : TransactionResponse { }
    public partial class SepaSingRemittResponse : TransactionResponse { }
    public partial class SetupSEPAStandingOrderResponse : TransactionResponse { }
    public partial class SetupStandingOrderResponse : TransactionResponse { }
    public partial class SingDirDebResponse : TransactionResponse { }
    public partial class SingRemittResponse : TransactionResponse { }
    public partial class SubmitPostdatedSEPAMultDirDebResponse : TransactionResponse { }
    public partial class SubmitPostdatedSingRemittResponse : TransactionResponse { }
    public partial class SubmitSEPADirDebRejectResponse : TransactionResponse { }
    public partial class TANListResponse : TransactionResponse { }
    public partial class CheckIbanBicResponse : TransactionResponse { }
    public partial class RetrieveIbanAndBicResponse : TransactionResponse
    {
        public string IBAN { get; set; }
        public string BIC { get; set; }
    }
    public partial class TANListBlockResponse : TransactionResponse { }
    public partial class TANListDisplayResponse : TransactionResponse { }
    public partial class TANListEnableResponse : TransactionResponse { }
}
