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
    public partial class ChangePINParameter : TransactionParameter
    {
        public ChangePINParameter(VELSAFEN.Net.FinTS.ChangePIN.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
    public partial class CustMsgParameter : TransactionParameter
    {
        public CustMsgParameter(VELSAFEN.Net.FinTS.CustMsg.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
    public partial class DirDebListParameter : TransactionParameter
    {
        public DirDebListParameter(VELSAFEN.Net.FinTS.DirDebList.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
    public partial class EUStandRemittParameter : TransactionParameter
    {
        public EUStandRemittParameter(VELSAFEN.Net.FinTS.EUStandRemitt.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
    public partial class EuroSTPPaymtParameter : TransactionParameter
    {
        public EuroSTPPaymtParameter(VELSAFEN.Net.FinTS.EuroSTPPaymt.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
    public partial class SubmitPostdatedSingRemittParameter : TransactionParameter
    {
        public SubmitPostdatedSingRemittParameter(VELSAFEN.Net.FinTS.SubmitPostdatedSingRemitt.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
    public partial class SubmitSEPADirDebRejectParameter : TransactionParameter
    {
        public SubmitSEPADirDebRejectParameter(VELSAFEN.Net.FinTS.SEPA.SubmitSEPADirDebReject.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
    public partial class TANListParameter : TransactionParameter
    {
        public TANListParameter(VELSAFEN.Net.FinTS.TANList.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
}
