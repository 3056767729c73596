
/*
 * Fills the shared multi-remittance base fields from a multiple direct-debit parameter.
 * MaxNo_Crecs, text keys and purpose lines come from the nested record; order, signature and
 * security values come from the top level.
 */
namespace Rendazo.LetsTrade.Types.Parameter {
    public class MultDirDebParameter : MultiRemittParameterBase {
        public MultDirDebParameter(VELSAFEN.Net.FinTS.MultDirDeb.Parameter param) {
            MaxNoCRecords = param.MultDirDeb_Param.MaxNo_Crecs;
            SupportedTextKeys = param.MultDirDeb_Param.Supported_TextKeys;
            MaxNoPaymtPurposeLines = param.MultDirDeb_Param.MaxNo_PaymtPurposeLines;
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
}
