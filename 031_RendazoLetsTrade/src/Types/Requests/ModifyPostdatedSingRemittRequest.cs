/*
 * Uses the inherited PostdatedSingRemitt members as a modify request, and overrides only ToString
 * to call the name-value helper.
 */
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.PropertyTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class ModifyPostdatedSingRemittRequest : PostdatedSingRemitt
    {
        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
}
