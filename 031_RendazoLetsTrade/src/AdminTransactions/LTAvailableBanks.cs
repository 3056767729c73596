namespace Rendazo.LetsTrade.AdminTransactions
{
    /// <summary>
    /// Zusammenfassung für <see cref="LTAvailableBanks"/>.
    /// </summary>
    public abstract class LTAvailableBanks
    {
        // ctor
        protected LTAvailableBanks()
        {
        }

        // method
        public abstract AvailableBanksList GetAvailableBanks();
    }
}
