/*
 * Carries the inherited StandingOrder data as the request for interrupting a standing order, and
 * adds only the ToString override.
 */
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.PropertyTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    /// <summary>
    /// Dauerauftrag unterbrechen
    /// </summary>
    public class InterruptStandingOrderRequest : StandingOrder
    {
        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
}
