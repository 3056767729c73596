/*
 * Synchronizes one account through the shared adapter: the proxy AccessType is converted by name
 * into LTAccessType, the account fields are packed into a LegacyAccountKey, and the adapter's
 * Synchronize result is returned unchanged.
 */
using Rendazo.LetsTrade;
using Rendazo.DalraNex.LetsTrade.Proxy;
namespace Rendazo.DalraNex.LetsTrade.Proxy
{
	public class Syncronize : ProxyBase, Contracts.ISyncronize
	{
        public bool DoSyncronize(string bankCode, string accountNumber, Constanten.AccessType accessType, string contactId, string subAccountCharacteristic, string accountName, string sBezeichnung, string sWaehrung, bool isDepot)
        {
            // Enum.Parse throws ArgumentException if LTAccessType has no member with the same
            // name.
            LTAccessType ltAccessType = (LTAccessType)System.Enum.Parse(typeof(LTAccessType), accessType.ToString());
            LegacyAccountKey account = new LegacyAccountKey(bankCode, accountNumber, ltAccessType, contactId, subAccountCharacteristic, accountName, sBezeichnung, sWaehrung);
            return GlobalAdapter.Instance.LtAdapter.Synchronize(account, isDepot);
        }
	}
}
