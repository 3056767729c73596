/*
 * Builds reclassification settings from the library parameter. Text keys and purpose-line count
 * come from its SingRemitt_Param block and go into the single-remittance base, along with the
 * three inherited transaction values.
 */
using FinTS = VELSAFEN.Net.FinTS;

namespace Rendazo.LetsTrade.Types.Parameter
{
	/// <summary>
	/// Paramter for Reclassification.
	/// </summary>
	public class ReclassificationParameter : SingRemittParameterBase
	{
		public ReclassificationParameter(FinTS.Reclassification.Parameter param)
		{
			SupportedTextKeys	= param.SingRemitt_Param.Supported_TextKeys;
			MaxNoPaymtPurposeLines	= param.SingRemitt_Param.MaxNo_PaymtPurposeLines;
			MaxNoOrders			= param.MaxNoOrders;
			MinNoSig			= param.MinNoSig;
			SecurityClass		= param.SecurityClass;
		}
	}
}
