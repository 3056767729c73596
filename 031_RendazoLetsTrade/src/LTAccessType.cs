/*
 * Lists access types; PIN_TAN aliases PTAN, so both names share one underlying value and compare
 * equal.
 */
namespace Rendazo.LetsTrade
{
	public enum LTAccessType
	{
		HBCI,
		FinTS,
		Screenparser,		
		Offline,
		ExternalAPI,	// Aufrufe von anwedungsspezifischen Schnittstellen
		ChipTan,
		DDV,
		Depot,
		Internet,
		OnlineBanking,
		PTAN,
		PIN_TAN = PTAN,
		PinRequired,
		Verfahren,
		WK,
		letsTradeExternalAPI,
	}
}
