/*
 * Reuses SingRemitt unchanged as the reclassification request, and overrides only ToString.
 */
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class ReclassificationRequest : SingRemitt
    {
        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
}
