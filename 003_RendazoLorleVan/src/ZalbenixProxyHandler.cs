/*
 * Keeps one set of proxy settings (a mode number, an optional server Uri, a user domain, a user
 * name and a password) and turns them into an IWebProxy, a Basic Proxy-Authorization header line,
 * or a display string with the password masked. The constructors, the overloads and each property
 * setter all end in the four-argument SetProxyData, which re-derives the mode, the normalized
 * address, the Uri and the validity flags. ReadFromRegistry and WriteProxyData move the settings
 * through ZalbenixHelper's Proxy, ProxyUser and ProxyPassword entries. Instances compare by mode,
 * then server, then user, then password.
 */
using System;
using System.Text;
using System.Net;
using Rendazo.LansaLin;

namespace Rendazo.LorleVan {
    public class ZalbenixProxyHandler : ICloneable, IComparable<ZalbenixProxyHandler> {
        string m_serverAddress = string.Empty;
        string m_userName = string.Empty;
        string m_password = string.Empty;
        string m_userDomain = string.Empty;


        /// <summary>
        /// Loads from the registry; the reads start from "default" and an empty user and password,
        /// and whatever ZalbenixHelper leaves in them goes through SetProxyData.
        /// </summary>
        public ZalbenixProxyHandler() {
            this.ReadFromRegistry();
        }
        /// <summary>
        /// A user name like "corp\bob" is split into domain "corp" and user "bob".
        /// </summary>
        public ZalbenixProxyHandler(string server,
                                string userName, string password) {
            this.SetProxyData(server, userName, password);
        }
        /// <summary>
        /// returns the data as string, passwords are hidden by asterix
        /// </summary>
        public override string ToString() {
            string server = string.Empty;
            string serverAdr = string.Empty;
            int t;

            if (m_server != null ) {
                serverAdr = m_server.ToString();
                server = m_server.Port == 0 ? "80" : (t = m_server.Port).ToString();

            }
            // Enabled appears as the numeric mode, and the password as one asterisk per character,
            // so "abc" gives "***".
            return String.Format(PROXY_INFO_STR, Enabled, serverAdr, server, UserDomain, UserName, "".PadLeft(this.Password.Length, '*'));
        }
        public const string PROXY_INFO_STR = "Proxy Type: {0} Address: {1} Port: {2} UserDomain: \"{3}\" User: \"{4}\" Pwd: \"{5}\"";
        /// <summary>
        /// The format ends in CRLF, so the header carries its own line break.
        /// </summary>
        public const string PROXY_HTTP_AUTH = "Proxy-Authorization: Basic {0}\r\n";

        private int m_enabled = 0;
        public int Enabled { get { return m_enabled; } }
        private Uri m_server = null;
        public Uri Server { get { return m_server; } }
        private bool m_userdataPresent = false;
        private bool m_serverValid = false;
        private string GetHttpBasicRequestHeader() {
            // Without a user name the header carries this fixed pair; with one it uses
            // UserNameFull, e.g. "corp\bob:pw", encoded as UTF-8 before Base64.
            string cred = "anonymous:anonymous";
            if (m_userdataPresent) {
                cred = UserNameFull + ":" + m_password;
            }
            byte[] bt = Encoding.UTF8.GetBytes(cred);
            return string.Format(PROXY_HTTP_AUTH, Convert.ToBase64String(bt));
        }

        private bool GetCredValid() {
            // Valid when name and password are both empty, or when the name has at least two
            // characters; e.g. name "a" with password "" is not valid.
            return ((m_userName == string.Empty && m_password == string.Empty) ||
                (m_userName.Length > 1 && m_password.Length >= 0));
        }
        private bool SplitDomainUser(string userName,
                                        ref string usrDomain, ref string usrName) {
            usrDomain = string.Empty;
            usrName = string.Empty;

            if (userName == string.Empty) return false;

            // Splits at the last backslash: "corp\eu\bob" gives domain "corp\eu" and user "bob",
            // while "\bob" gives user "bob" with an empty domain, so the result is false.
            string[] arr = userName.Split('\\');
            if (arr.Length >= 2) {
                usrName = arr[arr.Length - 1].Trim();
                usrDomain = userName.Substring(0, userName.LastIndexOf('\\')).Trim();
            }
            else {
                usrName = userName.Trim();
            }
            return usrDomain != string.Empty;
        }

        /// <summary>
        /// detects the the proxy type
        /// and creates an IWebProxy component with this settings
        /// </summary>
        /// <returns>
        /// returns an IWebproxy configured for proxy servers which
        /// needs authentification
        /// </returns>
        private IWebProxy GetProxyCfg() {
            IWebProxy proxy = null;
            // Mode 2 builds its own proxy, mode 1 (bypass) has none, mode 0 is the system default proxy.
            switch (Enabled) {
                case 1:
                    break;
                case 2:
                    // With no parsed server, mode 2 returns null just like bypass.
                    if (m_server != null) {
                        proxy = new WebProxy(m_server);
                    }
                    break;
                default:
                    proxy = System.Net.WebRequest.DefaultWebProxy;
                    break;
            }
            if (proxy != null) {
                // A user name gives an explicit NetworkCredential with the stored domain;
                // otherwise the proxy uses the process's default credentials.
                if (!string.IsNullOrEmpty(UserName)) {
                    proxy.Credentials = new System.Net.NetworkCredential(UserName, Password, UserDomain);
                }
                else {
                    proxy.Credentials = CredentialCache.DefaultCredentials;
                }
            }
            return proxy;

        }
        ///<summary>
        ///Liest die in der Registry gespeicherten Proxy-Daten.
        ///</summary>
        public void ReadFromRegistry() {
            string srv = "default";
            string usr = "";
            string pwd = "";
            ZalbenixHelper.ReadOn4u3RegEntry("Proxy", ref srv);
            ZalbenixHelper.ReadOn4u3RegEntry("ProxyUser", ref usr);
            ZalbenixHelper.ReadOn4u3RegEntry("ProxyPassword", ref pwd);
            this.SetProxyData(srv, usr, pwd);
        }
        ///<summary>
        ///Schreibt die Proxy-Daten in die Registry.
        ///</summary>
        public void WriteProxyData() {
            switch (m_enabled) {
                case 1:
                    ZalbenixHelper.WriteOn4u3RegEntry("Proxy", "bypass");
                    break;
                case 2:
                    if (this.m_server != null) {
                        ZalbenixHelper.WriteOn4u3RegEntry("Proxy", this.m_server.Host.ToString() + ":" + this.m_server.Port.ToString());
                    }
                    else {
                        ZalbenixHelper.WriteOn4u3RegEntry("Proxy", string.Empty);
                    }
                    break;
                default:
                    ZalbenixHelper.WriteOn4u3RegEntry("Proxy", "default");
                    break;
            }
            // The user is written with its domain prefix, which the three-argument SetProxyData
            // splits again when ReadFromRegistry runs.
            ZalbenixHelper.WriteOn4u3RegEntry("ProxyUser", this.UserNameFull);
            ZalbenixHelper.WriteOn4u3RegEntry("ProxyPassword", m_password);
        }

        /// <summary>
        /// sets the data from separate parameters
        /// </summary>
        public void SetProxyData(string server, ushort serverPort,
                                string userName, string password) {
            string proxyServer = string.Empty;
            if (server != string.Empty) {
                // Ports 0 and 80 are left out: ("proxy", 3128) gives "proxy:3128", ("proxy", 80)
                // gives "proxy", and an empty server stays empty whatever the port.
                if (serverPort > 0 && serverPort != 80) {
                    proxyServer = server + ":" + serverPort.ToString();
                }
				else {
                    proxyServer = server;
                }
            }
            this.SetProxyData(proxyServer, userName, password);
        }

        /// <summary>
        /// sets the data from one string server and one for proxyauthentican
        /// combined with userdomain and username
        /// </summary>
        public void SetProxyData(string server,
                                string userName, string password) {
            string usrdomain = string.Empty;
            string usrname = string.Empty;
            SplitDomainUser(userName, ref usrdomain, ref usrname);
            SetProxyData(server, usrdomain, usrname, password);
        }
        /// <summary>
        /// sets the information from diffenet parameters
        /// </summary>
        public void SetProxyData(string server, string userDomain,
                                string userName, string password) {
            // Every call assumes mode 2 until the server string says otherwise; "default" and
            // "bypass" stay the address, so the setters below keep those modes.
            m_serverAddress = (server ?? string.Empty).Trim().ToLower();
            m_userName = userName;
            m_userDomain = userDomain;
            m_password = password;
            // UserdataPresent depends on the user name alone; a password with an empty name does
            // not count.
            m_userdataPresent = userName != string.Empty;
            m_enabled = 2;
            // For a null or empty server the mode stays 2 and m_server keeps whatever it held
            // before, so ServerValid follows that earlier value.
            if (!string.IsNullOrEmpty(server)) {
                if (server.ToLower() == "default") {
                    m_enabled = 0;
                }
                else if (server.ToLower() == "bypass") {
                    m_enabled = 1;
                }
                else {
                    if (server != string.Empty) {
                        if (server.ToLower().IndexOf("http") == 0) {
                            m_serverAddress = server.Trim().ToLower();
                        }
                        else {
                            m_serverAddress = "http://" + server.Trim().ToLower();
                        }
                    }
                    try {
                        if (m_serverAddress != string.Empty) {
                            // A Uri that cannot be parsed leaves no server, so ServerValid is false.
                            m_server = new Uri(m_serverAddress);
                        }
                        else {
                            m_server = null;
                        }
                    }
                    catch {
                        // definitiv keine gueltige URL
                        m_server = null;
                    }
                }
            }
            // wenn die Konvertierung in die URI ohne Exception verlaeuft, hat der
            // ZalbenixProxyHandler sich einen gueltigen Server
            m_serverValid = m_server != null;
        }
        #region properties
        public string HttpBasicRequestHeader { get { return GetHttpBasicRequestHeader(); } }
        public string ServerAddress {
            get { return m_serverAddress; }
            set {
                m_serverAddress = value;
                // Each setter stores its field and reruns SetProxyData with the stored address;
                // because that address already begins with http, the scheme is not added twice,
                // and default or bypass keep their mode.
                this.SetProxyData(m_serverAddress, m_userDomain, m_userName, this.m_password);
            }
        }
        public string UserName {
            get { return m_userName; }
            set {
                // No domain split happens here; assigning "corp\bob" keeps the backslash in the
                // name, unlike UserNameFull.
                m_userName = value;
                this.SetProxyData(m_serverAddress, m_userDomain, m_userName, this.m_password);
            }
        }
        public string Password {
            get { return m_password; }
            set {
                m_password = value;
                this.SetProxyData(m_serverAddress, m_userDomain, m_userName, this.m_password);
            }
        }
        public string UserDomain {
            get { return m_userDomain; }
            set {
                m_userDomain = value;
                this.SetProxyData(m_serverAddress, m_userDomain, m_userName, this.m_password);
            }
        }
        public bool UserdataPresent { get { return m_userdataPresent; } }
        public bool ServerValid { get { return m_serverValid; } }
        public string UserNameFull {
            get {
                if (this.UserName != string.Empty) {
                    // Gives "corp\bob" or just "bob"; a domain without a user name yields an empty
                    // string.
                    return this.UserDomain != string.Empty ?
                        this.UserDomain + "\\" + this.UserName : this.UserName;
                }
                else {
                    return string.Empty;
                }
            }
            set { 
                // Splits the value straight into the domain and user fields, then reapplies all
                // settings.
                this.SplitDomainUser(value,ref m_userDomain, ref m_userName); 
                this.SetProxyData(m_serverAddress, this.m_userDomain, this.m_userName, this.m_password); 
            }
        }
        public bool CredValid { get { return GetCredValid(); } }
        /// <summary>
        /// Computed on each read from the current settings; in mode 0 it is the shared system
        /// default proxy, whose Credentials are set again on every read.
        /// </summary>
        public IWebProxy WebProxy { get { return GetProxyCfg(); } }
        #endregion
        #region ICloneable
        /// <summary>
        /// Create a clone of this proxy data
        /// </summary>
        public object Clone() {
            // MemberwiseClone copies fields shallowly; the clone shares the immutable Uri and
            // strings, and setters on either object replace fields rather than change shared
            // objects.
            return MemberwiseClone();
        }

        #endregion

        #region IComparable
        public int CompareTo(ZalbenixProxyHandler other) {
            // Orders by mode first, e.g. mode 0 against mode 2 gives -2; then by host and port
            // ignoring case, scheme and path; then by UserNameFull; then by password.
            int cmpRes = m_enabled - other.Enabled;
            if (cmpRes == 0) {
                cmpRes = Uri.Compare(m_server, other.Server, UriComponents.HostAndPort, UriFormat.SafeUnescaped, StringComparison.CurrentCultureIgnoreCase);
                if (cmpRes == 0) {
                    cmpRes = this.UserNameFull.CompareTo(other.UserNameFull);
                    if (cmpRes == 0) {
                        cmpRes = this.m_password.CompareTo(other.Password);
                    }
                }
            }
            return cmpRes;
        }

        #endregion

    }
}
