/*
 * Inherits all members from AllStandingOrdersRequest unchanged, and overrides ToString to call the
 * name-value helper.
 */
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.PropertyTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class PendingStandingOrderModifRequest : AllStandingOrdersRequest
    {
        public override string ToString()
        {
            return this.ToNameValueString(false);
        }


    }
}
