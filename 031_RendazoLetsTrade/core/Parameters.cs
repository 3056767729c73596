namespace Rendazo.LetsTrade.Types.Parameter
{
    /// <summary>
    /// Limits the bank sets for an order type (from its parameter data).
    /// </summary>
    public abstract class TransactionParameter
    {
        public int? MaxNoOrders { get; set; }
        public int? MinNoSig { get; set; }
        public int? SecurityClass { get; set; }
    }

    public class AccountBalanceParameter : TransactionParameter { }
    public class AccountMovementsSpecifiedPeriodParameter : TransactionParameter { }
    public class AcctDetailsParameter : TransactionParameter { }
    public class AcctStatementParameter : TransactionParameter { }
    public class AllSEPAStandingOrdersParameter : TransactionParameter { }
    public class AllStandingOrdersParameter : TransactionParameter { }
    public class BlockPINParameter : TransactionParameter { }
    public class CancelPostdatedSEPASingRemittParameter : TransactionParameter { }
    public class CancelPostdatedSingRemittParameter : TransactionParameter { }
    public class CancelSEPAStandingOrderParameter : TransactionParameter { }
    public class CancelStandingOrderParameter : TransactionParameter { }
    public class ChangePINParameter : TransactionParameter { }
    public class CustMsgParameter : TransactionParameter { }
    public class DirDebListParameter : TransactionParameter { }
    public class EUStandRemittParameter : TransactionParameter { }
    public class EuroSTPPaymtParameter : TransactionParameter { }
    public class SubmitPostdatedSingRemittParameter : TransactionParameter { }
    public class SubmitSEPADirDebRejectParameter : TransactionParameter { }
    public class TANListParameter : TransactionParameter { }
}
