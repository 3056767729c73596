/*
 * Coordinates the plugins listed in an embedded XML document for one page: GetPlugins reads the
 * plugin list and document info from the XML handler, and AssignPlugins binds each entry to a
 * loaded plugin object from the plugin manager. Calls are then routed to one plugin by name or
 * broadcast to all with "*", and failures are reported through LastError and the optional log
 * writer. When KeepAlive is set and all required plugins are ready, a low-priority background
 * thread driven by the static PluginPing type calls DoPing, which broadcasts "Ping". The expected
 * order is GetPlugins, then AssignPlugins, then InitPlugins and Invoke calls, with UnassignPlugins
 * or Dispose at the end.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Runtime.InteropServices;
using System.Threading;
using Rendazo.LansaLin;
using Rendazo.Plugin;
using Rendazo.MetaPluginManager;

namespace Rendazo.LorleVan {
    public class ZalbenixPluginHandler : IDisposable {
        private string m_lastError = string.Empty;
        /// <summary>
        /// Document info read from the embedded XML; its Location is cleared after reading, so the
        /// Location property returns null once the XML has been processed.
        /// </summary>
        private info m_embeddexXmlInfo = new info();
        private string m_pluginsPath = string.Empty;
        private string m_pluginsMask = string.Empty;
        /// <summary>
        /// Set only by a successful GetPlugins and cleared by Reset; the Invoke overloads that take
        /// a document and AssignPlugins require it.
        /// </summary>
        private bool m_dataAvailable;
        /// <summary>
        /// Set when AssignPlugins finds at least one plugin that is not Ready.
        /// </summary>
        private bool m_needPlugins;
        private bool m_keepAlive;

        private bool m_alreadyDisposed;
        /// <summary>
        /// Page address from the last successful GetPlugins, compared by IsXmlUri.
        /// </summary>
        private Uri m_currentDocLocation;
        private ILogWriter m_logWriter;
        private BdmscEmbeddedXmlHandler m_zalbenixXmlHandler;
        private CalvaLor m_pluginManager;
        /// <summary>
        /// Replaced by the holder that ProcessPluginXml receives from the XML handler.
        /// </summary>
        private PluginsRequired m_pluginsHolder;
        private Thread m_pingThread;

        #region Constructor/Destructor
        public ZalbenixPluginHandler(CalvaLor pluginManager, BdmscEmbeddedXmlHandler xmlHandler) {

            // Only the XML handler is checked here; it is the source of all plugin data.
            if (xmlHandler == null) { throw new ArgumentException("invalid EmbeddedXmlHandler"); }

            // Runs before m_pluginsHolder is assigned; PingThreadStop tolerates a null thread, so
            // this is a no-op apart from clearing the flags and the last error.
            Reset();

            m_pluginsHolder = new PluginsRequired();
            m_zalbenixXmlHandler = xmlHandler;
            m_pluginManager = pluginManager;
        }

        ~ZalbenixPluginHandler() {
            Dispose();
        }
        #endregion

        #region IDisposable
        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose() {
            // Dispose of unmanaged resources.
            if (!m_alreadyDisposed) {
                // The ping thread is stopped before the holder is disposed, so no ping runs
                // against disposed plugins.
                PingThreadStop();
                m_pluginsHolder.Dispose();

                // The flag makes repeated calls, including the one from the finalizer, do the work
                // only once.
                m_alreadyDisposed = true;
                // Suppress finalization.
                GC.SuppressFinalize(this);
            }
        }
        #endregion

        #region Properties

        public bool KeepAlive {
            get{
                return m_keepAlive;
            }

            // The ping thread is started or stopped only when the value actually changes and
            // plugins are present; otherwise the new value takes effect the next time
            // AssignPlugins succeeds.
            set {
                bool changed = value != m_keepAlive;
                m_keepAlive = value;

                if (Count > 0 && changed) {
                    if (value) { PingThreadStart(); }
                    else { PingThreadStop(); }
                }
            }
        }

        public BdmscEmbeddedXmlHandler XmlHandler {
            get{
                return m_zalbenixXmlHandler;
            }
        }

        public ILogWriter Logwriter {
            get{
                return m_logWriter;
            }

            set{
                m_logWriter = value;
            }
        }

        public string PluginsPath {
            get{
                return m_pluginsPath;
            }
        }

        public string LastError {
            get{ return m_lastError;}
        }

        public Uri Location {
            get{
                return m_embeddexXmlInfo.Location;
            }
        }

        public string Action {
            get{
                return m_embeddexXmlInfo.Action;
            }
        }

        public DateTime BuildTime {
            get{
                return m_embeddexXmlInfo.BuildTime;
            }
        }

        public bool DataAvailable {
            get {
                return m_dataAvailable;
            }
        }

        public CalvaLor PluginManager {
            get{
                return m_pluginManager;
            }
        }
        
        public bool NeedPLugins {
            get {
                return m_needPlugins;
            }
        }
        
        /// <summary>
        /// Builds a new list on each read, holding the plugins whose status is OutOfDate or
        /// Undefined.
        /// </summary>
        public List<plugin> PluginsToDownload {
            get {
                List<plugin> ret = new List<plugin>();

                foreach (plugin pl in m_pluginsHolder) {
                    if (pl.Status == plugin.PluginStatus.OutOfDate || pl.Status == plugin.PluginStatus.Undefined) {
                        ret.Add(pl);
                    }
                } //Foreach-Plugin

                return ret;
            }
        }

        #endregion

        #region Private support FUNCTIONS
        /// <summary>
        /// PluginPing is used through static members, so Cancel, Busy and OnAction are shared by
        /// every handler instance. The thread gets up to one second to finish a busy ping and is
        /// interrupted only if it is still busy after that; DoPing is then unsubscribed.
        /// </summary>
        private void PingThreadStop() {
            if (m_pingThread != null) {
                if (m_pingThread.IsAlive) {
                    PluginPing.Cancel = true;
                    if (PluginPing.Busy){
                        if (! m_pingThread.Join(1000)) {
                            if (PluginPing.Busy) {
                                m_pingThread.Interrupt();
                            }
                        }
                    }

                    // The handler is removed only while the thread is alive; a thread that has
                    // already ended leaves the subscription in place.
                    PluginPing.OnAction -= new PluginPing.OnActionDelegate(DoPing);
                }
            }
        }

        private void PingThreadStart() {
            try {
                // Stopping first keeps this instance from running two ping threads or subscribing
                // DoPing twice.
                PingThreadStop();
                PluginPing.Cancel = false;
                m_pingThread = new Thread(new ThreadStart(PluginPing.StartAction));
                PluginPing.OnAction += new PluginPing.OnActionDelegate(DoPing);
                m_pingThread.Name = "PingThread";
                // As a background thread it does not keep the process alive at exit.
                m_pingThread.IsBackground = true;
                m_pingThread.Priority = ThreadPriority.Lowest;
                m_pingThread.Start();
                Thread.Sleep(5);
            } catch (Exception e) {
                WriteLog("Exception occurred starting PingThread");
                WriteLog(e);
            }

        }

        private void WriteLog(string Msg) {
            if (m_logWriter != null) { m_logWriter.Write(Msg); }
        }

        private void WriteLog(Exception e) {
            if (m_logWriter != null) { m_logWriter.Write(e, true, true); }
        }


        /// <summary>
        /// A message made only of whitespace clears the last error, and only a non-empty message is
        /// logged.
        /// </summary>
        private void SetLastError(string errorMsg, bool withLog) {
            if (errorMsg.Trim() != "") { m_lastError = errorMsg; }
            else { m_lastError = string.Empty; }

            if (withLog && m_lastError != string.Empty) { WriteLog(m_lastError); }
        }


        /// <summary>
        /// Every failure is thrown, and GetPlugins turns the exception into LastError. Returns true
        /// only when the XML lists at least one plugin.
        /// </summary>
        private bool ProcessPluginXml() {
            if (m_zalbenixXmlHandler == null) { throw new ArgumentNullException("No valid embedded XmlHandler available"); }
            if (!m_zalbenixXmlHandler.Loaded) { throw new ArgumentException("No valid embedded Zalbenix Xml available"); }
            if (!m_zalbenixXmlHandler.GetInfoData(out m_embeddexXmlInfo)) { throw new InvalidOperationException(m_zalbenixXmlHandler.LastError); }
            
            //Remove url from embeddex xml-info
            m_embeddexXmlInfo.Location = null;
            
            if (!m_zalbenixXmlHandler.GetPluginsRequired(out m_pluginsHolder)) { 
                throw new InvalidOperationException ("GetPluginsRequired() failed: " + m_zalbenixXmlHandler.LastError); 
            }

            return (m_pluginsHolder.Count > 0);
        }

        #endregion

        #region Public FUNCTIONS

        /// <summary>
        ///     Copies all Out of data or not loaded PluginZips from this PluginsHolder to the provided List
        /// </summary>
        /// <param name="pluginsList">"List of plugins. Duplicated will not be added</param>
        /// <param name="getAll">Copy all plugins regardless of their status</param>
        public int AddPluginsToDownload(List<plugin> pluginsList, bool getAll) {
            if (pluginsList == null) { return -1; }

            int added = 0;
            bool found = false;
            int ii = 0;

            foreach (plugin pl in m_pluginsHolder) {
                if (getAll || pl.Status == plugin.PluginStatus.OutOfDate || pl.Status == plugin.PluginStatus.Undefined) {

                    found = false;
                    for (ii = 0; ii < pluginsList.Count; ii++) {
                        found = pluginsList[ii].Name.ToLower() == pl.Name.ToLower();
                        if (found) { break; }
                    }

                    if (!found) {
                        pluginsList.Add(pl);
                        added++;
                    }
                }
            }

            return added;
        }


        /// <summary>
        /// Called by the ping thread via PluginPing.OnAction; it broadcasts "Ping" with a null
        /// argument array.
        /// </summary>
        public void DoPing() {
            if (Count > 0) { Invoke("*", "Ping", null); }
        }


        public bool PluginExists(string name) {
            return m_pluginsHolder.Exists(name);
        }

        public bool PluginExists(Guid guid) {
            return m_pluginsHolder.Exists(guid);
        }

        /// <summary>
        /// Returns false when either address is null, including before any successful GetPlugins.
        /// </summary>
        public bool IsXmlUri(Uri location) {
            if (m_currentDocLocation == null || location == null) { return false; }

            return m_currentDocLocation.Equals(location);
        }

        /// <summary>
        ///     Reset the ZalbenixPluginHandler entirely
        /// </summary>
        public void Reset() {
            m_needPlugins = false;
            m_dataAvailable = false;
            PingThreadStop();
            SetLastError(string.Empty, false);
        }

        /// <summary>
        /// The plugin fills retVal through the ref argument; it stays null on any failure before
        /// the call. Empty names throw, while a missing document or plugin only returns false with
        /// LastError set.
        /// </summary>
        public bool Invoke(mshtml.IHTMLDocument2 doc, string pluginName, string funcName, string param, int flag, out object retVal) {
            retVal = null;

            SetLastError(string.Empty, false);

            if (string.IsNullOrEmpty(pluginName) || string.IsNullOrEmpty(funcName)) { throw new ArgumentNullException("Empty parameter passed to Invoke()"); }

            if (!m_dataAvailable) {
                SetLastError(string.Format("Pluginhandler: No valid document available. Can't call {0} in {1}", funcName, pluginName), true);
                return false;
            }

            if ( !PluginExists(pluginName)) {
                SetLastError(string.Format("Pluginhandler: Plugin: {0} doesn't exist. Can't call {0}", pluginName), true);
                return false;
            }

            plugin currPlugin = m_pluginsHolder[pluginName];
            if ( !currPlugin.Invoke(doc, funcName, param, flag, ref retVal)) {
                SetLastError(currPlugin.LastError, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same checks as the retVal overload, but the arguments are passed through as an array and
        /// no result is returned.
        /// </summary>
        public bool Invoke(mshtml.IHTMLDocument2 doc, string pluginName, string funcName, params object[] input) {

            SetLastError(string.Empty, false);

            if (string.IsNullOrEmpty(pluginName) || string.IsNullOrEmpty(funcName)) { throw new ArgumentNullException("Empty parameter passed to Invoke()"); }

            if (!m_dataAvailable) {
                SetLastError(string.Format("Pluginhandler: No valid document available. Can't call {0} in {1}", funcName, pluginName), true);
                return false;
            }

            if (!PluginExists(pluginName)) {
                SetLastError(string.Format("Pluginhandler: Plugin: {0} doesn't exist. Can't call {0}", pluginName), true);
                return false;
            }

            plugin currPlugin = m_pluginsHolder[pluginName];
            if (!currPlugin.Invoke(doc, funcName, input)) {
                SetLastError(currPlugin.LastError, true);
                return false;
            }

            return true;

        }

        //plugin="*":   do not call this function with params.Length=0. Use the vararg version and omit it instead
        public bool Invoke(string pluginName, string funcName, params object[] input) {

            SetLastError(string.Empty, false);

            if (string.IsNullOrEmpty(pluginName) || string.IsNullOrEmpty(funcName)) { throw new ArgumentNullException("Empty parameter passed to Invoke()"); }

            if (m_pluginsHolder.Count == 0) {
                SetLastError(string.Format("Pluginhandler: Plugin: {0} doesn't exist. Can't call {1}", pluginName, funcName), true);
                return false;
            }

            int errors;
            // Only the exact string "*" broadcasts; a name such as "*x" is looked up as a plugin
            // name.
            if (pluginName[0] == '*' && pluginName.Length == 1) { //Broadcast for all available plugins
                errors = 0;
                // Every plugin is called even after a failure, and each outcome is logged. With
                // three plugins and one failure, LastError reads "1 of 3 broadcast calls failed"
                // and false is returned.
                foreach (plugin currPlugin in m_pluginsHolder) {
                    if (!currPlugin.Invoke(funcName, input)) {
                        errors++;
                        WriteLog(string.Format("Pluginhandler: Call {0} of {1} [failed] ({2})", funcName, pluginName, currPlugin.LastError));
                    } else {
                        WriteLog(string.Format("Pluginhandler: Call {0} of {1} [success]", funcName, pluginName));
                    }
                }

                if (errors > 0) {
                    SetLastError(string.Format("Pluginhandler: {0} of {1} broadcast calls failed", errors, m_pluginsHolder.Count), true);
                    return false;
                }

            } else { //The single plugin case
                if (!PluginExists(pluginName)) {
                    SetLastError(string.Format("Pluginhandler: Plugin: {0} doesn't exist. Can't call {0}", pluginName), true);
                    return false;
                }

                plugin currPlugin = m_pluginsHolder[pluginName];
                if (!currPlugin.Invoke(funcName, input)) {
                    SetLastError(currPlugin.LastError, true);
                    return false;
                }
            }

            return true;
        }

        //Process the embedded xml to get available plugins and also process url request plugins
        //Call this function if the complete url or the xml has changed
        public bool GetPlugins(string url) {
            // Reset runs first, so a failed call leaves DataAvailable false and any earlier ping
            // thread stopped.
            Reset();
            try {

                if (ProcessPluginXml()){
                    // An invalid url makes the Uri constructor throw; the catch below records it
                    // and the method returns false.
                    m_currentDocLocation = new Uri(url);
                    m_dataAvailable = true;
                    return true;
                } else {
                    SetLastError("No plugin defined in embedded xml", false);
                }

            } catch (Exception e) {
                WriteLog(e);
                SetLastError(e.Message, false);
            }

            return false;
        }

        /// <summary>
        /// Throws when GetPlugins has not succeeded. A failed reload is only recorded in LastError,
        /// and assignment continues with whatever plugins the manager has.
        /// </summary>
        public void AssignPlugins() {
            if (!m_dataAvailable) {
                SetLastError("No valid document. Can't process AssignPlugins()", true);
                throw new System.ArgumentException(m_lastError);
            }

            int index = -1;
            int ready = 0;
            int bad = 0;
            string errMsg = string.Empty;

            if (m_pluginManager.ReloadPlugin(false, ref errMsg)) {
                WriteLog("Success reloading plugin(s)");
            } else {
                SetLastError("Error reloading plugin(s): " + errMsg, true);
            }

            foreach (plugin pl in m_pluginsHolder) {
                // Each entry is matched by its Guid and version strings; index is negative when
                // the manager has no matching plugin, and the entry then gets no command target.
                index = m_pluginManager.GetPluginByGuidAndVersion(pl.Guid.ToString(), pl.Version.ToString());
                if (index >= 0) {
                    Rendazo.MetaPlugin.IRendazoMetaSystem currPlugin = m_pluginManager.GetPluginObjectByIndex(index);
                    if (currPlugin != null) {
                        pl.CommandTarget = currPlugin;
                    }
                }

                if (pl.Status != plugin.PluginStatus.Ready) {
                    bad++;
                    WriteLog(string.Format("- Plugin {0} version {1} not available or out of date", pl.Name, pl.VersionStr));
                } else {
                    ready++;
                    WriteLog(string.Format("- Plugin {0} version {1} or greater available.", pl.Name, pl.VersionStr));
                }
            }


            // With two Ready plugins and one that is not, NeedPLugins becomes true and the method
            // returns without starting the ping thread; PluginsToDownload then lists the entries
            // needing a download.
            if (bad > 0) {
                m_needPlugins = true;
                SetLastError(string.Format("Error assigning plugin(s): {0} plugins not available or out of date. Download required.", bad), false);
                return;
            }

            // The ping thread starts only when all plugins are Ready and KeepAlive is set.
            if (ready > 0 && m_keepAlive) { PingThreadStart(); }
        }

        /// <summary>
        ///     Unload the plugins. 
        /// </summary>
        /// <remarks>
        ///     WARNING: This will also dispose all plugins. Make sure you reset everything before and
        ///     call AssignPlugins to get valid plugins again.
        /// </remarks>
        public void UnassignPlugins() {

            // The manager unloads first, then each entry is disposed; the entries stay in the
            // holder.
            m_pluginManager.DoUnload();

            if (m_pluginsHolder != null && m_pluginsHolder.Count > 0) {
                plugin currPlugin;
                for (int i = 0; i < m_pluginsHolder.Count; i++) {
                    currPlugin = (plugin)m_pluginsHolder[i];
                    currPlugin.Dispose();
                    currPlugin = null;
                }
            }
        }

        /// <summary>
        /// Reads the secure string into a BSTR that is zeroed and freed in the finally block. Each
        /// character is XORed with a constant and truncated to a byte; the buffer is at least 128
        /// bytes, and length counts only the characters written, so a 10-character password gives a
        /// 128-byte buffer with length 10.
        /// </summary>
        public void InitPlugins(SecureString p) {

            //Get password and do a simple encode
            byte[] pass = null;
            int length = 0;
            IntPtr bstrPtr = Marshal.SecureStringToBSTR(p);

            try {
                string password = Marshal.PtrToStringBSTR(bstrPtr);
                pass = new byte[Math.Max(128, password.Length)];

                foreach (char chr in password) {
                    pass[length++] = (byte)(chr ^ 0x0F);
                }

            } finally {
                Marshal.ZeroFreeBSTR(bstrPtr);
            }

            if (Count > 0) {
                // The buffer and the count are passed as the two arguments of the broadcast "Init"
                // call.
                Invoke("*", "Init", new object[] { pass, length });
            }

        }

        public void UninitPlugins() {

            if (Count > 0) {
                // Passes two null arguments to the broadcast "UnInit" call.
                Invoke("*", "UnInit", new object[2]);
            }
        }

        public void CancelPlugins() {
            if (Count > 0) {
                Invoke("*", "Cancel");
            }
        }

        /// <summary>
        /// Returns 0 when the holder is null, so callers can test for plugins before any XML is
        /// processed.
        /// </summary>
        public int Count {
            get {
                if (m_pluginsHolder == null) { return 0; }
                return m_pluginsHolder.Count;
            }
        }


        #endregion

    }
}
