using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Net;
using System.Threading;
using Rendazo.LansaLin;
using Rendazo.Plugin;
using System.Net.Cache;
using System.ComponentModel;

namespace Rendazo.LorleVan
{
    /// <summary>
    /// Class for downloading HTML and files using HttpWebRequest and HttpWebResponse.
    /// </summary>
    public class DownloadHandler : IDisposable
    {
        private const int MAX_START_WAIT = 4000;
        /// <summary>
        /// Timeout in milliseconds. CreateWebClient replaces it when it is given a positive
        /// timeout.
        /// </summary>
        private int m_timeOut = 10000;
        private RendazoWebClient.DownloadTypeEnum m_downloadType = RendazoWebClient.DownloadTypeEnum.DownloadTypeOther;
        private System.Threading.Timer m_timer;

        private bool m_alreadyDisposed = false;
        private List<DownloadInfo> m_downloadInfoList = new List<DownloadInfo>();
        private bool m_assynchronDownload = false;
        private long m_bytesRecieved;
        private long m_bytesRecievedTotal;
        private long m_timeElapsed;
        private double m_downloadSpeed;
        private long m_downloadStartTime;
        private bool m_preAuthenticate = false;
        private ILogWriter m_logWriter = null;

        public delegate void CompletedEventHandler(object sender, DownloadCompletedEventArgs e);
        public delegate void DownloadProgChangedEventHandler(object sender, DownloadProgChangedEventArgs e);
        #region ClassInterface

        /// <summary>
        /// Constructor
        /// </summary>
        public DownloadHandler()
        {
            // The first tick comes after 2000 ms and then every 1000 ms, on a thread-pool thread.
            m_timer = new Timer(new TimerCallback(TimerEvent), null, 2000, 1000);
        }

        /// <summary>
        /// Deconstructor
        /// </summary>
        ~DownloadHandler()
        {
            // The finalizer goes through Dispose, which the flag makes run only once.
            Dispose();
        }
        /// <summary>
        /// Download completed delegate
        /// </summary>
        public event CompletedEventHandler DownloadCompletedEvent;

        /// <summary>
        /// Download progress changed delegate
        /// </summary>
        public event DownloadProgChangedEventHandler DownloadProgressChangedEvent;


        /// <summary>
        /// Determines whether the connection(s) that is (Are) made for download(s)
        /// should be preauthenticated
        /// </summary>
        public bool Preauthenticate
        {
            get { return m_preAuthenticate; }
            set { m_preAuthenticate = value; }
        }

        /// <summary>
        /// Timeout in milliseconds default 10 seconds
        /// </summary>
        public int TimeOut
        {
            get { return m_timeOut; }
            set { m_timeOut = value; }
        }

        /// <summary>
        /// Download Type (MIU or EDU or other)
        /// </summary>
        public RendazoWebClient.DownloadTypeEnum DownloadType
        {
            get { return m_downloadType; }
            set { m_downloadType = value; }
        }

        /// <summary>
        /// Number of downloads in the queue
        /// </summary>
        /// <returns></returns>
        public int Count { get { return m_downloadInfoList.Count; } }

        /// <summary>
        /// Indexer for DownloadInfo list
        /// </summary>
        /// <param name="indexer">Index</param>
        /// <returns>Requested Item</returns>
        public DownloadInfo this[int indexer]
        {
            get
            {
                // An index outside the list gives null instead of throwing.
                if (indexer >= 0 && indexer < m_downloadInfoList.Count)
                {
                    return (DownloadInfo)m_downloadInfoList[indexer];
                }
                return null;
            }
        }

        /// <summary>
        /// Checks if _this class has been disposed
        /// </summary>
        public bool AlreadyDisposed
        {
            get { return m_alreadyDisposed; }
        }

        /// <summary>
        /// Indexer for guid strings
        /// </summary>
        /// <param name="guid">string guid</param>
        /// <returns>DownloadInfo</returns>
        public DownloadInfo this[string guid]
        {
            get
            {
                // A null or malformed string makes the Guid constructor throw. An unknown Guid
                // gives null.
                return GetDownloadInfoByGuid(new Guid(guid));
            }
        }

        /// <summary>
        /// Class logwriter property
        /// </summary>
        public ILogWriter LogWriter
        {
            get { return m_logWriter; }
            set { m_logWriter = value; }
        }
        /// <summary>
        /// Determines whether or not the download is to be performed assynchronously
        /// </summary>
        public bool AssynchronDownload
        {
            get { return m_assynchronDownload; }
            set { m_assynchronDownload = value; }
        }

        /// <summary>
        /// Gets the percentage done of all downloads.
        /// This calculation is bytesDownloaded / TotalBytes 
        /// </summary>
        public int PercentageDoneAll
        {
            get
            {
                return GetPercentageDoneAll();
            }
        }

        /// <summary>
        /// Indicator of whether or not _all_ downloads are completed 
        /// </summary>
        public bool AllCompleted
        {
            get { return GetAllCompleted(); }
        }

        /// <summary>
        /// Number of Completed Downloads 
        /// </summary>
        public int CountCompleted
        {
            get { return GetCountCompleted(); }
        }

        /// <summary>
        /// Number of Completed by cancel Downloads
        /// </summary>
        public int CountCancelled
        {
            get { return GetCountCancelled(); }
        }

        /// <summary>
        /// Number of Succeeded Downloads 
        /// </summary>
        public int CountSucceeded
        {
            get { return GetCountSucceeded(); }
        }

        /// <summary>
        /// Number of Busy Downloads 
        /// </summary>
        public int CountBusy
        {
            get { return GetCountBusy(); }
        }

        /// <summary>
        /// Number of Failed Downloads 
        /// </summary>
        public int CountFailed
        {
            get { return GetCountFailed(); }
        }

        /// <summary>
        /// Returns estimated bytes/Timespan in seconds
        /// </summary>
        public double DownloadSpeed
        {
            get { return CalcDownloadSpeed(); }
        }
        #endregion ClassInterface


        #region ClassImplementation

        /// <summary>
        /// Calculate bytes per second.
        /// </summary>
        /// <returns></returns>
        private double CalcDownloadSpeed()
        {
            // Speed is the bytes received since the first Start divided by the elapsed seconds.
            // For example, 700000 bytes after 3500 ms gives 200000 bytes per second.
            m_timeElapsed = (long)Environment.TickCount - m_downloadStartTime;
            m_downloadSpeed = Math.Round(m_bytesRecieved / (double)(m_timeElapsed / 1000d));
            return m_downloadSpeed;
        }

        /// <summary>
        /// Timer event
        /// </summary>
        /// <param name="stateInfo"> </param>
        private void TimerEvent(object stateInfo)
        {
            // The speed is recalculated only after some bytes have arrived.
            if (m_bytesRecieved > 0)
            {
                CalcDownloadSpeed();
            }
        }

        /// <summary>
        /// Retreives a DownloadInfo object from its Guid
        /// </summary>
        /// <param name="downloadGuid">guid</param>
        /// <returns>DownloadInfo object</returns>
        private DownloadInfo GetDownloadInfoByGuid(Guid downloadGuid)
        {
            for (int i = 0; i < m_downloadInfoList.Count; i++)
            {
                if (m_downloadInfoList[i].Guid.Equals(downloadGuid))
                {
                    return m_downloadInfoList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Indicator for all completed downloads
        /// </summary>
        /// <returns>true if all downloads have completed else false</returns>
        private bool GetAllCompleted()
        {
            int success = 0;
            for (int i = 0; i < m_downloadInfoList.Count; i++)
            {
                // Cancelled downloads do not count, so one cancelled download keeps this false. An
                // empty queue gives true, because 0 equals 0.
                if (m_downloadInfoList[i].Completed && !m_downloadInfoList[i].Cancelled)
                {
                    success++;
                }
            }
            return success == m_downloadInfoList.Count;
        }

        private int GetCountBusy()
        {
            int busy = 0;
            for (int i = 0; i < m_downloadInfoList.Count; i++)
            {
                // A download counts as busy only while it carries the Busy flag and is not yet
                // marked completed.
                if (!m_downloadInfoList[i].Completed &&
                    (m_downloadInfoList[i].Status & DownloadStatus.Busy) != 0)
                {
                    busy++;
                }
            }
            return busy;
        }

        private int GetCountCancelled()
        {
            int cancelled = 0;
            for (int i = 0; i < m_downloadInfoList.Count; i++)
            {
                if (m_downloadInfoList[i].Cancelled)
                {
                    cancelled++;
                }
            }
            return cancelled;
        }

        /// <summary>
        /// Counter for the completed downloads
        /// </summary>
        /// <returns>Number of completed downloads</returns>
        private int GetCountCompleted()
        {
            int completed = 0;
            for (int i = 0; i < m_downloadInfoList.Count; i++)
            {
                if (m_downloadInfoList[i].Completed)
                {
                    completed++;
                }
            }
            return completed;
        }

        /// <summary>
        /// Counter for the succeeded downloads
        /// </summary>
        /// <returns>Number of succeeded downloads</returns>
        private int GetCountSucceeded()
        {
            int succeeded = 0;
            for (int i = 0; i < m_downloadInfoList.Count; i++)
            {
                // An exact match is used here, unlike the flag test in the busy count.
                if (m_downloadInfoList[i].Status == DownloadStatus.Succeeded)
                {
                    succeeded++;
                }
            }
            return succeeded;
        }

        /// <summary>
        /// Counter for the failed downloads
        /// </summary>
        /// <returns>Number of failed downloads</returns>
        private int GetCountFailed()
        {
            int failed = 0;
            for (int i = 0; i < m_downloadInfoList.Count; i++)
            {
                if (m_downloadInfoList[i].Status == DownloadStatus.Failed)
                {
                    failed++;
                }
            }
            return failed;
        }

        /// <summary>
        /// percentage done of all downloads combiened
        /// </summary>
        /// <returns>Percentage downloaded as byte</returns>
        private byte GetPercentageDoneAll()
        {
            double totalBytesToReceive = 0.0;
            double bytesReceived = 0.0;
            for (int i = 0; i < m_downloadInfoList.Count; i++)
            {
                // Status is tested as a flag set, and only downloads with the Busy flag count, so
                // finished downloads drop out and the percentage covers downloads still in
                // progress.
                if ((m_downloadInfoList[i].Status & DownloadStatus.Busy) != 0)
                {
                    totalBytesToReceive += m_downloadInfoList[i].TotalBytesToReceive;
                    bytesReceived += m_downloadInfoList[i].BytesReceived;
                }
            }
            if (totalBytesToReceive > 0)
            {
                // Rounding up means any progress shows at least 1%. For example, 1 byte of 1000
                // gives 0.1, which rounds up to 1. The result is capped at 100.
                double percentage = Math.Ceiling((bytesReceived * 100) / totalBytesToReceive);
                return percentage <= 100 ? Convert.ToByte(percentage) : (byte)100;
            }
            // With no busy download, or no known total size, the result is 0.
            return 0;
        }

        /// <summary>
        /// if a logWriter has been assigned the passed info is added to the log
        /// </summary>
        /// <param name="logInfo">info to add to the log</param>
        private void DoLog(string logInfo)
        {
            if (m_logWriter != null)
            {
                m_logWriter.Write(logInfo);
            }
        }

        /// <summary>
        /// Release all downloadInfolist objects with specified DownloadStatus
        /// </summary>
        /// <param name="type">DownloadStatus type to release</param>
        private void Release(DownloadStatus type)
        {
            if (m_downloadInfoList.Count > 0)
            {
                // The index advances only when an item is kept, because removing an item shifts
                // the later ones down into the current slot.
                for (int i = 0; i < m_downloadInfoList.Count; )
                {
                    DownloadInfo info = (DownloadInfo)m_downloadInfoList[i];
                    // The status is matched against a set of flags, so ReleaseAll can pass all
                    // four states at once.
                    if ((info.Status & type) != 0)
                    {
                        // The handlers are detached before CancelAsync, so a completion raised by
                        // the cancel does not reach DownloadFileComplete for a download that is
                        // being removed.
                        info.WebClient.DownloadFileCompleted -= new AsyncCompletedEventHandler(DownloadFileComplete);
                        info.WebClient.DownloadProgressChanged -= new DownloadProgressChangedEventHandler(DownloadProgressChange);
                        if (info.WebClient.IsBusy)
                        {
                            info.WebClient.CancelAsync();
                        }
                        info.WebClient.Dispose();
                        m_downloadInfoList.Remove(info);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Download progress changed event.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">DownloadProgressChangedEventArgs</param>
        private void DownloadProgressChange(object sender, DownloadProgressChangedEventArgs e)
        {
            // The client must be started with the download's Guid as user state. The Guid
            // constructor throws when the user state is not in Guid format.
            Guid guid = new Guid(e.UserState.ToString());
            DownloadInfo info = GetDownloadInfoByGuid(guid);
            // Events for downloads that are no longer in the queue, such as released ones, are
            // ignored.
            if (info != null)
            {
                // The first progress report moves a download from NotStarted to Busy.
                if (info.Status == DownloadStatus.NotStarted)
                {
                    info.Status = DownloadStatus.Busy;
                }
                info.ProgressPercentage = e.ProgressPercentage;
                info.TotalBytesToReceive = e.TotalBytesToReceive;
                info.UserState = e.UserState;
                info.BytesReceived = e.BytesReceived;
                // For example, if a finished file of 500000 bytes is followed by 200000 bytes of
                // the current download, this gives 700000. Only the download that raised this
                // event adds its current bytes.
                m_bytesRecieved = m_bytesRecievedTotal + e.BytesReceived;
                if (DownloadProgressChangedEvent != null)
                {
                    byte percentageDonAll = this.GetPercentageDoneAll();
                    DownloadProgChangedEventArgs progArgs = new DownloadProgChangedEventArgs(
                        e.UserState, e.BytesReceived, e.TotalBytesToReceive, percentageDonAll);
                    DownloadProgressChangedEvent(sender, progArgs);
                }
            }
        }

        /// <summary>
        /// Download complete event.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">AsyncCompletedEventArgs</param>
        private void DownloadFileComplete(object sender, AsyncCompletedEventArgs e)
        {
            Guid guid = new Guid(e.UserState.ToString());
            DownloadInfo info = GetDownloadInfoByGuid(guid);
            DownloadCompletedEventArgs args = null;
            if (info != null && sender == info.WebClient)
            {
                info.Cancelled = e.Cancelled;
                info.Completed = true;
                info.UserState = e.UserState;
                info.Error = e.Error == null ? string.Empty : e.Error.Message;
                // A download counts as failed when it is cancelled, reports an error, or its
                // received byte count differs from the last reported total, even when no error was
                // given.
                if (e.Cancelled ||
                    (e.Error != null) ||
                    info.BytesReceived != info.TotalBytesToReceive)
                {
                    info.Status = DownloadStatus.Failed;
                }
                else
                {
                    info.Status = DownloadStatus.Succeeded;
                    // Only succeeded downloads add their total to the running sum, so the speed
                    // counts bytes from finished downloads plus the one in progress.
                    m_bytesRecievedTotal += info.TotalBytesToReceive;
                }
                // The completed event fires for every failed mirror attempt, before any retry
                // starts. Subscribers can therefore see Succeeded false, and an AllCompleted value
                // taken before the retry, for a download that may still succeed on another mirror.
                if (DownloadCompletedEvent != null)
                {
                    bool allCompleted = GetAllCompleted();
                    args = new DownloadCompletedEventArgs(
                        e.Error, e.Cancelled, e.UserState,
                        info.Status == DownloadStatus.Succeeded, allCompleted,
                        info.LocalDownloadPath, info.BytesReceived);
                    DownloadCompletedEvent(this, args);
                }
                // A failed download moves on to the next mirror only if it was not cancelled and a
                // later address exists. With three addresses, a failure at index 1 passes (3 > 2)
                // and retries index 2, while a failure at index 2 stops (3 > 3 is false).
                if (info.Status == DownloadStatus.Failed &&
                        !info.Cancelled &&
                        info.DownloadURIs.Length > info.DownloadURIIndex + 1)
                {
                    // The next index is read before Reset(true) and written back after it, so the
                    // index in place after the reset is the one that Start uses.
                    int nextIndex = info.DownloadURIIndex;
                    nextIndex++;
                    info.Reset(true);
                    info.DownloadURIIndex = nextIndex;
                    try
                    {
                        Start(info);
                    }
                    catch (Exception ex)
                    {
                        DoLog(ex.Message);
                        // When the retry cannot start, the same event arguments are raised a
                        // second time with Succeeded forced to false.
                        if (DownloadCompletedEvent != null)
                        {
                            args.Succeeded = false;
                            DownloadCompletedEvent(this, args);
                        }
                    }
                }
            }
        }
        #endregion ClassImplementation

        #region PublicMethods

        /// <summary>
        /// Starts the download described by the DownloadInfo object.
        /// </summary>
        /// <param name="downloadInfo">DownloadInfo object that describes the download</param>
        public void Start(DownloadInfo downloadInfo)
        {
            byte percentageDonAll = this.GetPercentageDoneAll();

            DoLog("DownloadBeforeStart...");
            DownloadProgChangedEventArgs progArgs =
                new DownloadProgChangedEventArgs(
                downloadInfo.Guid, 0, 0, percentageDonAll);
            // Only the first Start sets the start time and clears the byte counters, because zero
            // means nothing has started yet. Later starts, including mirror retries, keep
            // measuring from that first start.
            if (m_downloadStartTime == 0)
            {
                m_downloadStartTime = Environment.TickCount;
                m_bytesRecieved = 0;
                m_bytesRecievedTotal = 0;
            }
            // Subscribers get a zero-byte progress report before the download itself starts. Its
            // overall percentage is computed before this download has any bytes.
            if (DownloadProgressChangedEvent != null)
            {
                DownloadProgressChangedEvent(this, progArgs);
            }
            downloadInfo.Start();
        }

        /// <summary>
        /// Releases manageable resources of all command invokers, including busy ones
        /// </summary>
        public void ReleaseAll()
        {
            DownloadStatus type = DownloadStatus.NotStarted
                | DownloadStatus.Busy
                | DownloadStatus.Failed
                | DownloadStatus.Succeeded;
            Release(type);
        }

        /// <summary>
        /// Releases manageable resources of all command invokers if they have failed.
        /// </summary>
        public void ReleaseFailed()
        {
            DownloadStatus type = DownloadStatus.Failed;
            Release(type);
        }

        /// <summary>
        /// Releases manageable resources of all command invokers if they succeeded.
        /// </summary>
        public void ReleaseSucceeded()
        {
            DownloadStatus type = DownloadStatus.Succeeded;
            Release(type);
        }

        /// <summary>
        /// Cancels ongoing download
        /// </summary>
        /// <param name="guid">guid of the download to cancel</param>
        public void Cancel(string guid)
        {
            if (String.IsNullOrEmpty(guid))
            {
                throw new ArgumentNullException("Invalid Guid passed to PercentageDone");
            }
            DownloadInfo info = GetDownloadInfoByGuid(new Guid(guid));
            // Unknown and already completed downloads are left unchanged.
            if (info != null && !info.Completed)
            {
                // Only asynchronous downloads are cancelled on the client. Synchronous ones are
                // only flagged here.
                if (info.AssynchronDownload)
                {
                    info.WebClient.CancelAsync();
                }
                info.Cancelled = true;
            }
        }

        /// <summary>
        /// Cancels _all_ ongoing downloads
        /// </summary>
        public void CancelAll()
        {
            foreach (DownloadInfo info in m_downloadInfoList)
            {
                // Only downloads whose status is exactly Busy are cancelled. Cancel does not
                // change the list, so enumerating it with foreach stays valid.
                if (info.Status == DownloadStatus.Busy)
                {
                    Cancel(info.Guid.ToString());
                }
            }
        }

        /// <summary>
        /// Retrieves the status of the passed download
        /// </summary>
        /// <param name="guid">Guid of the download as string</param>
        /// <returns>Returns DownloadStatus type</returns>
        public DownloadStatus Status(string guid)
        {
            if (String.IsNullOrEmpty(guid))
            {
                throw new ArgumentNullException("Invalid Guid passed to PercentageDone");
            }
            DownloadInfo info = GetDownloadInfoByGuid(new Guid(guid));
            if (info != null)
            {
                return info.Status;
            }
            // An unknown Guid gives None instead of throwing.
            return DownloadStatus.None;
        }

        /// <summary>
        /// Gets the percentage done based on guid of the requested  DownloadInfo object
        /// </summary>
        /// <param name="guid">guid as string</param>
        /// <returns>Percentage done as int</returns>
        public int PercentageDone(string guid)
        {
            if (String.IsNullOrEmpty(guid))
            {
                throw new ArgumentNullException("Invalid Guid passed to PercentageDone");
            }
            DownloadInfo info = GetDownloadInfoByGuid(new Guid(guid));
            if (info != null)
            {
                return info.ProgressPercentage;
            }
            // An unknown Guid gives -1, which no real percentage can be.
            return -1;
        }

        /// <summary>
        /// Creates a WebClient for handling the actual downloading
        /// </summary>
        /// <returns></returns>
        public RendazoWebClient CreateWebClient()
        {
            return CreateWebClient(RequestCacheLevel.Default, 0);
        }

        /// <summary>
        /// Creates a WebClient for handling the actual downloading
        /// </summary>
        /// <param name="cacheLevel">cacheLevel to use for the actual downloading</param>
        /// <returns>a RendazoWebClient to handle the actual downloading</returns>
        public RendazoWebClient CreateWebClient(RequestCacheLevel cacheLevel)
        {
            return CreateWebClient(cacheLevel, 0);
        }

        /// <summary>
        /// Creates a WebClient for handling the actual downloading
        /// </summary>
        /// <param name="cacheLevel">cacheLevel to use for the actual downloading</param>
        /// <param name="timeOut"> </param>
        /// <returns>a RendazoWebClient to handle the actual downloading</returns>
        public RendazoWebClient CreateWebClient(RequestCacheLevel cacheLevel, int timeOut)
        {
            return CreateWebClient(cacheLevel, null, timeOut);
        }

        /// <summary>
        /// Creates a WebClient for handling the actual downloading
        /// </summary>
        /// <param name="cacheLevel">cacheLevel to use for the actual downloading</param>
        /// <param name="addHeaders"> </param>
        /// <param name="timeOut"> </param>
        /// <returns>a RendazoWebClient to handle the actual downloading</returns>
        public RendazoWebClient CreateWebClient(RequestCacheLevel cacheLevel, List<string> addHeaders, int timeOut)
        {
            // A positive timeout replaces the handler's own timeout, so it also applies to clients
            // created later. Zero keeps the current value.
            if (timeOut > 0)
            {
                m_timeOut = timeOut;
            }
            RendazoWebClient client = new RendazoWebClient(m_downloadType, m_logWriter);
            client.TimeOut = m_timeOut;
            client.PreAuthenticate = m_preAuthenticate;
            client.CachePolicy = new RequestCachePolicy(cacheLevel);
            client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR v2.0.50727;)");
            if (addHeaders != null && addHeaders.Count > 0)
            {
                foreach (string header in addHeaders)
                {
                    client.Headers.Add(header);
                }
            }
            // Every client reports to this handler. Release detaches these handlers again before
            // the client is disposed.
            client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(DownloadFileComplete);
            client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.DownloadProgressChange);
            return client;
        }

        /// <summary>
        /// Downlaods one file as specified by downloadURI to the passed local path and fileName
        /// </summary>
        /// <param name="downloadGuid">GUID describing the download NOTE! no duplicated guid's allowed</param>
        /// <param name="downloadLocations">The URI's to download from.</param>
        /// <param name="localPath">Local path to download to</param>
        /// <param name="localName">Local file name</param>
        /// <param name="proxyInfo">Proxy info</param>
        /// <param name="autostart">Start immediatly yes or no</param>
        public void GetFile(
            Guid downloadGuid,
            Uri[] downloadLocations,
            string localPath,
            string localName,
            ZalbenixProxyHandler proxyInfo,
            bool autostart)
        {
            try
            {
                if (downloadLocations == null ||
                    downloadLocations.Length == 0)
                {
                    throw new ArgumentNullException(
                        "No download location passed to GetFile");
                }
                // Appending a blank name and trimming it leaves a trailing separator. For example,
                // "C:\dl" becomes "C:\dl\ " and then "C:\dl\", so the file name can be
                // concatenated directly.
                localPath = Path.Combine(localPath, " "); //makes sure localPath ends with a directory separator
                localPath = localPath.Trim();
                // Duplicate Guids are rejected before anything on disk is touched, because events
                // locate downloads by Guid.
                DownloadInfo info = GetDownloadInfoByGuid(downloadGuid);
                if (info != null)
                {
                    throw new ArgumentException("Download with this GUID already exists");
                }
                if (!Directory.Exists(localPath))
                {
                    throw new DirectoryNotFoundException(
                        String.Format("Target directory \"{0}\" doesn't exists",
                        localPath));
                }
                if (Directory.Exists(localPath + localName))
                {
                    throw new IOException(String.Format("Target file \"{0}\" is directory",
                        localPath + localName));
                }

                // Any existing file at the target path is deleted before the new download is
                // created.
                FileUtils.ForceDeleteFile(localPath + localName);
                RequestCacheLevel cacheLevel = RequestCacheLevel.Default;

                RendazoWebClient client = CreateWebClient(cacheLevel);
                info = new DownloadInfo(
                   downloadGuid, downloadLocations,
                   localPath + localName, client,
                   m_downloadType, proxyInfo, this);
                info.AssynchronDownload = m_assynchronDownload;
                info.AutoStart = autostart;

                // The download is queued before it starts, so the progress and completion handlers
                // can find it by its Guid.
                m_downloadInfoList.Add(info);
                if (autostart)
                {
                    Start(info);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion PublicMethods

        #region IDisposable Members

        public void Dispose()
        {
            // The flag is set first, so repeated calls, including the one from the finalizer, do
            // nothing.
            if (!m_alreadyDisposed)
            {
                m_alreadyDisposed = true;
                // The timer is stopped before the downloads are released, so its callback stops
                // updating the speed for this handler.
                m_timer.Dispose();
                ReleaseAll();
                m_logWriter = null;
                GC.SuppressFinalize(this);
            }
        }

        #endregion
    }
}
