
/*
 * Copies only the three inherited transaction values; the constructor leaves the single-remittance
 * base's text keys and purpose-line count null.
 */
namespace Rendazo.LetsTrade.Types.Parameter
{
	/// <summary>
	/// Paramter for SEPASingRemitt.
	/// </summary>
	public class SepaSingRemittParameter : SingRemittParameterBase
	{
		public SepaSingRemittParameter(VELSAFEN.Net.FinTS.SEPA.SEPASingRemitt.Parameter param)
		{
			MaxNoOrders		= param.MaxNoOrders;
			MinNoSig		= param.MinNoSig;
			SecurityClass	= param.SecurityClass;
		}
	}
}
