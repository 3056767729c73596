/*
 * Maps the library's German-named DKURK parameter onto the single-remittance base: text keys,
 * purpose-line count, order count, signature count and security class, each copied once in the
 * constructor.
 */
using FinTS = VELSAFEN.Net.FinTS;

namespace Rendazo.LetsTrade.Types.Parameter
{
	public class ReferenzkontoUeberweisungParameter : SingRemittParameterBase
	{
		public ReferenzkontoUeberweisungParameter(FinTS.DKURK.Parameter param)
		{
			SupportedTextKeys	= param.Param.Textschluessel;
			MaxNoPaymtPurposeLines	= param.Param.MaxAnzahlVerwendungszweckzeilen;
			MaxNoOrders			= param.MaxAnzahlAuftraege;
			MinNoSig			= param.MinAnzahlSignaturen;
			SecurityClass		= param.Sicherheitsklasse;
		}
	}
}
