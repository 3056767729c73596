namespace Rendazo.LetsTrade
{
	public enum LTAccessType
	{
		HBCI,
		FinTS,
		Screenparser,		
		Offline,
		ExternalAPI			// Aufrufe von anwedungsspezifischen Schnittstellen
	}
}
