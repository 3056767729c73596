using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

using Rendazo.MetaPlugin;
using Rendazo.LansaLin;


namespace Rendazo.Plugin
{
    /// <summary>
    /// Abstract base for plugins. It derives from MarshalByRefObject so the host can hold it
    /// through a proxy from another AppDomain. Public functions of a derived class are reached by
    /// name through Invoke.
    /// </summary>
    public abstract class BasePlugin : System.MarshalByRefObject, Rendazo.MetaPlugin.IRendazoMetaSystem, IDisposable
    {
        protected LogWriter m_logWriter;
        
        protected string m_moduleName = string.Empty;
        protected string m_fullName = string.Empty;
        protected string m_lastError = string.Empty;
        protected string m_location = string.Empty;
        protected string m_userName = string.Empty;
        protected string m_machineName = string.Empty;
        protected string m_domainName = string.Empty;
        
        protected bool m_busy;
        protected bool m_doLog;
        protected Guid m_guid = Guid.Empty;
        protected Version m_version;

        protected bool m_alreadyDisposed = false;

        protected mshtml.HTMLDocument m_htmldoc;
      
        /// <summary>
        /// Leaves the log writer and version unset. Init, Invoke, ModulVersion and SetLastError
        /// with non-blank text need the guid constructor to have run.
        /// </summary>
        public BasePlugin()
        {
        }

        public BasePlugin(string strGuid)
        {
            // Throws on a null or malformed guid string before any other field is set.
            m_guid = new Guid(strGuid);
            // Module name and version come from the derived plugin's assembly. Full name and
            // location below come from the assembly that holds BasePlugin, so the two differ when
            // a plugin lives in its own assembly.
            m_moduleName = GetType().Assembly.GetName().Name;
            m_fullName = Assembly.GetExecutingAssembly().FullName;
            m_version = GetType().Assembly.GetName().Version;
            m_location = Assembly.GetExecutingAssembly().CodeBase;
            m_logWriter = new LogWriter();

            ZalbenixHelper.GetUserInfo(out m_machineName, out m_userName,out m_domainName, true);
        } 

        ~BasePlugin()
        {
            Dispose();
        }

        /// <summary>
        /// Only marks the object as disposed and releases nothing; a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (!m_alreadyDisposed)
            {
                m_alreadyDisposed = true;
                GC.SuppressFinalize(this);
            }
        }
        
        protected System.Security.SecureString m_passwordSecure;
        
        /// <summary>
        /// Returns the location of the assembly
        /// </summary>
        public string Location
        {
            get { return m_location; }
        }

        /// <summary>
        ///   Return the LastError Message
        /// </summary>
        public virtual string LastError
        {
            get { return m_lastError; }
        }
        
        /// <summary>
        ///   Returns the ModulName
        /// </summary>
        public virtual string ModulName
        {
            get { return m_moduleName; }
        }
        
        /// <summary>
        ///   Returns True or False if the Busy status ist set
        /// </summary>
        public virtual bool Busy
        {
            get { return m_busy; }
        }
        
        /// <summary>
        ///   Implement CallBack-Mechanism
        /// </summary>
        private Rendazo.MetaPlugin.PlugInManagerCallBack m_callBack;

        /// <summary>
        ///   Event for declare a calleback handler
        /// </summary>
        public event Rendazo.MetaPlugin.PlugInManagerCallBack CallBack
        {
            // Synchronized locks on this instance, so concurrent add and remove calls cannot lose
            // each other's handlers.
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                this.m_callBack = (Rendazo.MetaPlugin.PlugInManagerCallBack)System.Delegate.Combine(
                                  this.m_callBack, value);
                
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_callBack = (Rendazo.MetaPlugin.PlugInManagerCallBack)System.Delegate.Remove(this.m_callBack, value);
            }
        }
        
        /// <summary>
        /// Helper function for calling PluginManager
        /// </summary>
        /// <param name="Message"></param>
        protected virtual void CallPluginManager(string Message)
        {
            // With no subscribers the message is dropped silently.
            if (m_callBack != null)
            {
                m_callBack(this, Message);
            }
        }

        /// <summary>
        ///   set LastError
        /// </summary>
        /// <param name="errorMsg"></param>
        /// <param name="withLog"></param>
        protected virtual void SetLastError(string errorMsg, bool withLog)
        {
            // errorMsg must not be null, since Trim is called on it. Blank or whitespace-only text
            // clears the last error.
            if (errorMsg.Trim() != String.Empty)
            {
                m_lastError = String.Format("Plugin: {0}  Version; {1}  Error: {2}",
                    ModulName, ModulVersion, errorMsg);
            }
            else
            {
                m_lastError = string.Empty;
            }
            if (withLog && (m_lastError != string.Empty))
            {
                // The log gets the raw message, not the formatted text with module name and
                // version.
                m_logWriter.Write(errorMsg);
            }
        }

        /// <summary>
        ///   Try to Invoke a Function in Derived Plugins
        /// </summary>
        /// <remarks>Should be "public virtual" for writing plugins based on other BasePlugins</remarks>
        /// <param name="funcName"></param>
        /// <returns></returns>
        protected virtual bool InvokeFunc(string funcName, params object[] input)
        {            
            SetLastError(string.Empty, false);
            try
            {
                // GetMethod sees only public methods, and an unknown name gives null, so the call
                // below fails into the catch. An overloaded name throws an ambiguous-match
                // exception, which is also caught. The method must return bool or the cast fails
                // the same way.
                MethodInfo mi = this.GetType().GetMethod(funcName);
                // Didn't break on Last Catch!!                
                if ((bool)mi.Invoke(this, input))
                {                    
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a missing method, ends here and yields false; callers
                // read the reason from LastError.
                m_logWriter.Write(ex, true, true);

                // In case of an exception the InnerException will probably
                // contain the real problem !!
                //

                if (ex.InnerException != null)
                {
                    SetLastError(ex.InnerException.Message, false);
                }
                else
                {
                    SetLastError(ex.Message, false);
                }

                return false;
            }

        }

        /// <summary>
        ///   Try to Invoke a Function in Derived Plugins
        /// </summary>
        /// <remarks>Should be "public virtual" for writing plugins based on other BasePlugins </remarks>
        /// <param name="funcName"></param>
        /// <param name="param"></param>
        /// <param name="flag"></param>
        /// <param name="retVal"></param>
        /// <returns></returns>
        protected virtual bool InvokeFunc(string funcName, string param, int flag, out object retVal)
        {
            SetLastError(string.Empty, false);
            // retVal stays null unless the called method succeeds.
            retVal = null;

            try
            {
                // The target must have the shape bool F(string, int, out object); any other
                // signature fails in Invoke and is reported through LastError.
                MethodInfo mi     = this.GetType().GetMethod(funcName);
                object[]   invArgs = new Object[]{param, flag, retVal};

                // Didn't break on Last Catch!!                
                if ((bool)mi.Invoke(this, invArgs))
                {
                    // Reflection writes out parameters back into the argument array, so the result
                    // is read from slot 2 rather than from retVal.
                    retVal = invArgs[2];
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                m_logWriter.Write(ex, true, true);

                // In case of an exception the InnerException will probably
                // contain the real problem !!
                //
                
                if (ex.InnerException != null)
                {
                    SetLastError(ex.InnerException.Message, false);
                }
                else
                {
                    SetLastError(ex.Message, false);
                }

                return false;
            }

        }

        
        /// <summary>
        /// Initializes the plugin and stores the password passed by the host.
        /// </summary>
        /// <param name="param1">encoded password bytes</param>
        /// <param name="param2">password length</param>
        /// <returns>true</returns>
        public virtual bool Init(object param1, object param2)
        {
            this.m_logWriter.Write("Plugin call to Init()");
            // Anything other than a byte array and an int leaves the stored password untouched,
            // but the method still returns true.
            if ((param1 is byte[]) && (param2 is int))
            {
                byte[] str = (byte[])param1;
                int length = (int)param2;
                // A length of zero or less keeps any previously stored password.
                if (length > 0)
                {
                    // length must not exceed the array size, because both loops index str up to
                    // length - 1.
                    m_passwordSecure = new SecureString();
                    try
                    {
                        for (int i = 0; i < length; i++)
                            // decrypt byte[] from alphaMETA with xor 0xF (dirty ^ 15)
                            this.m_passwordSecure.AppendChar((char)(str[i] ^ 15));
                    }
                    finally
                    {
                        // The caller's array is zeroed even if appending fails, so the encoded
                        // bytes don't remain in the caller's buffer.
                        for (int i = 0; i < length; i++)
                            str[i] = 0;
                    }
                }
            }
            // Always reports success, whether or not a password was stored.
            return true;
        }
        
        
        public virtual bool UnInit(object param1, object param2)
        {
            this.m_logWriter.Write("Plugin call to Uninit()");
            return true;
        }
        public virtual bool Cancel()
        {
            this.m_logWriter.Write("Plugin call to Cancel()");
            return true;
        }
        public virtual bool Ping()
        {
            this.m_logWriter.Write("Plugin call to Ping(): " + System.DateTime.Now);
            return true;
        }
        
        /// <summary>
        /// Invokes a registered plugin. The command target is specified in the message argument.
        /// </summary>
        /// <param name="doc"> document loaded by the DataManagerWindow</param>
        /// <param name="funcName"></param>
        /// <param name="param"></param>
        /// <param name="flag"></param>
        /// <param name="retVal"></param>
        /// <returns></returns>
        public virtual bool Invoke(mshtml.IHTMLDocument doc, string funcName, string param, int flag, out object retVal)
        {
            // Busy stays true for the whole call. plugin.Invoke with string and int arguments
            // checks this flag before calling.
            m_busy = true;
            // A document that isn't an HTMLDocument object leaves m_htmldoc null.
            m_htmldoc = doc as mshtml.HTMLDocument;
            
            m_logWriter.Write(string.Format("Invoking: {0} Parameter: '{1}'  {2}", funcName , param, flag));
            bool retSuccess = InvokeFunc(funcName, param, flag, out retVal);
            m_logWriter.Write(string.Format("Invoking: {0} Result: {1}", funcName, retSuccess));
            m_busy = false;
            return retSuccess;
        }

        /// <summary>
        /// Invokes a registered plugin. The command target is specified in the message argument.
        /// </summary>
        /// <param name="doc"> document loaded by the DataManagerWindow</param>
        /// <param name="funcName"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        public virtual bool Invoke(mshtml.IHTMLDocument doc, string funcName, params object[] input)
        {            
            m_busy = true;
            m_htmldoc = doc as mshtml.HTMLDocument;
            m_logWriter.Write(string.Format("Invoking: {0}", funcName));
            bool retSuccess = InvokeFunc(funcName, input);
            m_logWriter.Write(string.Format("Invoking: {0} Result: {1}", funcName, retSuccess));
            m_busy = false;
            return retSuccess;
        }

        /// <summary>
        /// Invokes a registered plugin. The command target is specified in the message argument.
        /// </summary>
        /// <param name="funcName"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        public virtual bool Invoke(string funcName, params object[] input)
        {
            // This overload leaves m_htmldoc as the previous call set it.
            m_busy = true;                        

            m_logWriter.Write(string.Format("Invoking: {0}", funcName));
            bool retSuccess = InvokeFunc(funcName, input);
            m_logWriter.Write(string.Format("Invoking: {0} Result: {1} LastError: {2}", funcName, retSuccess, LastError));
            m_busy = false;
            return retSuccess;
        }

        /// <summary>
        /// Returns the full name of the assembly
        /// </summary>
        public string FullName
        {

            get { return m_fullName; }
        }

        /// <summary>
        ///   Returns the Version information
        /// </summary>
        public virtual string ModulVersion
        {
            // Used in every formatted error text, so m_version must be set.
            get { return m_version.ToString(); }
        }

        /// <summary>
        ///   Returns the unique guid
        /// </summary>
        public string UniqueGuid
        {
            get { return m_guid.ToString(); }
        }
    }
}
