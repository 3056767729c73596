namespace Rendazo.LetsTrade.Types.Parameter
{
    /// <summary>
    /// Limits the bank sets for an order type (from its parameter data).
    /// </summary>
    public abstract partial class TransactionParameter
    {
        public int? MaxNoOrders { get; set; }
        public int? MinNoSig { get; set; }
        public int? SecurityClass { get; set; }
    }

    public partial class AccountBalanceParameter : TransactionParameter { }
    public partial class AccountMovementsSpecifiedPeriodParameter : TransactionParameter { }
    public partial class AcctDetailsParameter : TransactionParameter { }
    public partial class AcctStatementParameter : TransactionParameter { }
    public partial class AllSEPAStandingOrdersParameter : TransactionParameter { }
    public partial class AllStandingOrdersParameter : TransactionParameter { }
    public partial class BlockPINParameter : TransactionParameter { }
    public partial class CancelPostdatedSEPASingRemittParameter : TransactionParameter { }
    public partial class CancelPostdatedSingRemittParameter : TransactionParameter { }
    public partial class CancelSEPAStandingOrderParameter : TransactionParameter { }
    public partial class CancelStandingOrderParameter : TransactionParameter { }
    public partial class ChangePINParameter : TransactionParameter { }
    public partial class CustMsgParameter : TransactionParameter { }
    public partial class DirDebListParameter : TransactionParameter { }
    public partial class EUStandRemittParameter : TransactionParameter { }
    public partial class EuroSTPPaymtParameter : TransactionParameter { }
    public partial class SubmitPostdatedSingRemittParameter : TransactionParameter { }
    public partial class SubmitSEPADirDebRejectParameter : TransactionParameter { }
    public partial class TANListParameter : TransactionParameter { }
}
