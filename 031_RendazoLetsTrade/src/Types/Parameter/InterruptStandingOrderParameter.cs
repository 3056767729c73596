
namespace Rendazo.LetsTrade.Types.Parameter {
    /// <summary>
    /// Settings for interrupting standing orders. Lead times are in minutes, and null members mean
    /// the bank did not report them.
    /// </summary>
    public class InterruptStandingOrderParameter : TransactionParameter {
        /// <summary>
        ///Description Banknode = 1.2:536
        /// Expansion path Banknode = 1.2:537
        /// 
        /// Is other than '< max. PeriodLen >' allowed, then the
        /// response code 9200 <is >.
        /// If '< max. PeriodLen >' was not specified, then empty.</is >
        /// </summary>
        public bool? AnnualInterruptionAllowed { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:541.1
        /// Expansion path Banknode = 1.1:541.2 1.2:541.1 1.2:541.2
        /// Max. Lead time
        /// Maximum value in minutes according to which a limit on
        /// the execution day, in accordance with the specified
        /// number 'is < execdays > Target' may be postponed.
        /// Limitation -> see Banknode
        /// </summary>
        public int? MaxLeadTime { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:541.2
        /// Expansion path Banknode = 1.1:541.1 1.2:541.1 1.2:541.2
        /// Min. Lead time
        /// Minimum value in minutes according to which a limit on
        /// the execution day, in accordance with the specified
        /// number 'is < execdays > Target' may be advanced.
        /// Limitation -> see Banknode
        /// </summary>
        public int? MinLeadTime { get; set; }

        /// <summary>
        ///Description Banknode = 1.2:530
        /// Expansion path Banknode = 1.2:531
        /// 
        /// Is Other than '< max. PeriodLen >' allowed, then the
        /// response code 9200 <is >.
        /// If '< max. PeriodLen >' was not submitted, then empty.</is >
        /// </summary>
        public bool? TempChangeAmountAllowed { get; set; }

        /// <summary>
        ///Description Banknode = 1.2:533
        /// Expansion path Banknode = 1.2:534
        /// 
        /// '1' a one-off interruption is permitted
        /// '2' time 'off interruption of several' (s), the < max.
        /// </summary>
        public int? PossibleInterruptType { get; set; }

        /// <summary>
        ///Description Banknode = 1.2:536
        /// Expansion path Banknode = 1.2:537
        /// 
        /// Number of postponement / Introduction suspensions that
        /// can be provided / requested permanent orders.
        /// </summary>
        public int? PostdatedInterruptionsNumber { get; set; }

        /// <summary>
        /// Copies the bank's values without checking them. For example, MinLeadTime is not checked
        /// against MaxLeadTime. Going by the field comments, PossibleInterruptType is 1 for a
        /// one-off interruption and 2 for several, and it is stored as reported.
        /// </summary>
        public InterruptStandingOrderParameter(VELSAFEN.Net.FinTS.InterruptStandingOrder.Parameter param) {
            AnnualInterruptionAllowed = param.InterruptStandingOrder_Param.AnnualInterruption_Alld;
            MaxLeadTime = param.InterruptStandingOrder_Param.Max_LeadTime;
            MinLeadTime = param.InterruptStandingOrder_Param.Min_LeadTime;
            TempChangeAmountAllowed = param.InterruptStandingOrder_Param.TempChange_Amt_Allowed;
            PossibleInterruptType = param.InterruptStandingOrder_Param.Possible_Interrupt_Type;
            PostdatedInterruptionsNumber = param.InterruptStandingOrder_Param.PostdatedInterruptions_No;
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
}
