/*
 * Reuses MultRemitt as the multiple remittance request, and adds just a ToString override.
 */
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class MultRemittRequest : MultRemitt
    {
        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
}
