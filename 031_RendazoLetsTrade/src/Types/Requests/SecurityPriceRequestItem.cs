/*
 * Identifies one security by WKN, ISIN and currency as public fields, with no ToString override.
 */
namespace Rendazo.LetsTrade.Types.Requests
{
    public class SecurityPriceRequestItem
    {
        public string WKN;
        public string ISIN;
        public string Currency;
    }
}
