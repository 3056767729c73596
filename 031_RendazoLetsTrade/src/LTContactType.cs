namespace Rendazo.LetsTrade
{
	public enum LTContactType
	{
		VELSAFEN,		//via VELSAFEN
		BonusCard,	//BonusCard
		PayService,	//Abrechnung mit PayService
		ExternalAPI,	// Aufrufe von anwedungsspezifischen Schnittstellen
		bobase,
	}
}
