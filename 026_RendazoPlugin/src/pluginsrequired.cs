using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Rendazo.Plugin
{
    /// <summary>
    /// Container for the required plugins that can be loaded by a PluginManager.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/schema/plugins")]
    [System.Xml.Serialization.XmlRootAttribute("pluginsrequired", Namespace="http://www.vendor.example/schema/plugins", IsNullable=false)]
    public class PluginsRequired : System.Collections.Generic.List<plugin>, IDisposable
    {
        private bool m_alreadyDisposed;

        /// <summary>
        /// parameterless constructor
        /// </summary>
        public PluginsRequired()
        {
            
        }//Constructor
        
        /// <summary>
        /// destructor
        /// </summary>
        ~PluginsRequired()
        {
            Dispose();
        }
        
        /// <summary>
        /// frees all resources
        /// </summary>
        public void Purge()
        {
            // release resources of all unreleased plugins
            //
            foreach (plugin p in this)
                p.Dispose();
            
            // empty Collection
            this.Clear();
        }//Purge
        
        /// <summary>
		///   create new plugin from attributes and plugin to the list
		/// </summary>
		/// <param name="name"></param>
		/// <param name="version"></param>
		/// <param name="guid"></param>
		/// <param name="publickeyToken"></param>
        public void Add(string name, string version, string guid, string publickeyToken, System.Collections.Generic.List<
            System.Uri> downloadPaths)
        {   
            // Each argument is parsed here, so a malformed version or guid throws before anything
            // is added.
            int tokenlength = 0;
            byte[] ptoken = HexEncoding.GetBytes(publickeyToken, ref tokenlength);            
            // The id is the count before insertion. Example: adding to a list of 3 gives id 3.
            // After a removal, ids can repeat.
            plugin p = new plugin(this.Count, name, new Version(version), 
                new System.Guid(guid), ptoken, downloadPaths);
            base.Add(p);
        }
        
        /// <summary>
        ///   create new plugin from parameters and plugin to the list
        /// </summary>
        /// <param name="name"></param>
		/// <param name="version"></param>
		/// <param name="guid"></param>
		/// <param name="publickeyToken"></param>
        public void Add(string name, System.Version version, System.Guid guid,
            byte[] publickeyToken, System.Collections.Generic.List<
            System.Uri> downloadPaths)
        {
            // Same id rule as the string overload. The inherited Add(plugin) is still callable and
            // keeps the item's own Id.
            plugin p = new plugin(this.Count, name, version, guid, publickeyToken, downloadPaths);
            base.Add(p);
        } //Add
        
        /// <summary>
        /// find a required plugin
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public plugin this[string name]
        {            
            get
            {
                // Only the search key is trimmed, and stored names are compared as they are. The
                // first match wins when names repeat, and name must not be null.
                foreach (plugin info in this)
                    if (info.Name.Equals(name.Trim(), System.StringComparison.CurrentCultureIgnoreCase))
                        return info;

                // Returns null rather than throwing when nothing matches.
                return null;
            }
        } //this (Property)
        
        public plugin this[Guid guid]
        {
            get
            {
                
                // With duplicate guids, the first entry in list order is returned.
                foreach (plugin info in this)
                {
                    if (info.Guid.Equals(guid)) 
                    {
                       return info;
                    }
                }
                return null;
        }
        
        } //this (Property)
        
        /// <summary>
        ///   return tru if info exists in collection 
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public bool Exists(Guid guid)
        {
            plugin p;

                p = this[guid];
          
            return p != null;

        } //Exists
        
        /// <summary>
		///   return true if info exists in collection 
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public bool Exists(string name)
		{
			plugin p = this[name];

			return p != null;

		} // Exists
        
        #region implement IDisposable
        /// <summary>
        /// Frees all resources of this object if not done already
        /// </summary>
        public void Dispose()
        {
            if(!m_alreadyDisposed)
            {
                // Disposes every descriptor and empties the list; a second call does nothing.
                Purge();
                m_alreadyDisposed = true;
                
                // tell GC to not destroy the object again
                GC.SuppressFinalize(this);
            }
        }
        #endregion

        
    }
}
