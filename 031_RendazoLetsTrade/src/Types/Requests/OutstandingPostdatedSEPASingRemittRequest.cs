/*
 * Has no fields of its own, so the request carries no data and ToString only calls the name-value
 * helper.
 */
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.PropertyTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class OutstandingPostdatedSEPASingRemittRequest
    {
        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
}
