using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using Rendazo.LansaLin;
using Rendazo.Plugin;

namespace Rendazo.LorleVan
{
    /// <summary>
    /// RendazoWebClient class adds small changes to standard WebClient class.
    /// ProxyAuthNeeded returns true if we have to wait for ProxyUsername and ProxyPassword input.
    /// Request gives access to properties in WebRequest class.
    /// </summary>
	public class RendazoWebClient : WebClient
	{
        /// <summary>
        /// Explicit values start at 1, so a zero value is not a defined member.
        /// </summary>
        public enum DownloadTypeEnum
        {
            DownloadTypeOther = 1,
            DownloadTypePlugin = 2,
            DownloadTypeUpdate = 3
        }

        #region Members
        private WebRequest m_request;
        private int m_timeOut = 20000;
        private bool m_preAuthenticate = false;
        private bool m_proxyAuthNeeded = false;
        private int m_httpStatus = 0;
        private string m_lastError = string.Empty;
        private DownloadTypeEnum m_downloadType = DownloadTypeEnum.DownloadTypeOther;

        private ILogWriter LogfileWriter;
        #endregion

        public RendazoWebClient(ILogWriter logWriter)
            : base()
        {
            LogfileWriter = logWriter;
        }

        public RendazoWebClient(DownloadTypeEnum downloadType, ILogWriter logWriter)
            : base()
        {
            m_downloadType = downloadType;
            LogfileWriter = logWriter;
        }

        private void WriteLog(string logMsg)
        {
            if (LogfileWriter != null)
            {
                LogfileWriter.Write(logMsg);
            }
        }

        #region Overrides of WebClient
        /// <summary>
        /// Overriden method needed to get ProxyAuthenticate needs
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDownloadFileCompleted(AsyncCompletedEventArgs e)
        {
            // State is reset first so that each completed download reports only its own result.
            m_proxyAuthNeeded = false;
            m_httpStatus = (int)HttpStatusCode.OK;
            m_lastError = string.Empty;

            WriteLog("OnDownloadFileCompleted: " + e.ToString());

            if (e.Error != null)
            {
                WebException we = null;
                we = e.Error as WebException;
                if (we != null)
                {
                    m_lastError = we.Message;

                    WriteLog("Error OnDownloadFileCompleted: " + we.ToString());

                    if (we.Status == WebExceptionStatus.ProtocolError)
                    {                        
                        // With a protocol error, a non-empty Proxy-Authenticate header marks that
                        // proxy credentials must be entered.
                        string headerVal = we.Response.Headers.Get("Proxy-Authenticate");
                        m_proxyAuthNeeded = !string.IsNullOrEmpty(headerVal);
                    }
                }

                // Here we try to get an HTTP Response Code.
                m_httpStatus = -1;
                int iConvert = 0;
                Regex re = new Regex("[2-5][0-9]{2}");
                Match me = re.Match(e.Error.Message);
                if (me.Success)
                {
                    if (int.TryParse(me.Value, out iConvert))
                    {
                        m_httpStatus = iConvert;
                        // A 407 status also counts as needing proxy authentication when no header
                        // was found.
                        if (!m_proxyAuthNeeded)
                        {
                            m_proxyAuthNeeded = (m_httpStatus == (int)HttpStatusCode.ProxyAuthenticationRequired);
                        }
                    }
                }
            }

            // The base call comes last, so event handlers already see the updated status and error
            // fields.
            base.OnDownloadFileCompleted(e);
        }

        /// <summary>
        /// Applies the configured timeout and pre-authentication to each request, and keeps the
        /// request so Request can expose it.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            m_request = base.GetWebRequest(address);
            m_request.Timeout = m_timeOut;
            m_request.PreAuthenticate = m_preAuthenticate;
            return m_request;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Last error message which was set from above.
        /// </summary>
        public string LastError
        {
            get
            {
                return m_lastError;
            }
        }

        /// <summary>
        /// Pre-Authentication. Must be true, if we want to use proxy user credentials directly
        /// </summary>
        public bool PreAuthenticate
        {
            get
            {
                return m_preAuthenticate;
            }
            set
            {
                m_preAuthenticate = value;
            }
        }

        /// <summary>
        /// Time out in milliseconds for download task. Standard value is 20000.
        /// </summary>
        public int TimeOut
        {
            get
            {
                return m_timeOut;
            }
            set
            {
                m_timeOut = value;
            }
        }

        /// <summary>
        /// Indicates, if ProxyUsername and ProxyPassword are needed.
        /// </summary>
        public bool ProxyAuthNeeded
        {
            get
            {
                return m_proxyAuthNeeded;
            }
        }

        /// <summary>
        /// In case we need it, we can use this webrequest object from outside.
        /// </summary>
        public WebRequest Request
        {
            get
            {
                return m_request;
            }
        }

        public DownloadTypeEnum DownloadType
        {
            get
            {
                return m_downloadType;
            }
        }
        #endregion
    }
} // namespace Rendazo.LorleVan
