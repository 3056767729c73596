/*
 * Reuses BaseTypes.SingDirDeb as the single direct debit request, and adds only ToString.
 */
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class SingDirDebRequest : BaseTypes.SingDirDeb
    {
        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
}
