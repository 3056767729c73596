namespace Rendazo.LetsTrade
{
	public enum LTAccountType
	{
		Unknown,
		Girokonto,
		Bargeldkonto,
		Haushaltsbuch,
		Geldkarte,
		Sparkonto,
		Festgeldkonto,
		Bausparvertrag,
		Sparplan,
		Punktekonto,
		Zahlungsservice,
		Kreditkarte,
		Kredit,
		Wertpapierdepot,
		Versicherungsdepot,
		Hypothek
	}
}
