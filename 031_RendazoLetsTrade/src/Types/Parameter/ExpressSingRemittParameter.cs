
/*
 * Copies express single-remittance limits from the library parameter. Text keys and the
 * purpose-line count come from its nested record; order count, signature minimum and security
 * class come from the top level.
 */
namespace Rendazo.LetsTrade.Types.Parameter {
    public class ExpressSingRemittParameter : SingRemittParameterBase {
        public ExpressSingRemittParameter(VELSAFEN.Net.FinTS.ExpressSingRemitt.Parameter param) {
            SupportedTextKeys = param.SingRemitt_Param.Supported_TextKeys;
            MaxNoPaymtPurposeLines = param.SingRemitt_Param.MaxNo_PaymtPurposeLines;
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
}
