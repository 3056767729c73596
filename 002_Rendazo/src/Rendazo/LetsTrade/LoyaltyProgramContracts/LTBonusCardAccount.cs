namespace Rendazo.LetsTrade.LoyaltyProgramContracts
{
    /// <summary>
    /// Point account of a bonus programme; it offers no bank transactions of its own.
    /// </summary>
    public class LTBonusCardAccount : LTAccount
    {
        public LTBonusCardAccount()
        {
            AccountType = LTAccountType.BonusCard;
        }
    }
}
