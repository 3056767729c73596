/*
 * Builds a Datentresor entry key for a bonus card account from its account number and bank code,
 * with a fixed BonusCard access type and Merkmal.
 */
using Rendazo.LetsTrade.Datentresor;
using Rendazo.LetsTrade.LoyaltyProgramContracts;
using System.Text;

namespace Rendazo.LetsTrade.BonusCardAdapter
{
    public class DatenTresorAdapter
    {
        public DatenTresorAdapter()
        {
        }

        public static DTTresorEntryKey GetTresorEntryKey(LTBonusCardAccount account)
        {
            DTTresorEntryKey keyWallee = new DTTresorEntryKey();
            keyWallee.AccountNumber = account.Kontonummer;
            keyWallee.BankCode = account.BankCode;
            keyWallee.AccessType = Zugriffart.BonusCard;
            // The Merkmal is held in Constants as UTF-8 bytes, so it is decoded to a string for
            // the key.
            keyWallee.Merkmal = System.Text.Encoding.UTF8.GetString(Datentresor.Constants.BonusCardMerkmal);
            return keyWallee;
        }
    }
}
