
namespace Rendazo.LetsTrade.Types.Parameter {
    /// <summary>
    /// Settings for changing a non-SEPA standing order. The rhythm and lead-time fields come from
    /// the standing-order base class.
    /// </summary>
    public class ModifyStandingOrderParameter : StandingOrderParameterBase {
        /// <summary>
        ///Description Banknode = 1.1:552.5
        /// Expansion path Banknode = 1.2:552.5
        ///
        /// Changeability of the amount
        ///
        /// 1 => changeable
        /// 2 => Parameter or TAN as only apply to all orders can be changed
        /// </summary>
        public bool? AmountModifiable { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:552.9
        /// Expansion path Banknode = 1.2:552.9
        ///
        /// Execution day can be changed
        ///
        /// 1 => changeable
        /// 2 => Parameter or TAN as only apply to all orders can be changed
        /// 
        /// Alternative "In WK" and years, on the request of the
        /// implementation in days 1
        /// month 7-30
        /// year empty
        /// Element parameters further differentiated
        /// filter "all" leads to "Parameter" or "TAN for" everyone BK
        /// Rule internal note on the last page
        /// </summary>
        public bool? ExecDayModifiable { get; set; }

        /// <summary>
        ///Description Banknode = 1.2:552.12
        /// Expansion path Banknode = 1.2:552.12
        ///
        /// First execution day modifiable
        ///
        /// 1 => changeable
        /// 2 => Parameter or TAN as only apply to all orders can be changed
        /// </summary>
        public bool? FirstScheduledDayModifiable { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:552.13
        /// Expansion path Banknode = 1.2:552.13
        ///
        /// Last execution day changeable.
        ///
        /// 1 => changeable
        /// 2 => Parameter or TAN as only apply to all orders can be changed
        /// </summary>
        public bool? LastScheduledDayModifiable { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:552.15
        /// Expansion path Banknode = 1.2:552.15
        ///
        /// Can the payee PBV be changed
        ///
        /// 1 => changeable
        /// 2 => Parameter or TAN as only apply to all orders can be changed
        /// </summary>
        public bool? PayeeAccountModifiable { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:552.16
        /// Expansion path Banknode = 1.2:552.16
        ///
        /// Changeable "name of the payee"
        ///
        /// 1 => changeable
        /// 2 => Parameter or TAN as only apply to all orders can be changed
        /// </summary>
        public bool? PayeeNameModifiable { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:552.18
        /// Expansion path Banknode = 1.2:552.18
        ///
        /// Payment details modifiable.
        ///
        /// 1 => changeable
        /// 2 => Parameter or TAN as only apply to all orders can be changed
        /// </summary>
        public bool? PaymentPurposeModifiable { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:552.27
        /// Expansion path Banknode = 1.2:552.27
        ///
        /// Number of postponement / Introduction
        /// Changes that can be provided / requested permanent
        /// orders.
        ///
        /// Note: Zero means "0" that can
        /// Postdated declaration of amendment not allowed!
        /// Not specifying means that there is no limit to this
        /// buy.
        /// </summary>
        public int? PostdatedModificationsNumber { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:552.24
        /// Expansion path Banknode = 1.2:552.24
        ///
        /// Period length can be changed
        ///
        /// 1 => changeable
        /// 2 => Parameter or TAN as only apply to all orders can be changed
        /// </summary>
        public bool? PeriodLenModifiable { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:552.19
        /// Expansion path Banknode = 1.2:552.19
        ///
        /// Text key can be changed
        ///
        /// 1 => changeable
        /// 2 => Parameter or TAN as only apply to all orders can be changed
        /// </summary>
        public bool? TextKeyModifiable { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:552.22
        /// Expansion path Banknode = 1.2:552.22
        ///
        /// time unit can be changed
        ///
        /// 1 => changeable
        /// 2 => Parameter or TAN as only apply to all orders can be changed
        /// This element is above the fields of the starting time to <per_startreq> missing!</per_startreq>
        /// </summary>
        public bool? TimeUnitModifiable { get; set; }

        /// <summary>
        /// Everything is copied from the nested block, with the order, signature and security
        /// settings taken from the outer object. Unlike the SEPA variant, this type also sets the
        /// text keys and the text-key flag.
        /// </summary>
        public ModifyStandingOrderParameter(VELSAFEN.Net.FinTS.ModifyStandingOrder.Parameter param) {
            AmountModifiable = param.ModifyStandingOrder_Param.Amt_Modifiable;
            ExecDayModifiable = param.ModifyStandingOrder_Param.ExecDay_Modifiable;
            FirstScheduledDayModifiable = param.ModifyStandingOrder_Param.First_ScheduledDate_Mod;
            LastScheduledDayModifiable = param.ModifyStandingOrder_Param.LastScheduledDate_Modif;
            PayeeAccountModifiable = param.ModifyStandingOrder_Param.PayeeAcct_Modifiable;
            PayeeNameModifiable = param.ModifyStandingOrder_Param.PayeeName_Modifiable;
            PaymentPurposeModifiable = param.ModifyStandingOrder_Param.PaymtPurpose_Modifiable;
            PeriodLenModifiable = param.ModifyStandingOrder_Param.PeriodLen_Modifiable;
            TextKeyModifiable = param.ModifyStandingOrder_Param.TextKey_Modifiable;
            TimeUnitModifiable = param.ModifyStandingOrder_Param.TimeUnit_Modifiable;
            // As in the SEPA variant, 0 means no postdated changes are allowed, while null means
            // there is no limit.
            PostdatedModificationsNumber = param.ModifyStandingOrder_Param.PostdatedModifications_No;
            SupportedTextKeys = param.ModifyStandingOrder_Param.Supported_TextKeys;
            MaxNoPaymtPurposeLines = param.ModifyStandingOrder_Param.MaxNo_PaymtPurposeLines;
            MaxLeadTime = param.ModifyStandingOrder_Param.Max_LeadTime;
            MinLeadTime = param.ModifyStandingOrder_Param.Min_LeadTime;
            // The rhythm strings are stored encoded, in the same form as the SEPA standing-order
            // type.
            MonthDaysAvailable = param.ModifyStandingOrder_Param.Month_Days_Available;
            PeriodLenInMonths = param.ModifyStandingOrder_Param.PeriodLen_InMonths;
            PeriodLenInWeeks = param.ModifyStandingOrder_Param.PeriodLen_InWeeks;
            WeekDaysAvailable = param.ModifyStandingOrder_Param.Week_Days_Available;
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
}
