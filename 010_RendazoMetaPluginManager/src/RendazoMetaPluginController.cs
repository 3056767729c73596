/*
 * Loads plugin assemblies into a separate, shadow-copied AppDomain and lets the host call them by
 * index across that domain boundary. CalvaLor builds the domain and creates a LoaderClass inside
 * it. The LoaderClass scans a folder with a file mask and creates one plugin object per qualifying
 * assembly, holding them in a shared list. CalvaLor then wires each plugin's CallBack to its own
 * ManagerCallApplication event and answers lookup, invoke and metadata calls through that list.
 * The list must be loaded before these calls, and unload must run before the domain is replaced.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Security.Policy;

using Rendazo.MetaPlugin;

using mshtml;

namespace Rendazo.MetaPluginManager
{
    /// <summary>
    /// Zusammenfassung für MetaPluginManager.
    /// </summary>
    public class CalvaLor : MarshalByRefObject
    {
    
        /// <summary>
        /// Mask and folder read back from the loader after each LoadPlugin; ReloadPlugin reuses
        /// them, and while they are empty it fails with "Invalid parameters.".
        /// </summary>
        private string m_pluginMask = string.Empty;
        private string m_pluginPath = string.Empty;

        /// <summary>
        /// Proxy to the LoaderClass living in tempDomain; it is null whenever no domain is loaded.
        /// </summary>
        LoaderClass remoteLoader = null;
        private AppDomain tempDomain = null;

        /// <summary>
        /// Result of the most recent LoadPlugin: true only when at least one plugin object was
        /// created.
        /// </summary>
        private bool m_loadSuccess = false;
        
        //oberes Event für die Applikation
        public event PlugInManagerCallBack ManagerCallApplication;
       

        public CalvaLor() 
        {
        
        }            


        //vergleicht Versionsnummern
        private bool CompareVersionNumbers(string VersionNumberTest, string VersionNumberPlugin)
        {
            // Version parsing compares components numerically, so "1.2" against "1.10" gives 1.2
            // <= 1.10 and returns true; a null or malformed string makes the constructor throw.
            Version maxVersion = new Version(VersionNumberTest);
            Version actVersion = new Version(VersionNumberPlugin);

            // True means the plugin version meets or exceeds the required minimum.
            if (maxVersion <= actVersion)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #region public functions

        public bool StillLoaded(bool extendedTest)
        {
            bool retVar = false;

            try
            {
                // The basic test checks only that both the domain and the proxy exist.
                retVar = (tempDomain != null) && (remoteLoader != null);

                if (retVar)
                    if (extendedTest)
                    {

                        try
                        {
                            // The extended test also requires at least one plugin object; reading
                            // the list goes through the proxy, so a failure in that remote call is
                            // turned into false.
                            retVar = (remoteLoader.alRendazoObject != null && remoteLoader.alRendazoObject.Count>0);
                        }
                        catch(Exception e)
                        {
                            retVar = false;
                        }
                        

                       

                    }
            }
            catch (Exception e)
            {
            }

            return retVar;
        }

        /// <summary>
        /// Lädt die Plugins neu. Behält dabei die ausgeführten Einstellungen bei.
        /// </summary>
        public bool ReloadPlugin(bool forceUnload, ref string errorStr)
        {
            errorStr = string.Empty;
            
            // Any loaded domain is torn down first, so at most one plugin domain exists at a time.
            if (StillLoaded(false) || forceUnload)
            {
                DoUnload();
            }

             // Uses the folder and mask saved by the last load, so plugins are reloaded from the
             // same place.
             if (DoLoadPlugin(m_pluginPath, m_pluginMask, ref errorStr))
             {
                return true;
             }
           
             return false;
        }

        public bool DoLoadPlugin(string pluginPath, string pluginMask, ref string errorStr)
        {
            errorStr = string.Empty;
       
            // Empty path or mask is rejected here, so the loader's own defaults for empty values
            // are never reached through this method.
            if (pluginPath != string.Empty && pluginMask != string.Empty)
            {
                try
                {
                    if (LoadPlugin(pluginPath, pluginMask))
                    {
                        return true;
                    }
                    else
                    {
                        errorStr = "No compatible plugin found.";
                    }
                }
                catch (Exception e)
                {
                    // A failed load, such as a missing folder or a plugin whose constructor
                    // throws, leaves a half-built domain behind; DoUnload discards it.
                    errorStr = "Exception occurred loading plugins.\r\n" + e.Message;
                    DoUnload();      
                }                                

            }
            else
            {
                errorStr = "Invalid parameters.";            
            }

            return false;        
        }
        
        public void DoUnload()
        {
            // Exceptions from unloading are swallowed, so callers cannot tell whether the old
            // domain went away.
            if (StillLoaded(false))
            {
                try
                {                    
                    unload();
                }
                catch (Exception e)
                {
                }                                               
            }
       
        }


        public bool LoadPlugin(string pfad, string plugin)
        {
            m_loadSuccess = false;

            string temppath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "temp");
            AppDomainSetup ads = new AppDomainSetup();
            ads.ApplicationName = "LoaderClass";
            ads.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            // Example: with base directory C:\app\ the temp path is C:\app\temp, its directory
            // name is C:\app, and the text after the last separator gives a private bin path of
            // "app".
            ads.PrivateBinPath = Path.GetDirectoryName(temppath).Substring(Path.GetDirectoryName(temppath).LastIndexOf(Path.DirectorySeparatorChar) + 1);
            ads.CachePath = Path.Combine(temppath, "cache");
            ads.ShadowCopyFiles = "true";
            ads.ShadowCopyDirectories = Path.Combine(temppath, "cache");
            // The previous domain is unloaded before the new one is created; without this its
            // plugins and handlers would remain alive with no reference left.
            DoUnload();
            tempDomain = AppDomain.CreateDomain("LoaderClass", null, ads);
            tempDomain.SetupInformation.PrivateBinPath = Path.GetDirectoryName(temppath + "temp\\").Substring(Path.GetDirectoryName(temppath).LastIndexOf(Path.DirectorySeparatorChar) + 1);
            tempDomain.SetupInformation.CachePath = Path.Combine(temppath + "temp\\", "cache" + Path.DirectorySeparatorChar);
            tempDomain.SetupInformation.ShadowCopyFiles = "true";
            tempDomain.SetupInformation.ShadowCopyDirectories = temppath;
            // The loader type is resolved by assembly name "CalvaLor" inside the new domain, so
            // that assembly must be found under the domain's ApplicationBase or private bin path.
            // The returned object is a proxy; every access to alRendazoObject crosses the domain
            // boundary.
            remoteLoader = (LoaderClass)tempDomain.CreateInstanceAndUnwrap("CalvaLor", "Rendazo.MetaPluginManager.LoaderClass");
            // Scans the folder and creates the plugin objects inside the new domain; exceptions
            // from the scan propagate to DoLoadPlugin's handler.
            remoteLoader.LoaderClassTest(pfad, plugin);            
            

            // Plugins initialisieren
            if (remoteLoader.alRendazoObject.Count > 0)
            {
                // Callbacks der Plugin-Objekte anmelden
                for (int z = 0; z < remoteLoader.alRendazoObject.Count; z++)
                {
                    (remoteLoader.alRendazoObject[z] as IRendazoMetaSystem).CallBack += new PlugInManagerCallBack(RendazoPluginCallBack);
                }
            }

            // Success requires at least one plugin; an empty folder leaves the domain loaded but
            // reports false.
            m_loadSuccess = (remoteLoader != null && remoteLoader.alRendazoObject.Count > 0);

            // The loader stores the path and mask after replacing empty values with its defaults,
            // so these reflect what was actually scanned.
            m_pluginMask = remoteLoader.PluginMask;
            m_pluginPath = remoteLoader.PluginPath;
            

            return m_loadSuccess;
        }

        /// <summary>
        /// Weiterleitung aus AppDomain nach Managergültigkeit
        /// </summary>
        private void RendazoPluginCallBack(object aObject, string Message)
        {
            // Runs for every CallBack raised by a plugin in the loader domain; nothing happens
            // when the application has no subscriber.
            if (ManagerCallApplication != null)
                ManagerCallApplication(aObject, Message);
        }


        /// <summary>
        /// Free Objects from Plugins
        /// </summary>
        public void unload()
        {

            // Nothing happens unless both the domain and the proxy exist.
            if (StillLoaded(false))
            {
                try
                {

                    // Freigeben der Plugin Objekte
                    if (remoteLoader != null)
                    {
                        // Handlers are removed with new delegate instances; this matches the
                        // earlier subscriptions because delegates compare equal by target and
                        // method.
                        for (int z = 0; z < remoteLoader.alRendazoObject.Count; z++)
                        {
                            (remoteLoader.alRendazoObject[z] as IRendazoMetaSystem).CallBack -= new PlugInManagerCallBack(RendazoPluginCallBack);
                        }

                        remoteLoader = null;
                    }
                }
                finally
                {
                    // The finally block unloads the domain even when removing a handler throws, so
                    // the plugin assemblies are always released once this point is reached.
                    if (tempDomain != null)
                    {
                        AppDomain.Unload(tempDomain);
                        tempDomain = null;
                    }
                }
            }
        }



        /// <summary>
        /// Ermittlung des geladenen Plugins anhand von Guid und Mindestversion
        /// gibt den Index des Plugins zurück, wenn es gefunden wurde und die Version ausreicht
        /// gibt -1 wenn kein passendes Plugin geladen wurde
        /// </summary>
        /// <param name="sUniqueGuid">Guid des Plugins</param>
        /// <param name="Version">Mindestversion</param>
        public int GetPluginByGuidAndVersion(string sUniqueGuid, string Version)
        {
            // Returns -1 when nothing is loaded instead of touching a null proxy.
            if (!StillLoaded(false))
            {
                return -1;
            }
            
            for (int i = 0; i < remoteLoader.alRendazoObject.Count; i++)
            {
                // Only the first entry whose GUID string matches exactly, including case, is
                // considered.
                if ((remoteLoader.alRendazoObject[i] != null) && ((remoteLoader.alRendazoObject[i] as IRendazoMetaSystem).UniqueGuid == sUniqueGuid))
                {
                    if ( CompareVersionNumbers(Version ,((remoteLoader.alRendazoObject[i] as IRendazoMetaSystem).ModulVersion)) )
                    {
                        return i;
                    }
                    else
                    {
                        // A too-old version ends the search, so a later entry with the same GUID
                        // is never checked; e.g. minimum "2.0" with plugin "1.5" gives -1.
                        return -1;
                    }
                }                
            }

            return -1;

        }

      

        /// <summary>
        /// Aufruf einer Methode ohne Rückgabewert
        /// </summary>
        /// <param name="nWert">Nummer des Plugins</param>
        /// <param name="doc">MSHTML Dokument</param>
        /// <param name="funcName">Funktionsname</param>
        /// <param name="input">Parameter</param>
        public bool Invoke(int nWert, IHTMLDocument doc, string funcName, params object[] input)
        {
            // Returns false when no plugin domain is loaded.
            if (!StillLoaded(false))
            {
                return false;
            }

            // The && operators short-circuit, so an out-of-range index returns false without
            // calling any plugin.
            return (
                        ((nWert >= 0) && (nWert < remoteLoader.alRendazoObject.Count) && remoteLoader.alRendazoObject.Count > 0)
                        && ((remoteLoader.alRendazoObject[nWert] as IRendazoMetaSystem).Invoke(doc, funcName, input))
                   );
        }


        /// <summary>
        /// Aufruf einer Methode mit Rückgabewert
        /// </summary>
        /// <param name="nWert">Nummer des Plugins</param>
        /// <param name="doc">MSHTML Dokument</param>
        /// <param name="funcName">Funktionsname</param>
        /// <param name="param">Parameter (Wird cast der entsprechenden Funktion zugeordnet)</param>
        /// <param name="flag">Flag intern für evaluations</param>
        /// <param name="retVal">return value in object</param>
        /// <returns>Erfolg</returns>
        public bool Invoke(int nWert, IHTMLDocument doc, string funcName, string param, int flag, out object retVal)
        {
            // retVal must be assigned on every path; the failure paths set it to null.
            if (!StillLoaded(false))
            {
                retVal = null;
                return false;
            }

            if ((nWert >= 0) && (nWert < remoteLoader.alRendazoObject.Count) && remoteLoader.alRendazoObject.Count > 0)
            {

                // The plugin decides the return value and fills retVal itself; this method only
                // checks the index.
                return (remoteLoader.alRendazoObject[nWert] as IRendazoMetaSystem).Invoke(doc, funcName, param, flag, out retVal);

            }
            else
            {
                retVal = null;
                return false;
            }
        }

        /// <summary>
        /// Aufruf einer Methode ohne Rückgabewert außerhalb der Browserumgebung
        /// </summary>
        /// <param name="nWert">Nummer des Plugins</param>
        /// <param name="funcName">Funktionsname</param>
        /// <param name="input">Parameter</param>
        public bool Invoke(int nWert, string funcName, params object[] input)
        {
            
            // This overload omits the HTML document, so it suits calls made outside the browser
            // environment.
            if (!StillLoaded(false))
            {
                return false;
            }
            // Same index guard as the document-based overload.
            return (
                        (nWert >= 0) && (nWert < remoteLoader.alRendazoObject.Count) && remoteLoader.alRendazoObject.Count > 0
                        && (remoteLoader.alRendazoObject[nWert] as IRendazoMetaSystem).Invoke(funcName, input)
                    );
        }

        /// <summary>
        /// Gibt die ermittelte Versionsnummer eines Plugins wieder
        /// </summary>
        public string ModulVersion(int nWert)
        {
            // An unloaded domain yields an empty string, the same result as an invalid index.
            if (!StillLoaded(false))
            {
                return string.Empty;
            }

            // Callers cannot tell an invalid index from a plugin whose version string is empty.
            if ((nWert >= 0) && (nWert < remoteLoader.alRendazoObject.Count) && remoteLoader.alRendazoObject.Count > 0)
            {
                return (remoteLoader.alRendazoObject[nWert] as IRendazoMetaSystem).ModulVersion;
            }
            else
            {
                return "";
            }
        }
        
        /// <summary>
        /// Gibt die ermittelte Guid eines Plugins wieder
        /// </summary>
        public string UniqueGuid(int nWert)
        {
            // An empty string signals that no domain is loaded, the index is invalid, or the
            // plugin GUID is empty.
            if (!StillLoaded(false))
            {
                return string.Empty;
            }

            if ((nWert >= 0) && (nWert < remoteLoader.alRendazoObject.Count) && remoteLoader.alRendazoObject.Count > 0)
            {
                return (remoteLoader.alRendazoObject[nWert] as IRendazoMetaSystem).UniqueGuid;
            }
            else
            {
                return "";
            }
        }
        
        /// <summary>
        /// Gibt den ermittelten Modulnamen eines Plugins wieder
        /// </summary>
        public string ModulName(int nWert)
        {
            // Returns an empty string when no plugin domain is loaded.
            if (!StillLoaded(false))
            {
                return string.Empty;
            }

            // Reads the module name of the plugin at this index through the cross-domain proxy.
            if ((nWert >= 0) && (nWert < remoteLoader.alRendazoObject.Count) && remoteLoader.alRendazoObject.Count > 0)
            {
                return (remoteLoader.alRendazoObject[nWert] as IRendazoMetaSystem).ModulName;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Gibt den ermittelten LastError des Plugins wieder
        /// </summary>
        public string LastError(int nWert)
        {
            // Returns an empty string when no plugin domain is loaded.
            if (!StillLoaded(false))
            {
                return string.Empty;
            }

            if ((nWert >= 0) && (nWert < remoteLoader.alRendazoObject.Count) && remoteLoader.alRendazoObject.Count > 0)
            {
                // Returns the error text as kept by the plugin itself.
                return (remoteLoader.alRendazoObject[nWert] as IRendazoMetaSystem).LastError;
            }
            else
            {
                return "";
            }
        }


        /// <summary>
        /// Unlike the other accessors there is no load or range check; a null proxy or a bad index
        /// raises an exception that reaches the caller.
        /// </summary>
        public IRendazoMetaSystem GetPluginObjectByIndex(int nIndex)
        {
            try
            {
                return (IRendazoMetaSystem)remoteLoader.alRendazoObject[nIndex];
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion


    }


	//Ladeclass in Temporaereres Appdomain
    public class LoaderClass  : MarshalByRefObject
	{
        /// <summary>
        /// Holds only the most recently loaded assembly; each file in the scan overwrites it.
        /// </summary>
        private Assembly Asm;
        
        /// <summary>
        /// Filled in file order; the index into this list is the plugin number used by all
        /// accessors of CalvaLor.
        /// </summary>
        public ArrayList alRendazoObject = new ArrayList();

        
        /// <summary>
        /// Defaults that PluginMask and PluginPath report until LoaderClassTest has run.
        /// </summary>
        private string m_pluginMask = "*.dll";
        private string m_pluginPath = AppDomain.CurrentDomain.BaseDirectory;

		public LoaderClass()
		{

		}


        /// <summary>
        /// Runs inside the loader domain, so the assemblies it loads are released when that domain
        /// is unloaded.
        /// </summary>
        public void LoaderClassTest(string path, string RendazoPluginExtension)
        {
            // RendazoMetaSystem-Assemblies zusammentragen
            if (path == string.Empty)
            {
                path = AppDomain.CurrentDomain.BaseDirectory;
            }

            if (RendazoPluginExtension == "")
            {
                RendazoPluginExtension = "*.dll";
            }

            m_pluginPath = path;
            m_pluginMask = RendazoPluginExtension;
                   

            // A missing or invalid folder makes this call throw, which ends the whole scan.
            string[] PlugIns = Directory.GetFiles(path, RendazoPluginExtension);

            foreach (string FileName in PlugIns)
            {

                Type[] asmTypes;
                try
                {
                    // Files that cannot be loaded or cannot list their types are skipped, so one
                    // bad file does not stop the scan.
                    Asm = Assembly.LoadFrom(FileName);

                    asmTypes = Asm.GetExportedTypes();
                }
                catch (Exception)
                {
                    continue;
                }

                // Reset for each file; it records whether the current type implements
                // IRendazoMetaSystem.
                bool foundFirstType = false;

                foreach (Type classType in asmTypes)
                {
                    if ((classType.BaseType != null))
                    {


                        // Only the direct base type is compared, by full name, so a class two
                        // levels below that base is not found.
                        if (classType.BaseType.FullName == "Rendazo.Plugin.BasePlugin")
                        {
                            foundFirstType = typeof(IRendazoMetaSystem).IsAssignableFrom(classType);

                            if (foundFirstType)
                                if (!classType.IsAbstract)
                                {
                                     object bufferObj = new object();

                                     // Needs a public parameterless constructor; an exception here
                                     // is not caught and aborts the remaining files.
                                     bufferObj = Activator.CreateInstance(classType);
                                     alRendazoObject.Add(bufferObj);
                                     // Stops after the first created object, so each assembly
                                     // contributes at most one plugin.
                                     break;

                                }
                        }
                    }

                }//foreach (Type classType in asmTypes)

            }// foreach (string FileName in PlugIns)
        }

        public string PluginPath
        {
            // Folder actually scanned, after an empty argument was replaced by the domain's base
            // directory.
            get { return m_pluginPath; }
        }

        public string PluginMask
        {
            // Mask actually used, after an empty argument was replaced by "*.dll".
            get { return m_pluginMask; }
        }


    }


}
