/*
 * Downloads files, plugins and update modules for the main form by first probing each remote URI
 * with an HTTP request and then handing the transfers to a DownloadHandler that the form polls on
 * the UI thread. DownloadFiles and DownloadUpdates each create their own DownloadHandler and pump
 * Application.DoEvents in a sleeping wait loop. They watch m_cancelDownload and
 * m_applicationClosing, so a user cancel or a close request can stop a transfer. Both push the
 * caption on m_captionStack and clear m_canClose while running, and restore both in a finally
 * block. Results are integer codes, 0 for success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;
using System.Security;
using System.Security.Principal;
using System.Runtime.Remoting;
using System.Net;
using System.Net.NetworkInformation;


using Microsoft.Win32;
using mshtml;

using Rendazo.LorleVan;
using Rendazo.LansaLin;
using Rendazo.Plugin;
using Rendazo.MetaPluginManager;

namespace Rendazo.Zalbenix
{
    /// <summary>
    /// Zalbenix Internet Forms Filling Application.
    /// Zalbenix main form
    /// with call-back function used by COM event handler 
    /// </summary>

    [ComVisible(true)]
    public partial class FormZalbenix : Form
    {
        #region Class variables
        ShowContentDelegate m_ActivateWebSite;

        HTTPPostDelegate m_CheckHTTPPost;

        FormSubmitDelegate m_CheckForSubmit;

        GotoStartPageDelagate m_DoGotoHomePage;

        OnWaitWorkerDelegate m_onWaitWorker;

        AutoNavigateStatus m_autoNavigate;
        ForcedOfflineTypeEnum m_forcedOfflineType;

        bool m_showHtmlWaitPage;
        /// <summary>
        /// Set to request that a running download stop. Both download loops poll it together with
        /// m_applicationClosing, and reset it to false when they start or when the user declines
        /// the cancel prompt.
        /// </summary>
        bool m_cancelDownload;
        /// <summary>
        /// Polled by the download loops as a close request; while it is set, a transfer ends with
        /// ERROR_DOWNLOAD_CLOSE, after confirmation where one is asked. Both download methods clear
        /// it in their finally blocks, so a close request raised during a download doesn't outlive
        /// it.
        /// </summary>
        bool m_applicationClosing;
        bool m_keepPluginsAlive;
        bool m_directPost;
        bool m_doLog;
        bool m_forceHiddenValues;
        bool m_isLocalPage;

        bool m_ignorePage;
        bool m_pluginsLoaded;
        bool m_docHasRendazoXml;
        /// <summary>
        /// Cleared for the whole span of DownloadFiles and DownloadUpdates, and set back to true in
        /// their finally blocks whatever the outcome.
        /// </summary>
        bool m_canClose;
        /// <summary>
        /// volatile, so every read goes to memory and a value written by another thread is seen by
        /// code that polls it.
        /// </summary>
        volatile bool m_dataArrived;

        bool m_showUpdateInfoCaption;
        bool m_onlineAction;
        bool m_forcePluginDownload;
        bool m_debug;
        bool m_debug_time;
        bool m_contextMenuEnabled;
        bool m_ignoreDrmSignature;
        bool m_versionChanged;
        bool m_hiddenFieldsAsync;
        bool m_alwaysRegetValues;
        bool m_useInternalResource;
        bool m_forceSetFormAction;
        uint m_monitorNo;

        int m_lastNavigateError;

        /// <summary>
        /// Running byte counters for progress, reset to zero at the start of each DownloadFiles
        /// batch and of each update module; DownloadUpdates divides m_progressDownloadSize by
        /// m_moduleDownloadSize for its percentage.
        /// </summary>
        long m_progressDownloadSize;
        long m_progressReceivedSize;

        /// <summary>
        /// Expected byte size of the update module in progress, converted from
        /// ModuleUpdateInfo.PatchSize; it is the divisor of the percentage shown in the minimized
        /// caption.
        /// </summary>
        long m_moduleDownloadSize;
        /// <summary>
        /// Latest value read from DownloadHandler.DownloadSpeed on each poll; DownloadUpdates
        /// divides it by 1024 for the kb/s figure in the caption.
        /// </summary>
        double m_downloadSpeed;

        SecureString m_password;

        Windows.Controls.IWebBrowser2 IMainDisp;
        Windows.Controls.IWebBrowser2 ICurrentDisp;
        IHTMLDocument2 IMainDocument;

        List<plugin> m_pendingPluginsToDownload;

        LogWriter LogfileWriter;
        CmdLineParameters CmdLineParameters;
        ZalbenixPluginHandler PluginHandler;
        BdmscEmbeddedXmlHandler EmbeddedXmlHandler;
        BdmscDocHandler DocHandler;
        BdmscConfigFileHandler ConfigFileHandler;
        CalvaLor PluginManager;
        /// <summary>
        /// Created anew by DownloadFiles and DownloadUpdates, then disposed and set to null in
        /// their finally blocks, so it is non-null only while one of them runs.
        /// </summary>
        DownloadHandler DownloadHandler;
        /// <summary>
        /// Proxy settings used for the probe requests in GetDownloadFileSize and passed to every
        /// DownloadHandler.GetFile call; after GetProxyCredentials returns true, a failed download
        /// is given ProxyInfo again through SetProxy.
        /// </summary>
        ZalbenixProxyHandler ProxyInfo;

        Windows.Controls.CyleVel rendazoBrowser;
        IContainer components;
        Windows.Controls.RendazoRegistrationControl rendazoRegistrationControl;

        #endregion

        #region Download functions

        /// <summary>
        /// Get download path for this application
        /// </summary>
        private void GetDownloadPath()
        {
            // When GetZalbenixPath returns false, the temporary file location is used as the
            // download path instead of whatever the ref argument holds.
            if (!ZalbenixHelper.GetZalbenixPath("download", ref m_downloadPath, true))
            {
                m_downloadPath = m_tempFileLocation;
            }
        }

        /// <summary>
        /// Check remote path and file and get the size for
        /// multible specified files to download
        /// </summary>
        private bool GetDownloadFileSize(List<DownloadFileInfo> downloadFiles, ref string errorInfo)
        {
            // Returns true only when every entry answered 200 OK; each such entry gets
            // RemoteExists, ContentType, the final ResponseUri and Size filled in. errorInfo stays
            // empty when a file merely failed with a WebException, so callers must read each
            // entry's ErrorInfo for the cause.
            errorInfo = String.Empty;

            // A null or empty list is refused outright, so the i > 0 test at the end never treats
            // an empty list as complete.
            if (downloadFiles == null || downloadFiles.Count == 0)
            {
                errorInfo = "GetDownloadFileSize: No remote file(s) specified";
                return false;
            }

            HttpWebRequest httpWebRequest = null;
            HttpWebResponse httpWebResponse = null;

            // i counts files that answered 200 OK; the result compares it with the list length.
            int i = 0;
            bool loop1 = true;

            for (int ii = 0; ii < downloadFiles.Count; ii++)
            {
                try
                {
                    // loop1 lets one file be probed again: it is cleared before each attempt and
                    // set only when a 407 answer led GetProxyCredentials to return true.
                    loop1 = true;
                    while (loop1)
                    {
                        loop1 = false;

                        httpWebRequest = (HttpWebRequest)WebRequest.Create(downloadFiles[ii].RemoteUri);
                        // Timeout is in milliseconds, so each probe waits at most five seconds for
                        // a response.
                        httpWebRequest.Timeout = 5000;
                        httpWebRequest.Proxy = ProxyInfo.WebProxy;
                        // The proxy's credentials, when it has any, are reused for the target
                        // server; otherwise the default credentials of the logged-on Windows user
                        // are sent.
                        if (httpWebRequest.Proxy != null && httpWebRequest.Proxy.Credentials != null)
                        {
                            httpWebRequest.Credentials = httpWebRequest.Proxy.Credentials;
                        }
                        else
                        {
                            httpWebRequest.UseDefaultCredentials = true;
                        }

                        try
                        {
                            // GetResponse issues a GET; only the status and headers are used here,
                            // and the body stream is never read.
                            httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                            WriteLog(String.Format("Info checking remote file '{0}' content-type: {1}  size: {2}",
                                downloadFiles[ii],
                                httpWebResponse.ContentType,
                                httpWebResponse.ContentLength));

                            if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                            {
                                SetOnlineAction(true);
                                i++;

                                downloadFiles[ii].RemoteExists = true;
                                // ResponseUri is the address after any redirects, so later
                                // downloads go to the final location. ContentLength is -1 when the
                                // server sends no length, and that value is stored unchanged in
                                // Size.
                                downloadFiles[ii].ContentType = httpWebResponse.ContentType.ToLower();
                                downloadFiles[ii].RemoteUri = httpWebResponse.ResponseUri;
                                downloadFiles[ii].Size = httpWebResponse.ContentLength;
                                downloadFiles[ii].ErrorInfo = String.Empty;

                            }
                            else
                            {
                                // A non-OK response that doesn't raise a WebException stops the
                                // whole check at once with false, leaving later entries unprobed.
                                errorInfo = string.Format("Error checking remote file '{0}' HttpStatus: {1}",
                                    downloadFiles[ii].RemoteUri.ToString(), 
                                    httpWebResponse.StatusCode);
                                downloadFiles[ii].ErrorInfo = errorInfo;
                                return false;
                            }
                        }
                        catch (WebException wex)
                        {
                            WriteLog("Exception GetDownloadFileSize: " + wex.Message);
                            WriteLog(wex);
                            downloadFiles[ii].ErrorInfo = wex.Message;
                            // Only a protocol error carries an HTTP status, and the first
                            // three-digit 4xx or 5xx number in the message is taken as the code.
                            // For a message containing (407), the user is asked for proxy
                            // credentials, and loop1 requests the same file again when
                            // GetProxyCredentials returns true. Any other failure leaves the file
                            // uncounted, and the loop moves on to the next file.
                            if (wex.Status == WebExceptionStatus.ProtocolError)
                            {
                                List<string> regResult = new List<string>();
                                if (ZalbenixHelper.RegexSearcher(wex.Message, "[4-5][0-9]{2}", regResult))
                                {
                                    int code = 0;
                                    int.TryParse(regResult[0], out code);
                                    if (code == 407)
                                    {
                                        loop1 = GetProxyCredentials(true);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception outside the WebException handler ends the whole check with
                    // false and a message naming the file.
                    errorInfo = String.Format("Remote file '{0}' Exception: {1}", downloadFiles[ii], ex.Message);
                    WriteLog("Exception occurred in GetDownloadFileSize: " + errorInfo);
                    WriteLog(ex);
                    return false;
                }
                // Aborts the last request made for this file before the next file's request is
                // created.
                httpWebRequest.Abort();
            }
            // Worked example: three files where the second returns 404 give i = 2. The result is
            // false, errorInfo stays empty, and the second entry's ErrorInfo holds the exception
            // message.
            if (i > 0)
            {
                return (i == downloadFiles.Count);
            }
            return false;
        }

        /// <summary>
        /// Download file from formerly defined remote server
        /// </summary>
        private int DownloadFile(string downloadFile, string downloadPath, bool silent)
        {
            // Wraps the ref overload and discards the local target path; the int result is passed
            // back unchanged, 0 meaning success.
            string target = string.Empty;

            return DownloadFile(downloadFile, downloadPath, ref target, silent);
        }

        /// <summary>
        /// Download file from formerly defined remote server
        /// </summary>
        private int DownloadFile(string downloadFile, string downloadPath, ref string localTarget, bool silent)
        {
            // localTarget is cleared first, so a failed download never leaves a stale path in the
            // caller's variable; it receives file2download.LocalTarget only when the result is 0.
            localTarget = String.Empty;

            DownloadFileInfo file2download = new DownloadFileInfo(downloadFile, downloadPath, false);

            int retVal = DownloadFile(file2download, false);
            if (retVal == 0)
            {
                localTarget = file2download.LocalTarget;
            }
            return retVal;
        }

        /// <summary>
        /// Download specified file
        /// </summary>
        private int DownloadFile(DownloadFileInfo downloadFile, bool silent)
        {
            // Wraps a single entry in a one-item list so it goes through the same probe, download
            // and counting steps as a batch.
            List<DownloadFileInfo> downloadFiles = new List<DownloadFileInfo>();
            downloadFiles.Add(downloadFile);
            return DownloadFiles(downloadFiles, silent);
        }

        /// <summary>
        /// Download missing plugins
        /// </summary>
        private bool DownloadPlugins(List<plugin> pluginsToDownload)
        {
            // Returns true only after every plugin was downloaded and copied into m_pluginsPath; a
            // null or empty list, a failed download or the first failed copy give false.
            bool doInstall = false;
            if (pluginsToDownload != null && pluginsToDownload.Count > 0)
            {
                List<DownloadFileInfo> downloadFiles = new List<DownloadFileInfo>();
                string remotePath = string.Empty;
                DownloadFileInfo downloadFileInfo;
                int retVal = 0;
                foreach (plugin plugin in pluginsToDownload)
                {
                    // Only the first URL in DownloadUrls is used; an empty DownloadUrls list makes
                    // this indexer throw, and the exception leaves the method.
                    remotePath = plugin.DownloadPaths.DownloadUrls[0];
                    downloadFileInfo = new DownloadFileInfo(plugin.DownloadPaths.DownloadUrls[0], m_downloadPath, false);
                    downloadFiles.Add(downloadFileInfo);
                }

                // The batch runs silently, so no status text is written and a cancel request stops
                // it without asking.
                retVal = DownloadFiles(downloadFiles, true);
                if (retVal == 0)
                {
                    string localTargetpath = string.Empty;
                    string installTargetpath = String.Empty;
                    FileUtils.FileError fErr = 0;
                    foreach (DownloadFileInfo downloadFile in downloadFiles)
                    {
                        installTargetpath = Path.Combine(m_pluginsPath, downloadFile.LocalFilename);
                        localTargetpath = downloadFile.LocalTarget;
                        try
                        {
                            // FILE_COPY_GREATER leaves the version comparison to
                            // CopyFileWithVersionCheck. Any exception from it is mapped to
                            // FILE_ERROR_COPY_FILE, so it ends the install loop instead of leaving
                            // the method.
                            fErr = FileUtils.CopyFileWithVersionCheck(localTargetpath, installTargetpath, FileUtils.FileCopyEnum.FILE_COPY_GREATER, null);
                        }
                        catch
                        {
                            fErr = FileUtils.FileError.FILE_ERROR_COPY_FILE;
                        }
                        WriteLog(String.Format("Copy plugin from \"{0}\" to \"{1}\": [{2}]", localTargetpath, installTargetpath, (int)fErr));

                        // FILE_ERROR_NOTHING and FILE_ERROR_COPY_CRITERIA both count as
                        // acceptable. Any other result stops the loop, leaving later downloaded
                        // plugins uncopied and the method returning false.
                        doInstall = (fErr == FileUtils.FileError.FILE_ERROR_NOTHING || fErr == FileUtils.FileError.FILE_ERROR_COPY_CRITERIA);
                        if (!doInstall)
                            break;
                    }
                }
            }
            return doInstall;
        }

        /// <summary>
        /// Download file(s) from formerly defined remote server
        /// </summary>
        private int DownloadFiles(List<DownloadFileInfo> downloadFiles, bool silent)
        {
            // s_size holds only the text of the latest error: GetDownloadFileSize writes into it
            // and later branches overwrite it, and it is never returned.
            string s_size = String.Empty;

            // retVal starts as ERROR_GENERAL. m_cancelDownload is cleared so that a cancel left
            // over from an earlier download doesn't stop this one.
            int retVal = (int)DocumentVariableEnum.ERROR_GENERAL;
            m_cancelDownload = false;

            // Every file must be reachable before anything is downloaded; one failed probe makes
            // the whole batch return ERROR_SERVER_NOTFOUND without any transfer.
            if (GetDownloadFileSize(downloadFiles, ref s_size))
            {
                WriteLog(String.Format("Start Downloading {0} file(s)", downloadFiles.Count));

                // Despite its prefix, m_downloadCount is a local: the number of files found on
                // disk after their transfer, compared with the list length at the end.
                int m_downloadCount = 0;
                m_downloadSpeed = 0.0;

                // The caption is saved here and popped in the finally block, so it is restored on
                // every exit, including the early returns below.
                m_captionStack.Push(this.Text);

                m_canClose = false;

                DownloadHandler = new DownloadHandler();
                // Each transfer's state is watched through DownloadInfo.Status in the polling loop
                // below, not through a blocking call.
                DownloadHandler.TimeOut = 9900;
                DownloadHandler.Preauthenticate = true;
                try
                {
                    DownloadHandler.LogWriter = LogfileWriter;
                    DownloadHandler.DownloadCompletedEvent += new DownloadHandler.CompletedEventHandler(DownloadCompleted);
                    DownloadHandler.DownloadProgressChangedEvent += new DownloadHandler.DownloadProgChangedEventHandler(DownloadProgressChange);
                    DownloadHandler.AssynchronDownload = true;
                    DownloadHandler.DownloadType = RendazoWebClient.DownloadTypeEnum.DownloadTypeOther;
                    try
                    {
                        if (!silent)
                        {
                            // The overall progress bar is reset only when not silent, but it is
                            // set to 100 at the end in either case.
                            AdjustDownloadProgressInfo(0, "ID_Progress_Bar_All", "ID_Progress_Percent_All");
                        }
                        int tc = 0;

                        string localFilename = String.Empty;
                        string localPath = String.Empty;

                        // A one-element array reused for every file, since GetFile takes an array
                        // of URIs.
                        Uri[] url = new Uri[1];

                        m_progressDownloadSize = 0L;
                        m_progressReceivedSize = 0L;

                        foreach(DownloadFileInfo downloadFile in downloadFiles)
                        {
                            try
                            {
                                Guid guid = Guid.NewGuid();

                                url[0] = downloadFile.RemoteUri;

                                localFilename = downloadFile.LocalFilename;
                                localPath = downloadFile.LocalPath;

                                // A missing target folder ends the batch at once with -205; files
                                // already downloaded in this call stay on disk.
                                if (!Directory.Exists(localPath))
                                {
                                    retVal = -205;

                                    s_size = String.Format("Error: destination path \"{0}\" for download doesn't exist", localPath);
                                    downloadFile.ErrorInfo = s_size;
                                    WriteLog(s_size);
                                    return retVal;
                                }

                                if (!silent)
                                {
                                    DocHandler.SetStatusText(String.Format("{0} ", downloadFiles.Count), "ID_Update_Module_Count");
                                    DocHandler.SetStatusText(String.Format("{0} ", (m_downloadCount + 1)), "ID_Update_Module");
                                    DocHandler.SetStatusText(String.Format(" Lade Datei: {0}", downloadFile.RemoteUri), "status");
                                }

                                WriteLog(String.Format("Start Downloading {0}", downloadFile));

                                // The entry at Count - 1 is taken as this file's DownloadInfo;
                                // ReleaseSucceeded and ReleaseFailed run after each file, before
                                // the next GetFile.
                                DownloadHandler.GetFile(guid, url, localPath, localFilename, ProxyInfo, true);
                                DownloadInfo downloadInfo = DownloadHandler[DownloadHandler.Count - 1];

                                // tc marks the start of the current attempt in
                                // Environment.TickCount milliseconds and is reset on each restart,
                                // so the timeouts measure one attempt, not the whole file.
                                tc = System.Environment.TickCount;

                            // Label for the goto below, which re-enters this wait loop after a
                            // proxy retry.
                            waitForDownload:
                                while (downloadInfo.Status == DownloadStatus.NotStarted || downloadInfo.Status == DownloadStatus.Busy)
                                {
                                    // DoEvents lets the form handle input while waiting, which is
                                    // how the cancel and close flags can change during this loop.
                                    Application.DoEvents();

                                    if (m_cancelDownload || m_applicationClosing)
                                    {
                                        // In silent mode a cancel or close request is honoured
                                        // without asking. Answering No clears both flags and the
                                        // wait goes on, so a close request refused here has to be
                                        // raised again.
                                        if (silent || MessageBox.Show("Möchten den Download wirklich abbrechen?", "Abbruch", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                                        {
                                            if (m_applicationClosing)
                                            {
                                                WriteLog(String.Format("Warning closing application during downloading files(s)."));
                                                retVal = (int)DocumentVariableEnum.ERROR_DOWNLOAD_CLOSE;
                                            }
                                            else
                                            {
                                                WriteLog(String.Format("Warning cancelling file(s) download."));
                                                retVal = (int)DocumentVariableEnum.ERROR_DOWNLOAD_CANCEL;
                                            }

                                            DownloadHandler.CancelAll();
                                            SetDocCursor(false, true);
                                            DocHandler.SetStatusText("Der Vorgang wurde vom Benutzer abgebrochen.", "status");

                                            return retVal;
                                        }
                                        else
                                        {
                                            m_cancelDownload = false;
                                            m_applicationClosing = false;
                                        }
                                    }

                                    // A queued entry that hasn't begun yet is started from here on
                                    // each poll.
                                    if (downloadInfo.Status == DownloadStatus.NotStarted)
                                    {
                                        downloadInfo.Start();
                                    }

                                    // Each poll sleeps 200 ms, so the timeouts below are checked
                                    // about five times a second.
                                    Thread.Sleep(200);

                                    m_downloadSpeed = DownloadHandler.DownloadSpeed;

                                    // Three cases restart or end the attempt: still NotStarted
                                    // after TIMEOUT_DOWNLOAD_STARTING, Busy with no byte received
                                    // after TIMEOUT_DOWNLOAD_BUSY, or Tag already at 2. Tag counts
                                    // restarts: the first two timeouts reget with Tag going from 0
                                    // to 1 and from 1 to 2. The next poll while the entry is still
                                    // NotStarted or Busy returns ERROR_DOWNLOAD_BUHLSVR.
                                    if (((System.Environment.TickCount - tc > ZalbenixConsts.TIMEOUT_DOWNLOAD_STARTING) && (downloadInfo.Status == DownloadStatus.NotStarted)) ||
                                        ((System.Environment.TickCount - tc > ZalbenixConsts.TIMEOUT_DOWNLOAD_BUSY) && (downloadInfo.Status == DownloadStatus.Busy) && downloadInfo.BytesReceived == 0) ||
                                        (downloadInfo.Tag >= 2))
                                    {
                                        if (downloadInfo.Tag >= 2)
                                        {
                                            s_size = downloadInfo.DownloadURI.ToString();
                                            retVal = (int)DocumentVariableEnum.ERROR_DOWNLOAD_BUHLSVR;
                                            return retVal;
                                        }

                                        // Tag + 1 is logged as the number of this restart.
                                        WriteLog(String.Format("Timeout: restarting download [{0}]", downloadInfo.Tag + 1));

                                        WriteLog(String.Format("Reget download: {0}", downloadInfo.Guid.ToString()));
                                        // Reget restarts the entry; Tag and tc are updated after
                                        // the short pause, so the next timeout is measured from
                                        // the restart.
                                        downloadInfo.Reget();
                                        Thread.Sleep(100);
                                        downloadInfo.Tag++;
                                        tc = System.Environment.TickCount;
                                    }

                                }

                                // A failed transfer is retried only when not silent, a WebClient
                                // is present, it reports ProxyAuthNeeded and GetProxyCredentials
                                // returns true. That retry also raises Tag, so it counts toward
                                // the limit of two restarts. Every other failure returns
                                // ERROR_DOWNLOAD_EXCEPTION.
                                if (downloadInfo.Status == DownloadStatus.Failed)
                                {
                                    WriteLog(String.Format("Error download at '{0}'", downloadInfo.DownloadURI));
                                    WriteLog(downloadInfo.Error);
                                    if (downloadInfo.WebClient != null)
                                    {
                                        if (!silent)
                                        {
                                            if (downloadInfo.WebClient.ProxyAuthNeeded)
                                            {
                                                if (GetProxyCredentials(true))
                                                {
                                                    downloadInfo.SetProxy(ProxyInfo);
                                                    WriteLog(String.Format("Reget download: {0} with changed proxy setting: {1}",
                                                        downloadInfo.Guid.ToString(),
                                                        ((object)ProxyInfo).ToString()));
                                                    downloadInfo.Reget();
                                                    downloadInfo.Tag++;
                                                    tc = System.Environment.TickCount;
                                                    goto waitForDownload;
                                                }
                                            }
                                        }
                                    }
                                    s_size = downloadInfo.DownloadURI.ToString();
                                    retVal = (int)DocumentVariableEnum.ERROR_DOWNLOAD_EXCEPTION;
                                    return retVal;
                                }

                                // After success the form pumps messages and waits 250 ms before
                                // Success is taken from whether LocalTarget exists on disk.
                                if (downloadInfo.Status == DownloadStatus.Succeeded)
                                {
                                    Application.DoEvents();
                                    Thread.Sleep(250);

                                    downloadFile.Success = File.Exists(downloadFile.LocalTarget);
                                }

                                DownloadHandler.ReleaseSucceeded();
                                DownloadHandler.ReleaseFailed();

                                // The count uses plain concatenation of localPath and
                                // localFilename, so the file is found only when localPath ends
                                // with a directory separator.
                                if (File.Exists(localPath + localFilename))
                                {
                                    m_downloadCount++;
                                }

                                Application.DoEvents();
                            }
                            catch (Exception ex)
                            {
                                // An exception for one file is logged and stored in its ErrorInfo,
                                // and the loop goes on. That file isn't counted, so the batch then
                                // ends with -107.
                                WriteLog(String.Format("Exception occurred downloading file \"{0}\"", downloadFile.RemoteUri.ToString()));
                                WriteLog(ex);
                                s_size = ex.Message;
                                downloadFile.ErrorInfo = s_size;
                            }
                        }
                        // -107 means fewer files were found on disk than were requested.
                        if (downloadFiles.Count != m_downloadCount)
                        {
                            WriteLog(String.Format("Error downloading: {0} of {1} files finished successfully.", m_downloadCount, downloadFiles.Count));
                            retVal = -107;
                            return retVal;
                        }
                        else
                        {
                            AdjustDownloadProgressInfo(100, "ID_Progress_Bar_All", "ID_Progress_Percent_All");
                            WriteLog(String.Format("Success downloading {0} files.", m_downloadCount));
                            Application.DoEvents();
                            Thread.Sleep(500);
                        }

                    }
                    catch (Exception ex)
                    {
                        // -106 reports an exception raised outside the per-file try block.
                        WriteLog(String.Format("Exception occurred downloading files."));
                        WriteLog(ex);
                        s_size = ex.Message;

                        retVal = -106;
                        return retVal;
                    }
                    // The event handlers are detached only on this path; the returns above go
                    // straight to the finally block, which disposes the handler.
                    DownloadHandler.DownloadCompletedEvent -= new DownloadHandler.CompletedEventHandler(DownloadCompleted);
                    DownloadHandler.DownloadProgressChangedEvent -= new DownloadHandler.DownloadProgChangedEventHandler(DownloadProgressChange);
                }
                finally
                {
                    // Runs on every exit from the try, including the early returns: closing is
                    // allowed again, a pending close request is dropped, the saved caption is
                    // restored, and the handler is disposed and cleared.
                    m_canClose = true;
                    m_applicationClosing = false;

                    if (m_captionStack.Count > 0)
                    {
                        this.Text = m_captionStack.Pop();
                    }
                    if (!DownloadHandler.AlreadyDisposed)
                    {
                        DownloadHandler.Dispose();
                    }
                    DownloadHandler = null;
                }
                      
                // The result is 0 when every requested file was found on disk and -107 otherwise.
                if (downloadFiles.Count == m_downloadCount)
                {
                    retVal = 0;
                }
                else 
                {
                    retVal = -107;
                }
            }
            else
            {
                // A failed probe reports ERROR_SERVER_NOTFOUND whatever the cause; the probe's
                // message appears only in the log.
                WriteLog(String.Format("Error checking remote file(s) for download: {0}.", s_size));
                retVal = (int)DocumentVariableEnum.ERROR_SERVER_NOTFOUND;
            }
            return retVal;
        }

        /// <summary>
        /// Download file from remote server if remote
        /// file size is larger than local
        /// </summary>
        /// <param name="applicationPath">check local application directory</param>
        /// <param name="updateModules">List with update modules</param>
        /// <param name="downloadFileList">Returns the filenames with download path of the successfull downloaded update files</param>
        private int DownloadUpdates(string downloadPath, string applicationPath, List<ModuleUpdateInfo> updateModules, List<string> downloadFileList, ref string errorInfo)
        {
            // Returns 0 when the number of paths added to downloadFileList equals the total file
            // count of all updatable modules, so downloadFileList should be empty on entry. -100
            // means no modules; -101 means a missing download folder, with its path in errorInfo;
            // ERROR_GENERAL means a missing application folder.
            errorInfo = String.Empty;

            int retVal = (int)DocumentVariableEnum.ERROR_GENERAL;
            m_cancelDownload = false;

            if (updateModules != null && updateModules.Count > 0)
            {
                if (Directory.Exists(downloadPath) && Directory.Exists(applicationPath))
                {
                    downloadPath = Path.Combine(downloadPath, " ").Trim();
                    applicationPath = Path.Combine(applicationPath, " ").Trim();

                    // These are locals despite the m_ prefix. m_filesCheckCounter sums the file
                    // counts of modules whose PatchSize converted, m_filesCounter counts files
                    // found on disk for the current module, and m_updateModuleCounter counts the
                    // modules handled.
                    int m_filesCheckCounter = 0;
                    int m_filesCounter = 0;
                    int m_updateModuleCounter = 0;
                    double percent = 0.0;
                    m_downloadSpeed = 0.0;

                    DownloadHandler = new DownloadHandler();

                    m_captionStack.Push(this.Text);
                    m_canClose = false;

                    try
                    {
                        DownloadHandler.LogWriter = LogfileWriter;
                        DownloadHandler.DownloadCompletedEvent += new DownloadHandler.CompletedEventHandler(DownloadCompleted);
                        DownloadHandler.DownloadProgressChangedEvent += new DownloadHandler.DownloadProgChangedEventHandler(DownloadProgressChange);
                        DownloadHandler.AssynchronDownload = true;
                        DownloadHandler.DownloadType = RendazoWebClient.DownloadTypeEnum.DownloadTypeUpdate;

                        try
                        {
                            foreach (ModuleUpdateInfo updateModule in updateModules)
                            {
                                // Only modules whose CanUpdate reads true, in any letter case, and
                                // that list files are downloaded; other modules are skipped but
                                // still advance the module counter.
                                if (updateModule.CanUpdate.ToLower() == "true" && updateModule.Files != null)
                                {
                                    WriteLog(String.Format("Module: {0}  starting download {1} update files to get.",
                                        updateModule.ModuleName,
                                        updateModule.Files.Length.ToString()));

                                    ConfigFileHandler.GetModuleByName(updateModule.ModuleName);

                                    AdjustDownloadProgressInfo(0, "ID_Progress_Bar_All", "ID_Progress_Percent_All");

                                    try
                                    {
                                        // PatchSize must convert to a 32-bit integer. If it
                                        // doesn't, the exception is logged, the module's file
                                        // count is left out of m_filesCheckCounter, and
                                        // m_moduleDownloadSize keeps its previous value. The
                                        // module still downloads, but the final total no longer
                                        // matches and the method returns -107.
                                        m_moduleDownloadSize = Convert.ToInt32(updateModule.PatchSize);
                                        m_filesCheckCounter += updateModule.Files.Length;
                                    }
                                    catch (Exception ex)
                                    {
                                        WriteLog("Exception: convertig file size to numeric value");
                                        WriteLog(ex);
                                    }

                                    int tc = 0;

                                    string eachFile = String.Empty;
                                    string remotePath = updateModule.DownloadPath;
                                    // The same separator step as for the local paths, so each file
                                    // name can be appended to the module's DownloadPath.
                                    remotePath = Path.Combine(remotePath, " ").Trim();
                                    Uri[] url = new Uri[1];
                                    m_filesCounter = 0;
                                    m_progressDownloadSize = 0L;
                                    m_progressReceivedSize = 0L;

                                    percent = 0.0;

                                    foreach (UpdateFileInfo file in updateModule.Files)
                                    {
                                        Guid guid = Guid.NewGuid();
                                        eachFile = file.FileName;
                                        // Each update file name must be relative and resolve
                                        // inside downloadPath. A name such as ..\x.dll, or a
                                        // rooted path, ends the whole update with
                                        // ERROR_DOWNLOAD_EXCEPTION before any request is made for
                                        // it.
                                        if (!IsPathInsideFolder(downloadPath, eachFile))
                                        {
                                            errorInfo = String.Format("Invalid update file name: \"{0}\"", eachFile);
                                            WriteLog(errorInfo);
                                            retVal = (int)DocumentVariableEnum.ERROR_DOWNLOAD_EXCEPTION;
                                            return retVal;
                                        }
                                        // The remote URI is built by concatenating the module's
                                        // path and the file name; a result that Uri rejects throws
                                        // and is caught below as -106.
                                        url[0] = new Uri(remotePath + eachFile);

                                        DocHandler.SetStatusText(String.Format("{0} ", updateModules.Count), "ID_Update_Module_Count");
                                        DocHandler.SetStatusText(String.Format("{0} ", (m_updateModuleCounter + 1)), "ID_Update_Module");
                                        DocHandler.SetStatusText(String.Format(" Lade Datei: \"{0}\"", eachFile), "status");

                                        // The file is stored under its own name in downloadPath;
                                        // as in DownloadFiles, the entry at Count - 1 is taken as
                                        // its DownloadInfo.
                                        DownloadHandler.GetFile(guid, url, downloadPath, eachFile, ProxyInfo, true);
                                        DownloadInfo downloadInfo = DownloadHandler[DownloadHandler.Count - 1];

                                        tc = System.Environment.TickCount;

                                        while (downloadInfo.Status == DownloadStatus.NotStarted
                                            || downloadInfo.Status == DownloadStatus.Busy)
                                        {
                                            Application.DoEvents();

                                            // Unlike DownloadFiles there is no silent mode here: a
                                            // cancel or close request always asks for
                                            // confirmation, and No clears both flags.
                                            if (m_cancelDownload || m_applicationClosing)
                                            {
                                                if (MessageBox.Show("Möchten den Download wirklich abbrechen?", "Abbruch", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                                                {
                                                    if (m_applicationClosing)
                                                    {
                                                        errorInfo = String.Format("Programmende während downloading: '{0}'", downloadInfo.DownloadURI.ToString());
                                                        WriteLog(errorInfo);
                                                        retVal = (int)DocumentVariableEnum.ERROR_DOWNLOAD_CLOSE;
                                                    }
                                                    else
                                                    {
                                                        errorInfo = String.Format("Abbruch während downloading: '{0}'", downloadInfo.DownloadURI.ToString());
                                                        WriteLog(errorInfo);
                                                        retVal = (int)DocumentVariableEnum.ERROR_DOWNLOAD_CANCEL;
                                                    }

                                                    DownloadHandler.CancelAll();
                                                    SetDocCursor(false, true);
                                                    DocHandler.SetStatusText("Der Vorgang wurde vom Benutzer abgebrochen.", "status");

                                                    return retVal;
                                                }
                                                else
                                                {
                                                    m_cancelDownload = false;
                                                    m_applicationClosing = false;
                                                }
                                            }

                                            // Percentage of the module's expected size: with a
                                            // PatchSize of 2,000,000 and 500,000 bytes counted,
                                            // (100.0 / 2,000,000) * 500,000 gives 25. A PatchSize
                                            // of 0 makes the first factor infinite, so the caption
                                            // shows a non-finite value.
                                            percent = Math.Round((100.0 / m_moduleDownloadSize) * m_progressDownloadSize, 2);
                                            m_downloadSpeed = DownloadHandler.DownloadSpeed;
                                            double speed = Math.Round(m_downloadSpeed / 1024, 0);

                                            // The progress caption is shown only while the window
                                            // is minimized; otherwise the saved caption at the top
                                            // of m_captionStack is put back on each poll.
                                            if (this.WindowState == FormWindowState.Minimized)
                                            {
                                                this.Text = String.Format("Lade Modul {0}/{1} - {2}% [{3:0.##} kb/s]",
                                                    m_updateModuleCounter + 1,
                                                    updateModules.Count.ToString(),
                                                    percent.ToString(),
                                                    speed.ToString());
                                            }
                                            else
                                            {
                                                if (m_captionStack.Count > 0)
                                                {
                                                    this.Text = m_captionStack.Peek();
                                                }
                                            }

                                            // Checks for a finished transfer or a stall:
                                            // NotStarted past TIMEOUT_DOWNLOAD_STARTING, or Busy
                                            // with no bytes past TIMEOUT_DOWNLOAD_BUSY.
                                            if (downloadInfo.Status == DownloadStatus.Succeeded
                                                || downloadInfo.Status == DownloadStatus.Failed
                                                || (System.Environment.TickCount - tc > ZalbenixConsts.TIMEOUT_DOWNLOAD_STARTING) && (downloadInfo.Status == DownloadStatus.NotStarted)
                                                || ((System.Environment.TickCount - tc > ZalbenixConsts.TIMEOUT_DOWNLOAD_BUSY) && (downloadInfo.Status == DownloadStatus.Busy) && (downloadInfo.BytesReceived == 0)))
                                            {
                                                bool doResume = false;

                                                retVal = (int)DocumentVariableEnum.ERROR_DOWNLOAD_EXCEPTION;

                                                // A transfer that never started is restarted while
                                                // Tag is below 2, so at most twice; once the
                                                // restarts are used up, the error is
                                                // ERROR_DOWNLOAD_BUHLSVR.
                                                if (downloadInfo.Status == DownloadStatus.NotStarted)
                                                {
                                                    doResume = downloadInfo.Tag < 2;
                                                    retVal = (int)DocumentVariableEnum.ERROR_DOWNLOAD_BUHLSVR;
                                                }

                                                // A busy transfer that received nothing is never
                                                // restarted and ends with ERROR_DOWNLOAD_EXCEPTION.
                                                if (downloadInfo.Status == DownloadStatus.Busy)
                                                {
                                                    WriteLog(String.Format("Error downloading: {0} No bytes received after {1} ms", downloadInfo.Guid.ToString(), 60000));
                                                    doResume = false;
                                                }

                                                // A failure is restarted only when the WebClient
                                                // reports ProxyAuthNeeded and GetProxyCredentials
                                                // returns true; no Tag limit is checked on this
                                                // path.
                                                if (downloadInfo.Status == DownloadStatus.Failed)
                                                {
                                                    WriteLog(String.Format("Error download updates at '{0}'", downloadInfo.DownloadURI));
                                                    WriteLog(downloadInfo.Error);
                                                    if (downloadInfo.WebClient != null)
                                                    {
                                                        if (downloadInfo.WebClient.ProxyAuthNeeded)
                                                        {
                                                            if (GetProxyCredentials(true))
                                                            {
                                                                downloadInfo.SetProxy(ProxyInfo);
                                                                WriteLog(String.Format("Reget download: {0} with changed proxy setting: {1}",
                                                                    downloadInfo.Guid.ToString(),
                                                                    ((object)ProxyInfo).ToString()));
                                                                doResume = true;
                                                            }
                                                        }
                                                    }
                                                }

                                                // A restart reruns the entry and resets tc, so the
                                                // timeouts start over for the new attempt.
                                                if (doResume)
                                                {
                                                    WriteLog(String.Format("Restarting download: {0} [{1}]", downloadInfo.Guid.ToString(), downloadInfo.Tag + 1));
                                                    downloadInfo.Reget();
                                                    downloadInfo.Tag++;
                                                    tc = System.Environment.TickCount;
                                                }
                                                else
                                                {
                                                    // Without a restart the method returns, using the
                                                    // WebClient's LastError as errorInfo, or the
                                                    // download URI when LastError is empty.
                                                    if (string.IsNullOrEmpty(downloadInfo.WebClient.LastError))
                                                    {
                                                        errorInfo = downloadInfo.DownloadURI.ToString();
                                                    }
                                                    else
                                                    {
                                                        errorInfo = downloadInfo.WebClient.LastError;
                                                    }
                                                    WriteLog(String.Format("Error downloading: {0} \"{1}\"", downloadInfo.Guid.ToString(), errorInfo));
                                                    return retVal;
                                                }
                                            }
                                        }

                                        if (downloadInfo.Status == DownloadStatus.Succeeded)
                                        {
                                            Application.DoEvents();
                                            Thread.Sleep(250);
                                        }

                                        DownloadHandler.ReleaseSucceeded();
                                        DownloadHandler.ReleaseFailed();

                                        // downloadPath ends with a separator after the Combine
                                        // step, so concatenation gives the full local path; each
                                        // file found is added to downloadFileList as that path.
                                        if (File.Exists(downloadPath + eachFile))
                                        {
                                            m_filesCounter++;
                                            downloadFileList.Add(downloadPath + eachFile);
                                        }

                                        Application.DoEvents();
                                    }
                                    // A module with fewer files on disk than listed ends the whole
                                    // update with -107, leaving earlier modules' files in
                                    // downloadFileList.
                                    if (updateModule.Files.Length != m_filesCounter)
                                    {
                                        WriteLog(String.Format("Error downloading updates {0} of {1} files finished successfully.", m_filesCounter, updateModule.Files.Length));
                                        retVal = -107;
                                        return retVal;
                                    }
                                    else
                                    {
                                        AdjustDownloadProgressInfo(100, "ID_Progress_Bar_All", "ID_Progress_Percent_All");
                                        WriteLog(String.Format("Success receiving {0} update files of modul {1}.", m_filesCounter.ToString(), updateModule.ModuleName));
                                        Application.DoEvents();
                                        Thread.Sleep(500);
                                    }
                                }
                                m_updateModuleCounter++;
                            }
                            if (updateModules.Count != m_updateModuleCounter)
                            {
                                WriteLog(String.Format("Error downloading updates {0} of {1} modules finished successfully.", m_updateModuleCounter, updateModules.Count));
                                retVal = -108;
                                return retVal;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception inside the module loop, such as a rejected URI,
                            // returns -106 with its message in errorInfo.
                            WriteLog("Exception occurred downloading update file:.");
                            WriteLog(ex);
                            errorInfo = ex.Message;
                            retVal = -106;
                            return retVal;
                        }
                        DownloadHandler.DownloadCompletedEvent -= new DownloadHandler.CompletedEventHandler(DownloadCompleted);
                        DownloadHandler.DownloadProgressChangedEvent -= new DownloadHandler.DownloadProgChangedEventHandler(DownloadProgressChange);
                    }
                    finally
                    {
                        // The same clean-up as in DownloadFiles, run on every exit, including the
                        // returns inside the loop.
                        m_canClose = true;
                        m_applicationClosing = false;

                        if (m_captionStack.Count > 0)
                        {
                            this.Text = m_captionStack.Pop();
                        }
                        if (!DownloadHandler.AlreadyDisposed)
                        {
                            DownloadHandler.Dispose();
                        }
                        DownloadHandler = null;
                    }

                    // Final check against the sum built from the PatchSize step: for two modules
                    // with 3 and 2 files, all five paths must be in downloadFileList for a result
                    // of 0.
                    if (downloadFileList.Count == m_filesCheckCounter)
                    {
                        retVal = 0;
                    }
                    else
                    {
                        retVal = -107;
                    }
                }
                else
                {
                    // With the download folder present, the missing folder must be
                    // applicationPath; retVal then stays ERROR_GENERAL and errorInfo stays empty.
                    if (Directory.Exists(downloadPath))
                    {
                        WriteLog(String.Format("Error downloading updates: target application not found in '{0}'.", applicationPath));
                    }
                    else
                    {
                        WriteLog(String.Format("Error downloading updates: download path doesn't exist '{0}'.", downloadPath));
                        retVal = -101;
                        errorInfo = downloadPath;
                    }
                }
            }
            else
            {
                WriteLog("Error downloading updates:: not file for download specified.");
                retVal = -100;
            }
            return retVal;
        }

        /// <summary>
        /// Download specified update modules and install them to
        /// specified path
        /// </summary>
        private bool ExecuteDownloadUpdate(List<ModuleUpdateInfo> updateModules, List<string> downloadFileList, string basePathName, string subPathName)
        {
            // Throws ZalbenixException instead of returning codes: ERROR_UPDATE_NO_DOWNLOAD for a
            // null or empty module list, -102 for an empty or absent base path, -101 for an empty
            // sub path, and ERROR_UPDATE_CREATE_PATH when the update folder can't be made. Returns
            // true only if DownloadUpdates succeeded and at least one file path was collected.
            bool retVal = false;
            int ret_val = (int)DocumentVariableEnum.ERROR_GENERAL;

            if (updateModules == null)
            {
                WriteLog("No update module specified");
                throw new ZalbenixException((int)DocumentVariableEnum.ERROR_UPDATE_NO_DOWNLOAD, "Kein Updatemodul definiert");
            }
            if (String.IsNullOrEmpty(basePathName))
            {
                WriteLog("No update base path specified.");
                throw new ZalbenixException(-102, "Ungültiger Zielpfad für die Update Dateien");
            }
            if (String.IsNullOrEmpty(subPathName))
            {
                WriteLog("No update destination path specified.");
                throw new ZalbenixException(-101, "Ungültiger Zielpfad für die Update Dateien");
            }
            if (updateModules.Count == 0)
            {
                WriteLog("No update modules specified.");
                throw new ZalbenixException((int)DocumentVariableEnum.ERROR_UPDATE_NO_DOWNLOAD, "Kein Updatemodul definiert");
            }

            if (!Directory.Exists(basePathName))
            {
                WriteLog(String.Format("Directory {0} doesn't exist.", basePathName));
                throw new ZalbenixException(-102, basePathName);
            }

            basePathName = Path.Combine(basePathName, " ").Trim();

            string updatePathName = Path.Combine(basePathName, subPathName);

            // Whether the folder was created is judged by the Directory.Exists check that follows,
            // not by ForceDirectory itself.
            FileUtils.ForceDirectory(updatePathName, null);

            if (!Directory.Exists(updatePathName))
            {
                WriteLog(String.Format("Unable to create directory {0}.", basePathName + subPathName));
                throw new ZalbenixException((int)DocumentVariableEnum.ERROR_UPDATE_CREATE_PATH, basePathName + subPathName);
            }

            // The busy cursor is set before the try, and the finally block resets it whether the
            // download succeeds or throws.
            SetDocCursor(true, true);

            WriteLog(">>>>>>>>>> Downloading updates start <<<<<<<<<<");
            try
            {
                string errorInfo = string.Empty;
                // The update folder is the download target and basePathName is the application
                // folder, which DownloadUpdates only checks for existence.
                ret_val = DownloadUpdates(basePathName + subPathName, basePathName, updateModules, downloadFileList, ref errorInfo);

                // Any nonzero code becomes a ZalbenixException carrying that code and errorInfo;
                // the catch below logs it and rethrows it unchanged.
                if (ret_val != 0)
                {
                    WriteLog(String.Format("Error occurred downloading updates [{0}]", ret_val.ToString()));
                    throw new ZalbenixException(
                        ret_val, 
                        errorInfo);
                }
                else
                {
                    WriteLog(String.Format("Sucess downloading updates."));
                    // A zero result with an empty list, for example when no module has CanUpdate
                    // set to true, returns false.
                    retVal = (downloadFileList.Count > 0);
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex);
                throw;
            }
            finally
            {
                SetDocCursor(false, true);
            }
            // This closing log line is written only when no exception was thrown.
            WriteLog(">>>>>>>>>> Downloading updates end   <<<<<<<<<<");
            return retVal;
        }

        /// <summary>
        /// Download plugin(s) if needed
        /// </summary>
        private bool ExecuteDownloadPlugins()
        {
            // Returns true without any download when PluginHandler reports that no plugins are
            // needed; otherwise the list overload decides the result.
            if (!PluginHandler.NeedPLugins)
                return true;

            return ExecuteDownloadPlugins(PluginHandler.PluginsToDownload);
        }

        /// <summary>
        /// Check that a relative file name resolves to a location below the given folder
        /// </summary>
        private static bool IsPathInsideFolder(string folder, string fileName)
        {
            // Empty or rooted names are refused before any path is resolved, so only relative
            // names can pass.
            if (String.IsNullOrEmpty(fileName) || Path.IsPathRooted(fileName))
                return false;

            string basePath = Path.GetFullPath(folder);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;

            string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

    }
}
