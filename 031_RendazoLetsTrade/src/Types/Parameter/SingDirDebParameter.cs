
/*
 * Maps the library's single direct debit parameter onto the single-remittance base. Text keys and
 * purpose-line count come from its block named SingRemitt_Param.
 */
namespace Rendazo.LetsTrade.Types.Parameter
{
	public class SingDirDebParameter : SingRemittParameterBase
	{
		public SingDirDebParameter(VELSAFEN.Net.FinTS.SingDirDeb.Parameter param)
		{
			SupportedTextKeys		= param.SingRemitt_Param.Supported_TextKeys;
			MaxNoPaymtPurposeLines	= param.SingRemitt_Param.MaxNo_PaymtPurposeLines;
			MaxNoOrders				= param.MaxNoOrders;
			MinNoSig				= param.MinNoSig;
			SecurityClass			= param.SecurityClass;
		}
	}
}
