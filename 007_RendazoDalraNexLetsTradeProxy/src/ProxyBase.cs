namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    using System;
    using System.Windows;
    using System.Windows.Threading;
    using System.ComponentModel;
    using Rendazo.ApplicationModel.Contracts;
    using Rendazo.LetsTrade;
    using Rendazo.DalraNex.LetsTrade.Proxy.Dialogs;
    using System.Reflection;
    using System.Threading;
    using Rendazo.DalraNex.LetsTrade.Constanten;
    using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;

    /// <summary>
    /// Class ProxyBase
    /// </summary>
    public class ProxyBase : MarshalByRefObject
    {
        /// <summary>
        /// Gets or sets the letstrade window.
        /// </summary>
        /// <value>The letstrade window.</value>
        private static Window LetsTradeWindow { get; set; }

        /// <summary>
        /// Gets or sets the window thread.
        /// </summary>
        /// <value>The window thread.</value>
        private static Thread WindowThread { get; set; }

        /// <summary>
        /// Guards the check and creation of the busy window against a concurrent hide.
        /// </summary>
        private static readonly object WindowLock = new object();

        /// <summary>
        /// Gets or sets the busy window opened by this instance.
        /// </summary>
        private Window OwnBusyWindow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is window visible.
        /// </summary>
        /// <value><c>true</c> if this instance is window visible; otherwise, <c>false</c>.</value>
        public bool IsWindowVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [do not show busy window anymore].
        /// </summary>
        /// <value><c>true</c> if [do not show busy window anymore]; otherwise, <c>false</c>.</value>
        protected bool DoNotShowBusyWindowAnymore { get; set; }

        /// <summary>
        /// Shows the busy window.
        /// </summary>
        protected void ShowBusyWindow()
        {
            // A second call while the window is up does nothing, so at most one busy window and
            // thread exist per instance.
            if (this.IsWindowVisible)
            {
                return;
            }

            // Cleared before the thread starts; a HideBusyWindow call that lands before the thread
            // reaches its check sets it back and stops the window from ever being created.
            this.DoNotShowBusyWindowAnymore = false;
            // The window gets its own thread and dispatcher so it stays responsive while the
            // caller blocks on the banking call.
            WindowThread = new Thread(new ThreadStart(() =>
            {
               // Checked on the new thread under the lock, so a hide request made between Start
               // and this point suppresses the window, and one made during the check waits until
               // the window is assigned.
               lock (WindowLock)
               {
                    if (DoNotShowBusyWindowAnymore)
                    {
                         return;
                    }
                    // The window and thread are static, so all proxy instances share one; a window
                    // opened by one instance can be closed by another.
                    LetsTradeWindow = new LetsTradeDialog();
                    this.OwnBusyWindow = LetsTradeWindow;
                    LetsTradeWindow.Show();
                    LetsTradeWindow.Activate();
                    // Set only once the window exists; until then a second ShowBusyWindow call can
                    // still start another thread.
                    IsWindowVisible = true;
                    // Closing the window by hand must also stop this thread's dispatcher, or
                    // Dispatcher.Run never returns and the thread lives on.
                    LetsTradeWindow.Closed += (sender2, e2) =>
                    {
                        // The DispatcherObject "LetsTradeWindow" calls ShutDown().
                        LetsTradeWindow.Dispatcher.InvokeShutdown();
                    };
               }
               // Blocks this thread in a message loop until InvokeShutdown is called from Closed or
               // HideBusyWindow.
               Dispatcher.Run();
            }));
            // WPF windows require a single-threaded apartment; without this the window constructor
            // throws.
            WindowThread.SetApartmentState(ApartmentState.STA);
            WindowThread.Start();
        }

        /// <summary>
        /// Bws the show busy window.
        /// </summary>
        /// <param name="letsTradeWindow">The let's trade window.</param>
        /// <returns>DoWorkEventHandler;</returns>
        private DoWorkEventHandler bw_ShowBusyWindow(Window letsTradeWindow)
        {
            // Blocks the calling thread in a message loop until its dispatcher is shut down; the
            // method always returns null afterwards.
            Dispatcher.Run();
            return null;
        }

        /// <summary>
        /// Hides the busy window.
        /// </summary>
        protected void HideBusyWindow()
        {
            lock (WindowLock)
            {
                // Set first so a window thread that has not yet reached its check will not open
                // the window.
                DoNotShowBusyWindowAnymore = true;
                // Null when no window was ever created; the last created window stays referenced
                // after shutdown, so a later call shuts down an already stopped dispatcher.
                if (LetsTradeWindow != null)
                {
                    // Reset so the next ShowBusyWindow call starts a new window thread.
                    IsWindowVisible = false;
                    // The DispatcherObject "LetsTradeWindow" calls ShutDown().
                    LetsTradeWindow.Dispatcher.InvokeShutdown();
                }
                // This instance's own window, when another instance's window has replaced it in
                // LetsTradeWindow.
                if (this.OwnBusyWindow != null && this.OwnBusyWindow != LetsTradeWindow)
                {
                    this.OwnBusyWindow.Dispatcher.InvokeShutdown();
                }
            }
        }

        /// <summary>
        /// Initializes the lifetime service.
        /// </summary>
        /// <returns>Object result;.</returns>
        public override object InitializeLifetimeService()
        {
            // Returning null gives the remoting object an unlimited lease, so it is not collected
            // across application domains while idle.
            return null;
        }

        /* Methoden im Sinne der alten LTAdapter Schnittstellen 
         */ 
        /// <summary>
        /// Gets the account.
        /// </summary>
        /// <param name="contactId">The contact id.</param>
        /// <param name="type">The type.</param>
        /// <param name="kontonummer">The kontonummer.</param>
        /// <param name="isDepot">if set to <c>true</c> [is depot].</param>
        /// <param name="unterkontenMerkmal">The unterkonten merkmal.</param>
        /// <param name="hbciname">The hbciname.</param>
        /// <param name="waehrung">The currency.</param>
        /// <returns>LTAccount result.</returns>
        [Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen GetContactAndAccount() benutzen", false)]
        protected LTAccount GetAccount(string contactId, LTTransactionType type, string kontonummer, bool isDepot, string unterkontenMerkmal, string hbciname, string waehrung)
        {
            // Every failure, including a missing contact, ends in a null result; callers only see
            // null.
            try
            {
                GlobalAdapter.Instance.LoggingService.Log(Category.Debug, string.Format("{0} in {1} betreten", MethodBase.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType), GlobalAdapter.Instance.CanLog);

                LTAccount result;
                    
                // The bank code and access type come from the stored contact, not from the caller.
                LTContact contact = this.GetContact(contactId);
                if (contact == null)
                {
                    GlobalAdapter.Instance.LoggingService.Log(Category.Debug, string.Format("{0} in {1} verlassen, weil contact == null", MethodBase.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType), GlobalAdapter.Instance.CanLog);
                    return null;
                }
                
                // The empty string fills a key field this legacy path never supplies.
                LegacyAccountKey kto = new LegacyAccountKey(contact.BankCode, kontonummer, contact.AccessType, contact.ContactID, unterkontenMerkmal, hbciname, string.Empty, waehrung);
                // The store overwrites contact with the one matching the key; only the account is
                // returned.
                LTContactStore.Instance.GetContactAndAccount(kto, false, isDepot, type, out contact, out result);

                GlobalAdapter.Instance.LoggingService.Log(Category.Debug, string.Format("{0} in {1} verlassen", MethodBase.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType), GlobalAdapter.Instance.CanLog);    
                return result;
            }
            catch (Exception ex)
            {
                GlobalAdapter.Instance.LoggingService.Log(Category.Debug, string.Format("{0} in {1} --> Exception", MethodBase.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType), GlobalAdapter.Instance.CanLog);    
                GlobalAdapter.Instance.LoggingService.Log(Category.Exception, ex);    
                return null;
            }
        }

        /// <summary>
        /// Gets the contact and account.
        /// </summary>
        /// <param name="contactId">The contact id.</param>
        /// <param name="accessType">Type of the access.</param>
        /// <param name="blz">The BLZ.</param>
        /// <param name="kontonummer">The kontonummer.</param>
        /// <param name="type">The type.</param>
        /// <param name="isDepot">if set to <c>true</c> [is depot].</param>
        /// <param name="unterkontenMerkmal">The unterkonten merkmal.</param>
        /// <param name="hbciname">The hbciname.</param>
        /// <param name="waehrung">The waehrung.</param>
        /// <param name="contact">The contact.</param>
        /// <param name="account">The account.</param>
        protected void GetContactAndAccount(string contactId, AccessType accessType, string blz, string kontonummer, LTTransactionType type, bool isDepot, string unterkontenMerkmal, string hbciname, string waehrung, out LTContact contact, out LTAccount account)
        {
            // Both outs start null so callers get null rather than partial values when the lookup
            // throws.
            contact = null;
            account = null;

            try
            {
                // Mapping is by name: an AccessType member without a same-named LTAccessType
                // member throws here and leaves both outs null.
                LTAccessType ltAccessType = (LTAccessType)Enum.Parse(typeof(LTAccessType), accessType.ToString());

                LegacyAccountKey kto = new LegacyAccountKey(blz, kontonummer, ltAccessType, contactId, unterkontenMerkmal, hbciname, string.Empty, waehrung);
                LTContactStore.Instance.GetContactAndAccount(kto, false, isDepot, type, out contact, out account);

                GlobalAdapter.Instance.LoggingService.Log(Category.Debug, string.Format("{0} in {1} verlassen", MethodBase.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType), GlobalAdapter.Instance.CanLog);    
            }
            catch (Exception ex)
            {
                GlobalAdapter.Instance.LoggingService.Log(Category.Debug, string.Format("{0} in {1} --> Exception", MethodBase.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType), GlobalAdapter.Instance.CanLog);    
                GlobalAdapter.Instance.LoggingService.Log(Category.Exception, ex);
            }
        }

        /// <summary>
        /// Gets the contact.
        /// </summary>
        /// <param name="contactId">The contact id.</param>
        /// <returns>LTContact result;</returns>
        [Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen GetContactAndAccount() benutzen", false)]
        protected LTContact GetContact(string contactId)
        {
            try
            {
                GlobalAdapter.Instance.LoggingService.Log(Category.Debug, string.Format("{0} in {1} betreten", MethodBase.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType), GlobalAdapter.Instance.CanLog);

                // An empty id is treated like a missing one and yields null without touching the
                // store.
                if (string.IsNullOrEmpty(contactId))
                {
                    GlobalAdapter.Instance.LoggingService.Log(Category.Debug, string.Format("{0} in {1} verlassen, weil ContactID == null", MethodBase.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType), GlobalAdapter.Instance.CanLog);
                    return null;
                }

                LTContact result = LTContactStore.Instance.GetContact(contactId);                

                GlobalAdapter.Instance.LoggingService.Log(Category.Debug, string.Format("{0} in {1} verlassen", MethodBase.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType), GlobalAdapter.Instance.CanLog);
                return result;
            }
            catch (Exception ex)
            {
                GlobalAdapter.Instance.LoggingService.Log(Category.Debug, string.Format("{0} in {1} --> Exception", MethodBase.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType), GlobalAdapter.Instance.CanLog);
                GlobalAdapter.Instance.LoggingService.Log(Category.Exception, ex);
                return null;
            }
        }
    }
}
