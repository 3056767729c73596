/*
 * Opens the LetsTrade administration dialog, or the new-contact wizard for a bank code, through an
 * adapter from LetsTradeAdapterFactory rather than GlobalAdapter.
 */
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.Types;
using Rendazo.DalraNex.LetsTrade.Proxy;
namespace Rendazo.DalraNex.LetsTrade.Proxy
{
	public class HbciAdministrator : ProxyBase, Contracts.IHbciAdministrator
	{
		public void ShowDialog()
		{
			LetsTradeAdapter adapter = LetsTradeAdapter.LetsTradeAdapterFactory();
            adapter.ShowAdministrator();
		}

        public void ShowDialogNewContact(string blz)
        {
            LetsTradeAdapter adapter = LetsTradeAdapter.LetsTradeAdapterFactory();
            adapter.ShowNewContactWizard(blz);
        }
	}
}
