/*
 * Lists every payment service in the configured external API dictionary as a Bank entry, in the
 * dictionary's key order, with its BLZ as bank code and its target name as both full and short
 * name.
 */
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.ExternalAPIAdapter;
using Rendazo.LetsTrade.Types.BaseTypes;

namespace Rendazo.LetsTrade.AdminTransactions
{
    /// <summary>
    /// Holt alle durch die eingestellten Karten unterstützen Zahlungsdienstleister.
    /// </summary>
    public class ExternalAPIAvailableBanks : LTAvailableBanks
    {
        /// <summary>
        /// Holt alle durch die eingestellten Karten unterstützen Zahlungsdienstleister.
        /// </summary>
        public override AvailableBanksList GetAvailableBanks()
        {
            AvailableBanksList banks = new AvailableBanksList();

            ExternalAPIInfo extInfo = new ExternalAPIInfo();

            foreach (string ext in extInfo.ZahlungsServiceDictionary.Keys)
            {
                LTExternalAPI infoDictionary = extInfo.ZahlungsServiceDictionary[ext];
                Bank bank = new Bank();
                bank.BankCode = infoDictionary.BLZ;
                bank.FullName = infoDictionary.TargetName.ToString();
                bank.Name = infoDictionary.TargetName.ToString();
                // The currency is fixed to EUR for every entry, whatever the service itself
                // supports.
                bank.Waehrung = "EUR";
                
                banks.Banks.Add(bank);
            }

            return banks;
        }
    }
}
