/*
 * Creates a chip contact for a bank code and secure media ID through the shared global LetsTrade
 * adapter.
 */
using Rendazo.LetsTrade;

namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    public class LtChipContact : ProxyBase
    {
        public LTContact CreateChipContact(string blz, string secureMediaId, out string message)
        {
            return GlobalAdapter.Instance.LtAdapter.CreateLTChipContact(blz, null, secureMediaId, out message);
        }
    }
}
