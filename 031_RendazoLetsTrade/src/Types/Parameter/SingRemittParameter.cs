
/*
 * Copies the single-remittance settings: text keys and purpose-line count from SingRemitt_Param,
 * then the three inherited transaction values, each read once in the constructor.
 */
namespace Rendazo.LetsTrade.Types.Parameter
{
	public class SingRemittParameter : SingRemittParameterBase
	{
		public SingRemittParameter(VELSAFEN.Net.FinTS.SingRemitt.Parameter param)
		{
			SupportedTextKeys		= param.SingRemitt_Param.Supported_TextKeys;
			MaxNoPaymtPurposeLines	= param.SingRemitt_Param.MaxNo_PaymtPurposeLines;
			MaxNoOrders				= param.MaxNoOrders;
			MinNoSig				= param.MinNoSig;
			SecurityClass			= param.SecurityClass;
		}
	}
}
