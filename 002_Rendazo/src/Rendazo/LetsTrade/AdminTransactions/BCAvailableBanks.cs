/*
 * Builds the bank list from bonus card point accounts, turning each account into a bank entry
 * whose currency is points.
 */
namespace Rendazo.LetsTrade.AdminTransactions
{
    using Types = Rendazo.LetsTrade.Types;

    /// <summary>
    /// Liefert die vorhandenen Banken über Bonuscard Webservice
    /// </summary>
    public class BCAvailableBanks : LTAvailableBanks
    {
        #region Constructors ************************************ 

        public BCAvailableBanks()
        {
        }

        #endregion

        #region Methods (public) ********************************************

        /// <summary>
        /// Creates a new BonuscardInfo on each call and adds one Bank per entry in its
        /// point-account dictionary; an empty dictionary yields an empty list.
        /// </summary>
        public override AvailableBanksList GetAvailableBanks()
        {
            AvailableBanksList retVal = new AvailableBanksList();

            BonusCardAdapter.BonuscardInfo bInfo = new BonusCardAdapter.BonuscardInfo();

            foreach (string sKey in bInfo.PunkteKontenDictionary.Keys)
            {
                BonusCardAdapter.LTBonuscard card = bInfo.PunkteKontenDictionary[sKey];
                Types.BaseTypes.Bank b = new Rendazo.LetsTrade.Types.BaseTypes.Bank();
                b.BankCode = card.BLZ;
                // Name and FullName both take TargetName, so the two always match.
                b.FullName = card.TargetName.ToString();
                b.Name = card.TargetName.ToString();
                // The fixed currency marks every entry as a points account.
                b.Waehrung = "Punkte";
                retVal.Banks.Add(b);
            }

            return retVal;
        }

        #endregion
    }
}
