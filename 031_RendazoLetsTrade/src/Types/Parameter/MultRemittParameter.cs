
/*
 * Fills the same base fields as MultDirDebParameter from a multiple-remittance parameter. Only the
 * source record differs, and because each field is written once, assignment order does not matter.
 */
namespace Rendazo.LetsTrade.Types.Parameter {
    public class MultRemittParameter : MultiRemittParameterBase {
        public MultRemittParameter(VELSAFEN.Net.FinTS.MultRemitt.Parameter param) {
            SupportedTextKeys = param.MultRemitt_Param.Supported_TextKeys;
            MaxNoPaymtPurposeLines = param.MultRemitt_Param.MaxNo_PaymtPurposeLines;
            MaxNoCRecords = param.MultRemitt_Param.MaxNo_Crecs;
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
}
