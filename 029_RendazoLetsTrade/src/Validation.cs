namespace Rendazo.LetsTrade.Validation
{
    /// <summary>
    /// Credit-card companies whose card numbers the engine checks.
    /// </summary>
    public enum CreditCardCompany { Unknown, Visa, MasterCard, AmericanExpress, DinersClub, JCB }
}
