/*
 * Tracks one file download carried out by a RendazoWebClient: a list of source URIs with a current
 * index, a local target path, proxy settings, and progress, status and error values that outside
 * code writes through the properties. Start downloads from the URI at the current index, either
 * synchronously or with DownloadFileAsync, depending on AssynchronDownload. Reset clears the
 * progress state. When the client is busy, Reset also cancels and disposes it and gets a fresh one
 * from the DownloadHandler using the stored cache level. Reget is Reset followed by Start. The web
 * client and user state are marked NonSerialized, so a deserialized instance has neither.
 */
using System;
using Rendazo.MetaPluginManager;
using System.Net;
using Rendazo.LansaLin;
using Rendazo.Plugin;
using Rendazo.LorleVan;
using Rendazo.Zalbenix.DHtml;
using System.Xml.Serialization;

namespace Rendazo.LorleVan
{
    [Serializable()]
    public class DownloadInfo
    {
        #region PrivateVariables

        private ZalbenixProxyHandler m_proxyInfo;

        private bool m_autoStart;

        /// <summary>
        /// Numeric value exposed as Tag; Reset(true) clears it, while Reget calls Reset(false) so
        /// it survives a retry.
        /// </summary>
        private int m_tag;

        private System.Net.Cache.RequestCacheLevel m_cacheLevel;

        private DownloadHandler m_handler;

        [NonSerialized()]
        private RendazoWebClient m_rendazoClient;

        /// <summary>
        /// Source URIs; m_uriIndex picks the one that Start, DownloadURI and ToString use, and
        /// every Reset sets it back to 0.
        /// </summary>
        private Uri[] m_uris;
        private int m_uriIndex;

        private string m_localDownloadPath;

        private Guid m_guid;


        [NonSerialized()]
        private object m_UserState;

        private int m_progressPercentage;

        private long m_totalBytesToReceive;

        private long m_bytesReceived;

        private bool m_cancelled;

        private bool m_completed;

        private string m_error;

        private DownloadStatus m_status;

        /// <summary>
        /// Chooses between DownloadFileAsync and the blocking DownloadFile in Start, and decides
        /// whether Reset and Cancelled call CancelAsync.
        /// </summary>
        private bool m_assynchronDownload;

        private RendazoWebClient.DownloadTypeEnum m_downloadType = RendazoWebClient.DownloadTypeEnum.DownloadTypeOther;

        private bool m_secure;

        #endregion

        #region Constructor

        /// <summary>
        /// Wraps the single URI in a one-element array and delegates to the array constructor.
        /// </summary>
        public DownloadInfo(Guid guid, Uri downloadFrom, string downloadTo, RendazoWebClient rendazoClient, 
            RendazoWebClient.DownloadTypeEnum downloadType, ZalbenixProxyHandler proxyInfo, DownloadHandler handler)
            : this(guid, new Uri[] { downloadFrom }, downloadTo, rendazoClient, downloadType, proxyInfo, handler)
        {
        }

        public DownloadInfo(Guid guid, Uri[] downloadFrom, string downloadTo, RendazoWebClient rendazoClient, 
            RendazoWebClient.DownloadTypeEnum downloadType, ZalbenixProxyHandler proxyInfo, DownloadHandler handler)
        {
            // Must run before the fields are assigned, because Reset overwrites m_downloadType. At
            // this point m_rendazoClient is still null, so Reset only clears the counters and
            // flags.
            Reset(true);

            m_handler = handler;
            m_rendazoClient = rendazoClient;
            m_guid = guid;
            // Copies the array so later changes to the caller's array do not change the sources;
            // the array must hold at least one URI, since m_uris[0] is read next.
            m_uris = (Uri[])downloadFrom.Clone();
            m_localDownloadPath = downloadTo;
            m_downloadType = downloadType;
            // Marks the download secure when the first URI's scheme is https, compared
            // case-insensitively via ToLower.
            m_secure = m_uris[0].Scheme.ToLower() == "https";

            m_proxyInfo = proxyInfo;
            // Applies the proxy to the client at once, so both rendazoClient and proxyInfo must be
            // non-null here.
            SetProxy();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Stores the proxy and applies it to the current client; the Proxy property setter only
        /// stores it.
        /// </summary>
        public void SetProxy(ZalbenixProxyHandler proxyInfo)
        {
            m_proxyInfo = proxyInfo;
            SetProxy();
        }

        /// <summary>
        /// Copies the handler's WebProxy onto the client; with no proxy, the client falls back to
        /// the default credentials of the current process.
        /// </summary>
        public void SetProxy()
        {
            // get proxy
            m_rendazoClient.Proxy = m_proxyInfo.WebProxy;

            if (m_rendazoClient.Proxy != null)
            {
                m_rendazoClient.Credentials = m_rendazoClient.Credentials;
            }
            else
            {
                m_rendazoClient.UseDefaultCredentials = true;
            }
        }

        public override string ToString()
        {
            // An empty or null error is shown as "---"; an index outside the URI array makes this
            // throw.
            return string.Format("Guid: {0} Uri: {1} Bytes {2} from {3} received [{4}%] Cancelled: {5} Status: {6} Error: {7}",
                m_guid, m_uris[m_uriIndex], m_bytesReceived, m_totalBytesToReceive, m_progressPercentage, m_cancelled, 
                Enum.GetName(typeof(DownloadStatus), m_status), string.IsNullOrEmpty(m_error) ? "---" : m_error);
        }

        public void Start()
        {
            // A busy client means a download is already running, so a second call returns without
            // starting another.
            if (m_rendazoClient.IsBusy)
            {
                return;
            }

            if (m_assynchronDownload)
            {
                // delete if it exists
                FileUtils.ForceDeleteFile(m_localDownloadPath);
                // The Guid is passed as the async user token.
                m_rendazoClient.DownloadFileAsync(m_uris[m_uriIndex], m_localDownloadPath, m_guid);
                // Polls IsBusy up to 10 times, 100 ms apart (about one second at most), and stops
                // as soon as the client reports busy.
                for (int i = 0; !m_rendazoClient.IsBusy && i < 10; ++i)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
            else
            {
                // Blocks until the file is written or the client throws; exceptions are not caught
                // here.
                m_rendazoClient.DownloadFile(m_uris[m_uriIndex], m_localDownloadPath);
            }

            // Status changes to Busy only when the client reports busy at this point; otherwise it
            // is left for other code to set.
            if (m_rendazoClient.IsBusy)
            {
                m_status = DownloadStatus.Busy;
            }


        }

        /// <summary>
        /// resetCounter only decides whether the tag is cleared; every other progress field and the
        /// URI index are reset either way.
        /// </summary>
        public void Reset(bool resetCounter)
        {
            m_downloadType = RendazoWebClient.DownloadTypeEnum.DownloadTypeOther;
            if (resetCounter)
            {
                m_tag = 0;
            }


            m_progressPercentage = 0;
            m_totalBytesToReceive = 0;
            m_bytesReceived = 0;
            m_cancelled = false;
            m_completed = false;
            m_error = string.Empty;
            m_status = DownloadStatus.NotStarted;
            m_secure = false;

            m_uriIndex = 0;

            // An idle client is kept as is; only a busy one is cancelled, disposed and replaced.
            if (null != m_rendazoClient)
            {
                if (m_rendazoClient.IsBusy)
                {
                    if (m_assynchronDownload)
                    {
                        m_rendazoClient.CancelAsync();
                    }
                    // Exceptions from Dispose are swallowed so the replacement below still
                    // happens.
                    try
                    {
                        m_rendazoClient.Dispose();
                    }
                    catch (System.Exception)
                    {
                    }

                    m_secure = m_uris.Length > 0 && m_uris[0].Scheme.ToLower() == "https";
                    // The handler builds the new client with the stored cache level, and SetProxy
                    // then applies the current proxy to it.
                    m_rendazoClient = m_handler.CreateWebClient(m_cacheLevel);
                    SetProxy();
                }
            }
        }

        /// <summary>
        /// Calls Reset(false) so the tag value survives, then starts again from the first URI,
        /// since Reset set the index to 0.
        /// </summary>
        public void Reget()
        {
            Reset(false);
            Start();
        }
        #endregion

        #region PropertiesDestination

        public ZalbenixProxyHandler Proxy
        {
            get
            {
                return m_proxyInfo;
            }
            set
            {
                m_proxyInfo = value;
            }

        }

        public bool AutoStart
        {
            get
            {
                return m_autoStart;
            }
            set
            {
                // The value is stored only while the status is NotStarted; after a start,
                // assignments are ignored.
                if (m_status == DownloadStatus.NotStarted || m_status == DownloadStatus.NotStarted)
                {
                    m_autoStart = value;
                }
            }
        }

        public int Tag
        {
            set
            {
                m_tag = value;
            }
            get
            {
                return m_tag;
            }
        }

        public DownloadHandler Handler
        {
            get
            {
                return m_handler;
            }
        }

        public System.Net.Cache.RequestCacheLevel CacheLevel
        {
            get
            {
                return m_cacheLevel;
            }
            set
            {
                m_cacheLevel = value;
            }
        }

        public RendazoWebClient WebClient
        {
            get
            {
                return m_rendazoClient;
            }
            // Replacing the client does not apply the proxy; call SetProxy afterwards if it is
            // needed.
            set
            {
                m_rendazoClient = value;
            }
        }

        public Uri[] DownloadURIs
        {
            // Returns the internal array itself, so changes made through it affect later
            // downloads.
            get
            {
                return m_uris;
            }
        }

        public Uri DownloadURI
        {
            get
            {
                return m_uris[m_uriIndex];
            }
        }

        public int DownloadURIIndex
        {
            get
            {
                return m_uriIndex;
            }
            // The index is not range-checked; a value outside the URI array makes DownloadURI,
            // Start and ToString throw.
            set
            {
                m_uriIndex = value;
            }
        }

        public string LocalDownloadPath
        {
            get
            {
                return m_localDownloadPath;
            }
        }
        #endregion
        #region Properties

        public object UserState
        {
            get
            {
                return m_UserState;
            }
            set
            {
                m_UserState = value;
            }
        }

        public Guid Guid
        {
            get
            {
                return m_guid;
            }
            set
            {
                m_guid = value;
            }
        }

        public int ProgressPercentage
        {
            get
            {
                return m_progressPercentage;
            }
            set
            {
                m_progressPercentage = value;
            }
        }

        public long TotalBytesToReceive
        {
            get
            {
                return m_totalBytesToReceive;
            }
            set
            {
                m_totalBytesToReceive = value;
            }
        }

        public long BytesReceived
        {
            get
            {
                return m_bytesReceived;
            }
            set
            {
                m_bytesReceived = value;
            }
        }

        public bool Cancelled
        {
            get
            {
                return m_cancelled;
            }
            set
            {
                // Only setting true while the client is busy has any effect: async downloads are
                // then cancelled and the flag is set. Setting false is ignored, so the flag stays
                // true until Reset clears it.
                if (value == true && m_rendazoClient.IsBusy == true)
                {
                    if (m_assynchronDownload)
                    {
                        m_rendazoClient.CancelAsync();
                    }
                    m_cancelled = value;
                }
            }
        }

        public bool Completed
        {
            get
            {
                return m_completed;
            }
            set
            {
                m_completed = value;
            }
        }

        public string Error
        {
            get
            {
                return m_error;
            }
            set
            {
                m_error = value;
            }
        }

        public DownloadStatus Status
        {
            get
            {
                return m_status;
            }
            set
            {
                m_status = value;
            }
        }

        public bool AssynchronDownload
        {
            get
            {
                return m_assynchronDownload;
            }
            set
            {
                m_assynchronDownload = value;
            }
        }

        #endregion
    }
}
