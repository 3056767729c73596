
namespace Rendazo.LetsTrade.Types.Parameter {
    /// <summary>
    /// Settings for changing a SEPA standing order. The field comments describe each flag as a code
    /// where 1 means changeable and 2 means restricted. Here those codes arrive already mapped to
    /// bool?, so the difference between the two cases depends on how that mapping was done.
    /// </summary>
    public class ModifySEPAStandingOrderParameter : SingRemittParameterBase {
        /// <summary>
        ///Description Banknode = 1.1:577.6
        /// Expansion path Banknode = 1.1:580.6 1.2:577.6 1.2:580.6
        /// 
        /// Amount can be changed.
        /// 1 = can be changed
        /// 2 = Parameter or TAN changed only for all rules
        /// </summary>
        public bool? Amt_Modifiable { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:577.12
        /// Expansion path Banknode = 1.1:580.12 1.2:577.12 1.2:580.12
        /// 
        /// Execution day changeable?
        /// 
        /// 1 = Can be changed
        /// 2 = Parameter or changed TAN only for all transactions
        /// Alternative "In WK" and years, on the request of the
        /// implementation in days 1
        /// month 7-30
        /// year entfällt
        /// Element parameters nochmals differenziert
        /// filter "alle" se auf "Parameter" bzw "TAN" für alle
        /// BK-DIKTAT interne Anmerkung auf der letzten Seite
        /// </summary>
        public bool? ExecDay_Modifiable { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:577.1
        /// Expansion path Banknode = 1.1:580.1 1.2:577.1 1.2:580.1
        /// 
        /// Allowed minimum value in minutes, according to which
        /// has a deadline of execution directive, as specified by
        /// '< Execday >', may be postponed in the future.
        /// Limitations -> See Banknode
        /// </summary>
        public int? MinLeadTime { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:577.2
        /// Expansion path Banknode = 1.1:580.2 1.2:577.2 1.2:580.2
        /// 
        /// Allowed maximum value in minutes, according to which a
        /// limit on the execution day, in accordance with the
        /// specified number '< Execday >' may be postponed in the
        /// future.
        /// Limitations -> See Banknode
        /// </summary>
        public int? MaxLeadTime { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:577.13
        /// Expansion path Banknode = 1.1:580.13 1.2:577.13 1.2:580.13
        /// 
        /// First execution day modifiable?
        /// 
        /// 1 = Can be changed
        /// 2 = Parameter or changed TAN only for all transactions
        /// </summary>
        public bool? First_ScheduledDate_Mod { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:577.14
        /// Expansion path Banknode = 1.1:580.14 1.2:577.14 1.2:580.14
        /// 
        /// Last execution day can be changed?
        /// 
        /// 1 = Can be changed
        /// 2 = Parameter or changed TAN only for all transactions
        /// </summary>
        public bool? LastScheduledDate_Modif { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:577.20
        /// Expansion path Banknode = 1.1:580.20 1.2:577.20 1.2:580.20
        /// 
        /// Available to the execution of standing order
        /// orders monthly permitted days.
        /// 
        /// Element only available if monthly monthly rhythms
        /// were supported.
        /// "1, n" equals "n" from February to March
        /// 1, 2"equals 2.
        /// </summary>
        public string Month_Days_Available { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:577.16
        /// Expansion path Banknode = 1.1:580.16 1.2:577.16 1.2:580.16
        /// 
        /// Payee account number can be changed?
        /// 
        /// 1 = Can be changed
        /// 2 = Parameter or changed TAN only for all transactions
        /// </summary>
        public bool? PayeeAcct_Modifiable { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:577.17
        /// Expansion path Banknode = 1.1:580.17 1.2:577.17 1.2:580.17
        /// 
        /// Payee name can be changed?
        /// 
        /// 1 = Can be changed
        /// 2 = Parameter or changed TAN only for all transactions
        /// </summary>
        public bool? PayeeName_Modifiable { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:577.19
        /// Expansion path Banknode = 1.1:580.19 1.2:577.19 1.2:580.19
        /// 
        /// Payment reason modifiable?
        /// 
        /// 1 = Can be changed
        /// 2 = Parameter or changed TAN only for all transactions
        /// </summary>
        public bool? PaymtPurpose_Modifiable { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:577.8
        /// Expansion path Banknode = 1.1:580.8 1.2:577.8 1.2:580.8
        /// 
        /// Monthly rhytms:
        /// 1-6 BCD string with increment:
        /// 
        /// '1, Day of the month' =
        /// e 'day of the month' of each month
        /// '2, Day of the month' = every second
        /// 'Per month, day of the month' Min
        /// and maximum value in "months".
        /// '3, Day of the month' = every other month
        /// then, a maximum value and a minimum value in
        /// "months".
        /// '4, Day of the month' = quarterly
        /// then, a maximum value and a minimum value in
        /// "Months."
        /// '5, Day of the month' = half-yearly
        /// then, a maximum value and a minimum value in
        /// "Months."
        /// '6, Day of the month' = annually
        /// then, a maximum value and a minimum value in
        /// "months".
        /// 
        /// Change:
        /// 
        /// If, instead of the day of the month an "n"
        /// specified, at the last day of each month is preferred
        /// in this month.
        /// Note:
        /// If '< TimeUnit >' = 2, then this parameter is method with
        /// the distance (in weeks) and day of the week
        /// 
        /// Limit -> see Banknode
        /// </summary>
        public string PeriodLen_InMonths { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:577.9
        /// Expansion path Banknode = 1.1:580.9 1.2:577.9 1.2:580.9
        /// 
        /// Weekly rhythms
        /// 1 - 4 BCD distance in weeks ('Time Period')
        /// 4-10 string with increment of the day (Past 'day of
        /// the week')
        /// Min and max values in weeks.
        /// Change:
        /// If instead of a day of the week an "n" specified, at
        /// the last day of the week (Sunday) is preferred in each
        /// week.
        /// Limitations -> See Banknode
        /// </summary>
        public string PeriodLen_InWeeks { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:577.18
        /// Expansion path Banknode = 1.1:580.18 1.2:577.18 1.2:580.18
        /// 
        /// modifiable period length?
        /// 
        /// 1 = Can be changed
        /// 2 = Parameter or changed TAN only for all transactions
        /// </summary>
        public bool? PeriodLen_Modifiable { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:577.11
        /// Expansion path Banknode = 1.1:580.11 1.2:577.11 1.2:580.11
        /// 
        /// Number of postponement / Introduction Changes that
        /// can be provided / requested permanent orders.
        /// Note: Zero means "0" that can
        /// Postdated declaration of amendment not allowed!
        /// Not specifying means that there is no limit to this
        /// buy.
        /// </summary>
        public int? PostdatedModifications_No { get; set; }

        /// <summary>
        ///Description Banknode = 1.2:577.21
        /// Expansion path Banknode = 1.2:580.21
        /// 
        /// Time unit can be changed?
        /// 
        /// 1 = Can be changed
        /// This element is at the terms of the starting time in the
        /// <per_startreq> missing!</per_startreq>
        /// </summary>
        public bool? TimeUnit_Modifiable { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:577.10 1.2:580.10
        /// Expansion path Banknode = 1.1:580.10
        /// 
        /// Weekly rhythms:
        /// 1-4 BCD string with increment day
        /// Change:
        /// If instead of a day of the week an "n"
        /// specified, at the last day of the week (Sunday) is
        /// preferred in each week.
        /// Elements: 4.0'l1'1201360ae6'
        /// 5.0 '3'
        /// 6.0 '1 + 27'
        /// is
        /// '4.0'l1'1201360ae6'5.0 '3'6.0 '1 +27'
        /// .equation
        /// A possible standing instructions for each Wednesday and
        /// Saturday monthly
        /// </summary>
        public string Week_Days_Available { get; set; }

        /// <summary>
        /// All values come from the nested Param block, while the order, signature and security
        /// settings come from the outer object. The inherited text-key and purpose-line members are
        /// not set and stay null.
        /// </summary>
        public ModifySEPAStandingOrderParameter(VELSAFEN.Net.FinTS.SEPA.ModifySEPAStandingOrder.Parameter param) {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
            Amt_Modifiable = param.Param.Amt_Modifiable;
            ExecDay_Modifiable = param.Param.ExecDay_Modifiable;
            First_ScheduledDate_Mod = param.Param.First_ScheduledDate_Mod;
            LastScheduledDate_Modif = param.Param.LastScheduledDate_Modif;
            MaxLeadTime = param.Param.Max_LeadTime;
            MinLeadTime = param.Param.Min_LeadTime;
            Month_Days_Available = param.Param.Month_Days_Available;
            PayeeAcct_Modifiable = param.Param.PayeeAcct_Modifiable;
            PayeeName_Modifiable = param.Param.PayeeName_Modifiable;
            PaymtPurpose_Modifiable = param.Param.PaymtPurpose_Modifiable;
            // The period-length and available-day strings stay in the bank's encoded form. Nothing
            // here parses them into monthly or weekly rhythms.
            PeriodLen_InMonths = param.Param.PeriodLen_InMonths;
            PeriodLen_InWeeks = param.Param.PeriodLen_InWeeks;
            PeriodLen_Modifiable = param.Param.PeriodLen_Modifiable;
            // Going by the field comment, 0 means postdated changes are not allowed and null means
            // there is no limit. Callers must keep these two cases apart.
            PostdatedModifications_No = param.Param.PostdatedModifications_No;
            TimeUnit_Modifiable = param.Param.TimeUnit_Modifiable;
            Week_Days_Available = param.Param.Week_Days_Available;
        }
    }
}
