using System;
using System.Linq;
using System.Xml.Serialization;

using Rendazo.MetaPlugin;
using mshtml;
using Rendazo.LorleVan;

namespace Rendazo.Plugin
{

	/// <summary>
	/// Containes infos about a plugin that can be loaded by the PluginManager.
	/// </summary>
	[Serializable]
    [System.Xml.Serialization.XmlRootAttribute("plugin", Namespace="http://www.vendor.example/schema/plugins", IsNullable=false)]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/schema/plugins")]
    public class plugin : IDisposable
    {
            /// <summary>
            /// Gets the current state of the plugin
            /// </summary>
            ///
            public enum PluginStatus
            {
                /// <summary>
                /// Undefined holds until a command target is assigned; Unassigned follows an
                /// assignment of null.
                /// </summary>
                Undefined = 0,
                Unassigned = 1,
                OutOfDate = 2,
                Ready = 3
            }

        protected bool m_alreadyDisposed = false;
        
        #region Privat fields

        /// <summary>
        /// a unique id
        /// </summary>
        protected int m_id = -1;
        
        /// <summary>
        /// name of the plugin
        /// </summary>
        protected string m_name = string.Empty;
        
		/// <summary>
		/// last occurd error
		/// </summary>
		protected string m_lastError = string.Empty;
        
        protected Guid m_guid;
        
        /// <summary>
        /// download paths for the plugin
        /// </summary>
        protected Downloads m_downloadPaths = new Downloads();
        
        /// <summary>
		///   current status
		/// </summary>
		protected PluginStatus m_status;
        
        /// <summary>
        /// command target 
        /// </summary>
        protected IRendazoMetaSystem  m_commandTarget;
        
        /// <summary>
        /// RequestInfo event handler
        /// </summary>
        protected PlugInManagerCallBack m_pluginManagerCallback;
        
        /// <summary>
        /// plugin version
        /// </summary>
        protected System.Version m_version = new Version();
        
        /// <summary>
        /// Public Key Token
        /// </summary>
        protected byte[] m_publiKeyToken = new byte[8];

        #endregion

        #region Public Methods

        /// <summary>
        /// Init constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="version"></param>
        /// <param name="publicKeyToken"></param>
        public plugin(int id, string name, System.Version version, System.Guid guid,
			byte[] publickeyToken, System.Collections.Generic.List<
            System.Uri> downloadPaths)
		{
            // Only null and empty names are rejected; a name made of spaces passes.
            if( name == null || name == string.Empty )
                throw new ArgumentException("Plugin name expected", "name");

            //actualize 
			m_id = id;
            m_name = name;
			m_version = version;
            m_guid = guid;
            m_publiKeyToken = publickeyToken; 
            m_downloadPaths.DownloadUris = downloadPaths;
            
			// create event handler
			m_pluginManagerCallback 
				= new PlugInManagerCallBack(PlugInManagerCallBackHandler);
                
		} //Constructor
        
        /// <summary>
        /// parameterless contructor for serializing
        /// </summary>
        public plugin() 
        {
        } //Constructor
        
        /// <summary>
        /// destructor
        /// </summary>
        ~plugin()
        {
            Dispose();
        } //Destructor
        
        #endregion
        
        #region implement IDisposable
        /// <summary>
        /// Frees all resources of this object if not done already
        /// </summary>
        public void Dispose()
        {
            if(!m_alreadyDisposed)
            {
                // The status is left as it was, so a disposed descriptor can still report Ready
                // with no target.
                m_commandTarget = null;
                m_pluginManagerCallback = null;
                m_alreadyDisposed = true;

                // tell GC to not destroy the object again
                GC.SuppressFinalize(this);
            }
        }
        #endregion


        #region Protected Methods
        
        /// <summary>
		///   reset LastError
		/// </summary>
		/// <param name="errorMsg"></param>
		protected void SetLastError(string errorMsg)
		{
			// errorMsg must not be null. Whitespace-only text clears the error.
			if (errorMsg.Trim() != String.Empty)
			{
				m_lastError = errorMsg;
			}
			else
			{
				m_lastError = "";
			}
		}
        
        /// <summary>
		///   CallBackHandler for plugin-comunication
		/// </summary>
		/// <param name="aObject">calling plugin</param>
		/// <param name="Message">message string</param>
		protected void PlugInManagerCallBackHandler(object aObject, string Message)
		{
        }
        
        /// <summary>
        /// if target is changee, event handler removed and added again
        /// </summary>
        /// <param name="commandTarget"></param>
        protected void SetCommandTarget(IRendazoMetaSystem commandTarget)
        {

            // event handler removed
            //
            if (m_commandTarget != null)
            {
                // Unsubscribing before replacing keeps an old target from calling back into this
                // descriptor.
                m_commandTarget.CallBack -= m_pluginManagerCallback;
                m_commandTarget = null;
            }
            
            //store
            m_commandTarget = commandTarget;

            // check Version !!
            //
            if (commandTarget != null)
            {
                // ModulVersion must parse as a System.Version string, or this throws with the new
                // target already stored and the status unchanged.
                System.Version newVersion = new System.Version(commandTarget.ModulVersion); 
                if( newVersion.CompareTo(m_version) < 0 ) // plugin is outofdate
                {
                    // An outdated target stays stored but gets no subscription, and Invoke refuses
                    // it.
                    m_status = PluginStatus.OutOfDate;
                }
                else // OK
                {
                    // event handler added
                    m_commandTarget.CallBack += m_pluginManagerCallback;
				    // Only a Ready target gets the callback. Descriptors built through the
				    // parameterless constructor have no callback delegate, so a null handler is
				    // added.
				    m_status = PluginStatus.Ready;
                }
            }
            else
            {
                m_status = PluginStatus.Unassigned;
            }

        }

        #endregion

        #region Overrides

        /// <summary>
        /// compares two instances
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            plugin p = obj as plugin;

            if (p == null)
                return false;
            else
            {
                // Names compare case-insensitively in the current culture; version and guid must
                // match exactly.
                return (
                    // name
                    this.m_name.Equals(p.m_name, StringComparison.CurrentCultureIgnoreCase)
                    &&
                    // version
                    m_version.Equals(p.m_version)
                    &&
                    // guid
                    m_guid.Equals(p.m_guid)
                    &&
                    // publickeytoken
                    TokensEqual(m_publiKeyToken, p.m_publiKeyToken)
                    );
            }
        }



        /// <summary>
        /// compares two instances
        /// </summary>
        public bool Equals(plugin pluginToCompare)
        {
            // pluginToCompare must not be null.
            return (
                // name
                this.m_name.Equals(pluginToCompare.m_name, StringComparison.CurrentCultureIgnoreCase) &&
                // version
                m_version.Equals(pluginToCompare.m_version) &&
                // guid
                m_guid.Equals(pluginToCompare.m_guid) &&
                // publickeytoken
                TokensEqual(m_publiKeyToken, pluginToCompare.m_publiKeyToken)
                );
        }

        /// <summary>
        /// compares two tokens byte by byte
        /// </summary>
        private static bool TokensEqual(byte[] a, byte[] b)
        {
            if (a == null || b == null)
                return a == b;
            return a.SequenceEqual(b);
        }

        /// <summary>
        /// returns hash code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            int hash = m_guid.GetHashCode();
            if (m_name != null)
                hash ^= StringComparer.CurrentCultureIgnoreCase.GetHashCode(m_name);
            if (m_version != null)
                hash ^= m_version.GetHashCode();
            return hash;
        }
        #endregion

    #region Public Methods

    /// <summary>
		///   DoWork function of the connector. Call this function to execute the specified plugin.
		///   If you call this function, you should be sure that your plugin is in a valid state. You
		///   can check it in checking the m_Status Attribut.
		///   If an error occurs during the plugin execution, you will just get a return-value of false
		///   and you can check the message in m_lastError.
		///   If the plugin is already busy, false will be returned with m_LastError = "Plugin busy ..."
		/// </summary>
		/// <param name="funcName">name of the plugin function to call</param>
		/// <returns>true = success, false = error</returns>
		public virtual bool Invoke(IHTMLDocument doc, string funcName, string param, int flag, ref object retVal)
		{
			if (m_status != PluginStatus.Ready)
			{
				SetLastError("PluginInfo: invalid status: " + Enum.GetName(
					typeof(PluginStatus), m_status));
				return false;
			}

			// Needed even when the status is Ready, because Dispose clears the target but leaves
			// the status.
			if (m_commandTarget == null)
			{
				SetLastError("PluginInfo: no command target");
				return false;
			}

			// Only this overload checks the target's Busy flag; the other two call through
			// regardless.
			if (!m_commandTarget.Busy)
			{
				// On failure the target's out value is still copied into retVal.
				if (!m_commandTarget.Invoke(doc, funcName, param, flag, out retVal))
				{
					// The target's error text replaces this descriptor's, and a blank text clears
					// it.
					SetLastError(m_commandTarget.LastError);
					return false;
				}
			}
			else
			{
				SetLastError(String.Format("Plugin Busy can't call {0}", funcName));
				return false;
			}

			return true;
		}


        public virtual bool Invoke(IHTMLDocument doc, string funcName, params object[] input)
        {
            if (m_status != PluginStatus.Ready)
            {
                SetLastError("PluginInfo: invalid status: " + Enum.GetName(
                    typeof(PluginStatus), m_status));
                return false;
            }

            if (m_commandTarget == null)
            {
                SetLastError("PluginInfo: no command target");
                return false;
            }

            {
                if (!m_commandTarget.Invoke(doc, funcName, input))
                {
                    SetLastError(m_commandTarget.LastError);
                    return false;
                }
            }
            
            return true;
        }

        public virtual bool Invoke(string funcName, params object[] input)
        {
            if (m_status != PluginStatus.Ready)
            {
                SetLastError("PluginInfo: invalid status: " + Enum.GetName(
                    typeof(PluginStatus), m_status));
                return false;
            }

            if (m_commandTarget == null)
            {
                SetLastError("PluginInfo: no command target");
                return false;
            }

            {
                if (!m_commandTarget.Invoke(funcName, input))
                {
                    SetLastError(m_commandTarget.LastError);
                    return false;
                }
            }
            
            return true;
        }
        #endregion

        #region "getter/setter functions"
        /// <summary>
        ///     Returns the lastError message
        /// </summary>
        [XmlIgnoreAttribute()]
        public string LastError
        {
            get { return m_lastError; }
        }

        /// <summary>
        ///   returns a reference to the loaded plugin
        /// </summary>
        [XmlIgnoreAttribute()]
        public virtual IRendazoMetaSystem CommandTarget
        {
            get { return m_commandTarget; }
            set { SetCommandTarget(value); }
        }

        /// <summary>
        ///   return the current status
        /// </summary>
        [XmlIgnoreAttribute()]
        public PluginStatus Status
        {
            get { return m_status; }
        }

        /// <summary>
        ///   return the true if the plugin is ready
        /// </summary>
        [XmlIgnoreAttribute()]
        public bool Ready
        {
            get { return m_status == PluginStatus.Ready; }
        }

		/// <summary>
		///   return or set the Id
		/// </summary>
        [XmlAttributeAttribute("id")]
		public int Id
		{
			// Add in PluginsRequired assigns the list position at insertion time.
			get { return m_id; }
			set { m_id = value; }
		}
        
        /// <summary>
        /// The raw bytes are not written to XML; PublicKeyTokenString carries them as hex text.
        /// </summary>
        [XmlIgnoreAttribute()]
        public byte[] PublicKeyToken
        {
            get { return m_publiKeyToken; }
            set { m_publiKeyToken = value; }
        } //PublicKeyToken (Property)
        
        [System.Xml.Serialization.XmlElementAttribute("publickeytoken")]
        public string PublicKeyTokenString
        {
            get 
            {
                string publicKeyHexString = HexEncoding.ToString(m_publiKeyToken);
                return publicKeyHexString;
            }
            set
            {
                int hexLen = 0;
                // The length returned through hexLen is not used; the token is whatever
                // HexEncoding.GetBytes returns.
                byte[] publicKeyToken = HexEncoding.GetBytes(value, ref hexLen);
                m_publiKeyToken = publicKeyToken;
            }
        }
        
        /// <summary>
        ///   return or set the guid
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("guid")]
        public System.Guid Guid
        {
            get { return m_guid; }
            set { m_guid = value; }
        }

        /// <summary>
		///   return or set the name
		/// </summary>
        [System.Xml.Serialization.XmlElementAttribute("name")]
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}
        
        /// <summary>
        ///   return or set the Version
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Version Version
        {
            // System.Version has only read-only properties, so it goes to XML as its string form
            // through VersionStr.
            get { return m_version; }
            set { m_version = value; }
        } //Version (Property)
        
        [System.Xml.Serialization.XmlElementAttribute("version")]
        public string VersionStr
        {
            get { return m_version.ToString(); }
            // Throws on a malformed version string while the XML is read.
            set { m_version = new Version(value); }
        }
        
        /// <summary>
        ///   Contains the Download URI's
        /// </summary> 
       [System.Xml.Serialization.XmlElementAttribute("download")]
        public Downloads DownloadPaths
        {
            get { return m_downloadPaths; }
            set { m_downloadPaths = value; }
			
		} // DownloadPaths (Property)

    #endregion


	}
}
