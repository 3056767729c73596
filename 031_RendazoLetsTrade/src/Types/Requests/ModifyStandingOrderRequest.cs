/*
 * Uses the inherited StandingOrder members as a modify request. Its only addition is a ToString
 * that calls the name-value helper.
 */
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.PropertyTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class ModifyStandingOrderRequest : StandingOrder
    {
        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
}
