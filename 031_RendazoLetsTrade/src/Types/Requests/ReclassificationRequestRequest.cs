/*
 * A SingRemitt subclass with the same shape as ReclassificationRequest, differing from it only in
 * its type name.
 */
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class ReclassificationRequestRequest : SingRemitt
    {
        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
}
