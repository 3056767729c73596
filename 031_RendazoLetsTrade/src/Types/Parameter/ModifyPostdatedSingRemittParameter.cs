
/*
 * Copies the limits for changing postdated single remittances. Lead-time bounds, text keys and the
 * purpose-line count come from the nested record; order, signature and security settings come from
 * the top-level parameter.
 */
namespace Rendazo.LetsTrade.Types.Parameter {
    public class ModifyPostdatedSingRemittParameter : SingRemittParameterBase {
        /// <summary>
        /// Nullable, so a missing library value stays null instead of becoming zero.
        /// </summary>
        public int? MaxLeadTime { get; set; }

        public int? MinLeadTime { get; set; }

        public ModifyPostdatedSingRemittParameter(VELSAFEN.Net.FinTS.ModifyPostdatedSingRemitt.Parameter param) {
            MaxLeadTime = param.ModifyPostdatedSingRemitt_Param.Max_LeadTime;
            MinLeadTime = param.ModifyPostdatedSingRemitt_Param.Min_LeadTime;
            SupportedTextKeys = param.ModifyPostdatedSingRemitt_Param.Supported_TextKeys;
            MaxNoPaymtPurposeLines = param.ModifyPostdatedSingRemitt_Param.MaxNo_PaymtPurposeLines;
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
}
