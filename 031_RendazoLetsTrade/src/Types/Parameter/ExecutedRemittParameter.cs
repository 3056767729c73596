
namespace Rendazo.LetsTrade.Types.Parameter {
    /// <summary>
    /// Settings a bank reports for the executed-remittance order type. Nullable members stay null
    /// when the bank leaves the value out, so callers must treat null as "not reported" rather than
    /// as zero or false.
    /// </summary>
    public class ExecutedRemittParameter : TransactionParameter {
        /// <summary>
        ///Description Banknode = 1.2:379
        /// Expansion path Banknode = 1.2:380
        /// 
        /// Max. number to be downloaded if 'entry information' = 0.
        /// </summary>
        public int? AccountMovementDataCutoff { get; set; }

        /// <summary>
        ///Description Banknode = 1.2:383
        /// Expansion path Banknode = 1.2:384
        /// 
        /// Maximum of < maxcount > items allowed per request
        /// </summary>
        public bool? MaxEntriesAllowed { get; set; }

        /// <summary>
        /// Copies the bank's values as they are and checks no ranges. The inherited order,
        /// signature and security settings are taken from the outer parameter object, not the
        /// nested one.
        /// </summary>
        public ExecutedRemittParameter(VELSAFEN.Net.FinTS.ExecutedRemitt.Parameter param) {
            AccountMovementDataCutoff = param.ExecutedRemitt_Param.AcctMvmtData_Cutoff;
            MaxEntriesAllowed = param.ExecutedRemitt_Param.Max_Entries_Allowed;
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
}
