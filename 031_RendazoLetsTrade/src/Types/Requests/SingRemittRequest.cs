/*
 * Reuses SingRemitt as the single remittance request, and adds only a ToString override.
 */
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class SingRemittRequest : SingRemitt
    {
        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
}
