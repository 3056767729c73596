
namespace Rendazo.LetsTrade.Types.Parameter {
    /// <summary>
    /// Settings for changing a postdated SEPA single remittance. The lead-time window is in
    /// minutes.
    /// </summary>
    public class ModifyPostdatedSEPASingRemittParameter : SingRemittParameterBase {
        /// <summary>
        ///Description Banknode = 1.2:396
        /// Expansion path Banknode = 1.2:397
        /// 
        /// Allowed minimum value in minutes, according to which
        /// has a deadline of execution directive, as specified by
        /// '< execday >', may be postponed in the future.</execday >
        /// </summary>
        public int? MinLeadTime { get; set; }

        /// <summary>
        ///Description Banknode = 1.2:396
        /// Expansion path Banknode = 1.2:397
        /// 
        /// Allowed maximum value in minutes, according to which a
        /// limit on the execution day, in accordance with the
        /// specified number '< execday > 'may be postponed in the
        /// future.</execday >
        /// </summary>
        public int? MaxLeadTime { get; set; }

        /// <summary>
        /// Only the lead times come from the nested block. The text-key and purpose-line members
        /// inherited from the base class are never set here and stay null.
        /// </summary>
        public ModifyPostdatedSEPASingRemittParameter(VELSAFEN.Net.FinTS.SEPA.ModifyPostdatedSEPASingRemitt.Parameter param) {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
            MaxLeadTime = param.ModifyPostdatedSEPASingRemitt_Param.Max_LeadTime;
            MinLeadTime = param.ModifyPostdatedSEPASingRemitt_Param.Min_LeadTime;
        }
    }
}
