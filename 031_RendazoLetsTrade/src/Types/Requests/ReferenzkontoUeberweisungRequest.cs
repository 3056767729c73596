/*
 * Takes all its data from SingRemitt and adds only a ToString that calls the name-value helper.
 */
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class ReferenzkontoUeberweisungRequest : SingRemitt
    {
        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
}
