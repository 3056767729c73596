namespace Rendazo.LetsTrade.Types
{
	/// <summary>
	/// Methode der Buchungsableichung
	/// </summary>
	public enum Abgleichmethode { amZweiteAbfrage, amStandard, OhneAdjustment, MitAdjustment };
}
