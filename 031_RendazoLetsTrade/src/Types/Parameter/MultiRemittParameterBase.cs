using System.Collections;

namespace Rendazo.LetsTrade.Types.Parameter {
    /// <summary>
    /// Shared settings for order types that hold several records. Subclasses fill in every member
    /// from their own nested block.
    /// </summary>
    public abstract class MultiRemittParameterBase : TransactionParameter {
        /// <summary>
        /// Description Banknode = 1.1:395.20
        /// Expansion path Banknode = 1.1:398.20 1.2:395.20 1.2:398.20
        /// 
        ///'DE', 'M2' and ' M1'
        /// </summary>
        public ArrayList SupportedTextKeys { get; set; }

        /// <summary>
        /// Description Banknode = 1.1:395.15
        /// Expansion path Banknode = 1.1:398.15 1.2:395.15 1.2:398.15
        /// </summary>
        public int? MaxNoPaymtPurposeLines { get; set; }

        /// <summary>
        ///Description Banknode = 1.1:395.10
        /// Expansion path Banknode = 1.1:398.10 1.2:395.10 1.2:398.10
        /// 
        /// Only the smallest common denominator may be used.
        /// </summary>
        public int? MaxNoCRecords { get; set; }
    }
}
