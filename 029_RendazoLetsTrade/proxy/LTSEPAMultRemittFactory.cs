// Creates the SEPA batch-transfer transaction of a contact type, as the proxy (007) asks for it.
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade
{
	public static class LTSEPAMultRemittFactory
	{
		/// <summary>
		/// The SEPA batch-transfer transaction of the adapter for this contact type; null when the adapter has none.
		/// </summary>
		public static LTSEPAMultRemitt CreateLTSEPAMultRemitt(LTContactType contactType)
		{
			return LTBusinessTransactions.Find<LTSEPAMultRemitt>(contactType);
		}
	}
}
