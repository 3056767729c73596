/*
 * Reuses MultRemitt as the multiple direct debit request, and overrides only ToString.
 */
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class MultDirDebRequest : MultRemitt
    {
        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
}
