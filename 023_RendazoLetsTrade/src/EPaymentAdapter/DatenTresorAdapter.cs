/*
 * Copies an LTEPaymentAccount's account number, bank code and currency into a new
 * DTTresorEntryKey, with the access type fixed to Zugriffart.LetsTrade02.
 */
using Rendazo.LetsTrade.Datentresor;

namespace Rendazo.LetsTrade.EPaymentAdapter
{
	public class DatenTresorAdapter
	{

		/// <summary>
		/// A null account throws NullReferenceException at the first property read.
		/// </summary>
		public static DTTresorEntryKey GetTresorEntryKey(LTEPaymentAccount account)
		{
			DTTresorEntryKey key = new DTTresorEntryKey();
			key.AccountNumber = account.Kontonummer;
			key.BankCode = account.BankCode;
			key.AccessType = Zugriffart.LetsTrade02;
			// The account's currency fills the key's Merkmal field.
			key.Merkmal = account.Currency;
			return key;

		}

	}
}
