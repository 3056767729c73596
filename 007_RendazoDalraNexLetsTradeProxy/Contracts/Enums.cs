namespace Rendazo.DalraNex.LetsTrade.Constanten
{
    /// <summary>
    /// Access types of a contact; the proxy maps them to and from the engine's LTAccessType by name.
    /// </summary>
    public enum AccessType
    {
        HBCI,
        FinTS,
        Screenparser,
        Offline,
        ExternalAPI,
        ChipTan,
        DDV,
        Depot,
        Internet,
        OnlineBanking,
        PTAN,
        PIN_TAN = PTAN,
        PinRequired,
        Verfahren,
        WK,
        letsTradeExternalAPI
    }

    /// <summary>
    /// Account types; mapped to and from the engine's LTAccountType by name. Empty marks an unset type.
    /// </summary>
    public enum AccountType
    {
        Empty,
        Unknown,
        Girokonto,
        Bargeldkonto,
        Haushaltsbuch,
        Geldkarte,
        Sparkonto,
        Festgeldkonto,
        Bausparvertrag,
        Sparplan,
        Punktekonto,
        Zahlungsservice,
        Kreditkarte,
        Kredit,
        Wertpapierdepot,
        Versicherungsdepot,
        Hypothek,
        BonusCard,
        CheckingAccount,
        CreditCard,
        Default,
        Deposit,
        EPayment,
        Exchange,
        FixedTermDeposit,
        FremdwaehrungsKonto,
        HousingSavingsLoan,
        Kontokorrent,
        LifeInsurance,
        Loan,
        LoanAccount,
        Mortgage,
        OverdraftAccount,
        Payment,
        Portfolio,
        RevolvingCredit,
        SavingsAccounts,
        TermDepositAccount,
        Depot = Portfolio,
        depot = Portfolio
    }

    /// <summary>
    /// Contact types; mapped from the engine's LTContactType by name.
    /// </summary>
    public enum ContactType
    {
        VELSAFEN,
        BonusCard,
        PayService,
        ExternalAPI,
        bobase
    }

    /// <summary>
    /// What the client's PIN handler supplied: a PIN (0), or a password that the proxy does not pass on.
    /// </summary>
    public enum PinStatus
    {
        Pin,
        Password
    }

    /// <summary>
    /// How a booking compares with the bookings the client already holds.
    /// </summary>
    public enum TransactionComparison
    {
        None,
        New,
        Picked,
        Updated,
        Rejected
    }

    /// <summary>
    /// HBCI security procedures a new contact can use.
    /// </summary>
    public enum HBCISicherheitsVerfahren
    {
        ChipTAN
    }

    /// <summary>
    /// Periods of a standing order.
    /// </summary>
    public enum TimeUnits
    {
        Monthly,
        Weekly,
        Month,
        Week
    }

    /// <summary>
    /// How bookings are reconciled with a blob; mapped to the engine's Abgleichmethode by name.
    /// </summary>
    public enum Abgleichmethode
    {
        amZweiteAbfrage,
        amStandard,
        OhneAdjustment,
        MitAdjustment
    }

    /// <summary>
    /// Log categories of the proxy, cast to the application model's categories.
    /// </summary>
    public enum LogCategories
    {
        LtProxy = 1
    }

    /// <summary>
    /// Business transactions; mapped to and from the engine's LTTransactionType by name.
    /// </summary>
    public enum TransactionType
    {
        Unknown, SAL, KAZ, EKA, UEB, LAS, SUB, SLA, TUE, EIL, TUL, TUA, TUB, DAE, DAA, DAN, DAL, DAB, ESU, AOM, AUB, STP,
        PAE, TLF, PSP, TSP, TAZ, TLA, KDM, WPD, UMB, PPD, WPO, WOA, WPS, WOH, AZK, KKS, KKU, KIF, CCS, LWB, LSW, URK, DSE,
        CSE, CDL, CDN, CCM, CUM, CUB, BME, DME, DSW, DSB, ACC_INFO, ACC_ADMIN, Saldoanfrage, Umsatzanfrage, Ueberweisung,
        BUM, SPA, CSB, CDB, CDE, BSE, CSL, CSA,
        AccountBalance, AccountBusinessTransactions, AccountPortfolioSet, AccountStatement, AccountTransactions,
        AllSEPAStandingOrders, BanksidedCrossEntry, CANCEL_STANDING_ORDER, CancelPostdSingRemitt,
        CancelSEPAPostdatedSingleRemitt, CancelSEPAStandingOrder, Consumer, CreateEUStandardRemittance,
        CreateMultipleRemittance, CreateRemittance, CreateSEPAPostdatedSingleRemitt, CreateSEPARemittance,
        CreateSingleSEPAMultipleRemittance, EuroStandardTransferPayment, ExistentPayeeAccounts, GET_STANDING_ORDERS,
        GetPostdSingRemitt, GetSEPAPostdatedSingleRemittList, GetTanMethoden, MODIFY_STANDING_ORDER,
        ModifyPostdSingRemitt, ModifySEPAPostdatedSingleRemitt, ModifySEPAStandingOrder, PrepaidLoad,
        SETUP_STANDING_ORDER_SINGLE, SetupSEPAStandingOrder, SingDirDeb, SubmitPostdSingRemitt, TANList, TANListBlock,
        TANListDisplay, TANListEnable, Accounts, Balances, Online, Pinged
    }
}

namespace Rendazo.DalraNex.LetsTrade.Constanten.Types
{
    /// <summary>
    /// Types of an account-setup field; mapped from the engine's parameter type by name.
    /// </summary>
    public enum ParameterType
    {
        Integer,
        String,
        Text,
        PIN
    }
}

namespace Rendazo.DalraNex.LetsTrade.Constanten.Helper
{
    /// <summary>
    /// Result codes (TransResult) with which the engine reports a failed order.
    /// </summary>
    public static class LetsTradeError
    {
        public const string UserCancelled = "RC_USER_CANCELLED";
        public const string Error = "RC_ERROR";
        public const string Warning = "RC_WARNING";
    }

    /// <summary>
    /// How a contact logs in; File is a key file (no chip card and no PIN/TAN).
    /// </summary>
    public enum LoginType
    {
        File
    }
}
