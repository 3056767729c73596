/*
 * Builds the data-vault entry key for an external API account from its account number, bank code
 * and currency, always with PINTAN access type.
 */
using Rendazo.LetsTrade.Datentresor;

namespace Rendazo.LetsTrade.ExternalAPIAdapter
{
    public class DatenTresorAdapter
    {
        public static DTTresorEntryKey GetTresorEntryKey(LTExternalAPIAccount account)
        {
            DTTresorEntryKey tresorKey = new DTTresorEntryKey();
            tresorKey.AccountNumber = account.Kontonummer;
            tresorKey.BankCode = account.BankCode;
            tresorKey.AccessType = Zugriffart.PINTAN;
            tresorKey.Merkmal = account.Currency;

            return tresorKey;
        }
    }
}
