/*
 * Turns a configuration file named on the command line into a start page, and handles browser,
 * wait-worker and installer events for the main form. HandleConfigFile deserializes the
 * configuration and applies its error, registration, resource, caption and cancel-message
 * settings. It then picks the start page from the command-line action: a frame page built for
 * document actions, a page inside a resource library, a page decoded from base64 text, or a page
 * extracted from a base64 zip through WriteStartPageFromZip and InstallZipArchive. Temporary files
 * written under m_tempFileLocation are recorded in m_killFileList, and the zip installer's copy
 * handler records each installed file there too. Wait-worker callbacks are run on the UI thread
 * through Invoke before they touch cursors or the document, and DocumentCompleteAction runs after
 * a page load to read embedded XML and finish auto-navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Threading;
using System.IO;
using System.Xml;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Channels;
using System.Runtime;

using Rendazo;

using Rendazo.Windows.Controls;

using mshtml;

using Rendazo.LorleVan;
using Rendazo.Zalbenix.Dialogs;
using Rendazo.Zalbenix.DHtml;

using Rendazo.LansaLin;
using Rendazo.Plugin;
using Rendazo.Zalbenix.Xml;

namespace Rendazo.Zalbenix
{
    public partial class FormZalbenix : Form
    {
        #region Delegates

        /// <summary>
        /// Custom accessors route subscriptions to the m_ActivateWebSite delegate field.
        /// MethodImplOptions.Synchronized on these instance accessors locks the form instance, so
        /// add and remove calls made from different threads run one at a time.
        /// </summary>
        private event ShowContentDelegate AsyncShowContent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_ActivateWebSite += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_ActivateWebSite -= value; }
        }

        /// <summary>
        /// Same pattern as above: handlers are combined into m_CheckHTTPPost under the same lock on
        /// the form instance.
        /// </summary>
        private event HTTPPostDelegate AsyncHTTPPost
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_CheckHTTPPost += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_CheckHTTPPost -= value; }
        }

        /// <summary>
        /// Handlers are combined into m_CheckForSubmit, with add and remove serialized on the form
        /// instance.
        /// </summary>
        private event FormSubmitDelegate AsyncFormSubmit
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_CheckForSubmit += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_CheckForSubmit -= value; }
        }
        /// <summary>
        /// Handlers are combined into m_DoGotoHomePage, with add and remove serialized on the form
        /// instance.
        /// </summary>
        private event GotoStartPageDelagate AsyncGotoStartPage
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_DoGotoHomePage += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_DoGotoHomePage -= value; }
        }

        /// <summary>
        /// Handlers are combined into m_onWaitWorker, the same field that
        /// WaitAndExecute_OnWaitWorkerEvent assigns before its Invoke call.
        /// </summary>
        private event OnWaitWorkerDelegate AsyncWaitWorkerEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_onWaitWorker += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_onWaitWorker -= value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs after an entry has been extracted from a cabinet archive. The text of sender is
        /// treated as a path, and only its file name part reaches the log, the status element and
        /// the window caption. The caption changes only when m_showUpdateInfoCaption is set.
        /// </summary>
        private void OnAfterCabExtract(object sender, EventArgs e)
        {
            String label;
            String fileName = Path.GetFileName(sender.ToString());
            label = "Entpackt: " + fileName;
            this.WriteLog("Completed extraction: " + fileName);
            this.DocHandler.SetStatusText(label, "status");
            if (m_showUpdateInfoCaption)
            {
                this.Text = label;
            }
            // The browser is refreshed and pending messages are pumped, so the new status text is
            // painted before the 250 ms sleep. That sleep blocks the thread this handler runs on.
            this.rendazoBrowser.RefreshBrowser();
            Application.DoEvents();
            Thread.Sleep(250);
        }

        /// <summary>
        /// Only writes a log line; the ToString() output of the event args is the whole record.
        /// </summary>
        void OnCabinetFileFound(object sender, EventArgs e)
        {
            this.WriteLog("OnCabinetFileFound: " + e.ToString());
        }

        /// <summary>
        /// Only writes a log line built from the list-change args.
        /// </summary>
        void OnCabinetListChanged(object sender, ListChangedEventArgs e)
        {
            this.WriteLog("OnCabinetListChanged: " + e.ToString());
        }

        /// <summary>
        /// Installer callback raised for each extracted entry while InstallZipArchive runs; it only
        /// writes a log line.
        /// </summary>
        protected virtual void zipInstaller_ZipExtractEvent(object sender, Rendazo.LansaLin.ZipInstaller.ZipExtractEventArgs e)
        {
            // View user notification events here during file installation.
            WriteLog(String.Format("Extracting file {0} from zip archive.", e.ExtractedFileName));
        }

        /// <summary>
        /// Raised for each file the zip installer copies. Besides the log line, the destination
        /// path goes into m_killFileList, so installed files are tracked alongside the temporary
        /// files this form writes itself.
        /// </summary>
        protected virtual void zipInstaller_FileCopyEvent(object sender, FileInstaller.FileCopyEventArgs e)
        {
            // View user notification events here during file installation.
            WriteLog(String.Format("Installing file {0} from zip archive.", e.DestinationFile));
            this.m_killFileList.Add((object)e.DestinationFile);
        }

        /// <summary>
        /// Entry point for wait-worker callbacks, which may arrive on another thread. Once
        /// m_applicationClosing is set, nothing is dispatched. Otherwise the event is run
        /// synchronously on the UI thread through Invoke, so OnWaitWorkerEvent may safely touch
        /// controls and the document.
        /// </summary>
        private void WaitAndExecute_OnWaitWorkerEvent(object sender, WaitEventParams e)
        {
            if (!m_applicationClosing)
            {
                m_onWaitWorker = new OnWaitWorkerDelegate(OnWaitWorkerEvent);
                this.Invoke(m_onWaitWorker, new object[] { sender, e });
            }
        }

        /// <summary>
        /// UI-thread half of the wait handling, chosen by WaitEventType. Start and Progress keep
        /// the wait cursor up while pumping messages. Complete restores the cursors and, unless the
        /// application is closing, shows content and presents any info carried in ActionInfo.
        /// </summary>
        private void OnWaitWorkerEvent(object sender, WaitEventParams e)
        {
            switch (e.WaitEventType)
            {
                case WaitEventType.Start:
                    // Start and Progress do exactly the same: pending messages are pumped so the
                    // window keeps repainting, and the wait dialog cursor is switched on.
                    Application.DoEvents();
                    DlgWaitManager.SetWaitDlgCursor(true);
                    break;
                case WaitEventType.Progress:
                    Application.DoEvents();
                    DlgWaitManager.SetWaitDlgCursor(true);
                    break;
                case WaitEventType.Complete:
                    // SetDocCursor(false, true) runs before the closing check, so the document
                    // cursor is reset even while the application shuts down.
                    SetDocCursor(false, true);
                    if (!m_applicationClosing)
                    {
                        // Content display is requested with 5000 and true, and the value returned
                        // by AutoSetSystemCursor(true, 0) replaces m_systemCursorDefault.
                        DoAsyncShowContent(5000, true);
                        m_systemCursorDefault = SystemHelper.AutoSetSystemCursor(true, 0);
                        // Only the two error targets and UserInfoPage are handled, and only when
                        // ActionInfo really is an ErrorInfoHolder. Any other target or payload is
                        // ignored.
                        if (e.ActionTarget == WaitTarget.ErrorInfoPage || e.ActionTarget == WaitTarget.ErrorInfoNoPage || e.ActionTarget == WaitTarget.UserInfoPage)
                        {
                            if (e.ActionInfo is ErrorInfoHolder)
                            {
                                if (e.ActionTarget == WaitTarget.ErrorInfoNoPage)
                                {
                                    // Without an info page, the three texts are written straight
                                    // into the document as HTML, each followed by two line breaks.
                                    // For example, caption "Failed", main "No data" and status
                                    // "Retry" give Failed<br/><br/>No data<br /><br />Retry<br
                                    // /><br />.
                                    string tempText = ((ErrorInfoHolder)e.ActionInfo).CaptionText + "<br/><br/>" +
                                        ((ErrorInfoHolder)e.ActionInfo).MainText + "<br /><br />" +
                                        ((ErrorInfoHolder)e.ActionInfo).StatusText + "<br /><br />";
                                    this.WriteToDocument(tempText, true);
                                }
                                else
                                {
                                    // With an info page, the holder goes to DoSetErrorInfo. The
                                    // RetryButton input is then disabled when the holder says no
                                    // retry is possible, provided a document handler exists.
                                    this.DoSetErrorInfo((ErrorInfoHolder)e.ActionInfo);
                                    if (this.DocHandler != null && !((ErrorInfoHolder)e.ActionInfo).CanRetry)
                                    {
                                        this.DocHandler.SetInputElement("RetryButton", false);
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Logs the hidden input fields of the current document before a request to targetURL. Only
        /// http and https targets are logged; file, resource or other schemes produce nothing. A
        /// document that is not an HTMLDocument, or a null or empty field list, also skips logging.
        /// Fields come back in a SortedList, so they appear in key order.
        /// </summary>
        public void WriteFormVariablesToLog(Uri targetURL)
        {
            HTMLDocument iMainDoc = null;
            SortedList<string, string> hiddenElements = null;

            if (targetURL.Scheme == "http" || targetURL.Scheme == "https")
            {
                iMainDoc = this.ICurrentDisp.Document as HTMLDocument;
                if (iMainDoc != null)
                {
                    // An empty string is passed as the form argument, together with the input type
                    // "hidden" and false. The result maps each field name to its value.
                    hiddenElements = DHtmlUtils.GetInputElementsByFormEx(iMainDoc, "", "hidden", false);
                    if (hiddenElements != null && hiddenElements.Count > 0)
                    {
                        WriteLog("Form variables [start] ********************************************************");
                        WriteLog(String.Format("Sending to {0} ********* ", targetURL.ToString()));
                        foreach (KeyValuePair<string, string> li in hiddenElements)
                        {
                            // Each field is logged on its own line as name = value between the
                            // start and end marker lines.
                            this.WriteLog(((KeyValuePair<string, string>)li).Key + " = " + ((KeyValuePair<string, string>)li).Value);
                        }
                        WriteLog("Form variables [end] ********************************************************");
                    }
                }
            }
        }

        /// <summary>
        /// Post-load handler. CheckLocation(true) runs first because m_ignorePage is read straight
        /// after it. For normal pages, the embedded XML is processed and its success is stored in
        /// m_docHasRendazoXml. For ignored pages that flag is cleared, and on an error page with a
        /// non-empty ErrorInfo the info page is scheduled after a 1000 ms wait.
        /// </summary>
        public void DocumentCompleteAction()
        {
            string errInfo = string.Empty;
            CheckLocation(true);
            if (!m_ignorePage)
            {
                m_docHasRendazoXml = ProcessEmbeddedXml(ref errInfo);
                // Only a false result that also filled errInfo is logged; a false result with an
                // empty errInfo passes silently.
                if (!m_docHasRendazoXml && errInfo != string.Empty)
                {
                    WriteLog("Error: calling ProcessEmbeddedXml() " + errInfo); 
                }
                if (m_debug)
                {
                    // In debug mode the whole main document is written to the log after
                    // processing.
                    WriteLogHtml(IMainDocument);
                }
            }
            else
            {
                m_docHasRendazoXml = false;
                if (m_currPageType == PageType.PageTypeError && this.ErrorInfo.ErrorType != ErrorInfoTypeEnum.ErrorInfoTypeEmpty)
                {
                    // The ErrorInfoPage target passed here matches one of the targets that
                    // OnWaitWorkerEvent handles when a wait completes.
                    AsyncWaitAndExecute.Start3((uint)1000, WaitTarget.ErrorInfoPage, this.ErrorInfo);
                }
            }
            // Comparing IMainDisp with ICurrentDisp limits the caption reset and the start-page
            // timer log to loads where the current browser object is the main one.
            if (IMainDisp == ICurrentDisp)
            {
                if (m_currPageType == PageType.PageTypeStart || m_autoNavigate == AutoNavigateStatus.AutoNavigateStart)
                {
                    // AutoNavigateStart is moved to AutoNavigateLast here. A later completion then
                    // no longer matches the auto-navigate test, and only a start page type can
                    // enter this block again.
                    if (m_autoNavigate == AutoNavigateStatus.AutoNavigateStart)
                    {
                        m_autoNavigate = AutoNavigateStatus.AutoNavigateLast;
                    }
                    this.Text = m_captionText;
                    WriteLogTimer(true, "Loading startpage", true);
                }
            }
        }

        /// <summary>
        /// Intercepts system menu commands before the default handling runs. SC_CLOSE records a
        /// user-close exit code as success at the moment the command arrives, before the base form
        /// processes the close.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case Win32Messages.WM_SYSCOMMAND:
                    if ((int)m.WParam == Win32Messages.SC_CLOSE)
                    {
                        SetExitCode(ErrorInfoTypeEnum.ErrorInfoTypeSuccess, ExitCodeInfo.EXIT_CODE_USER_CLOSE);
                    }
                    // The minimized check runs before base.WndProc performs the restore.
                    // WindowState therefore still reads Minimized, and the caption saved in
                    // m_captionText replaces any status text shown while minimized.
                    if ((int)m.WParam == Win32Messages.SC_RESTORE)
                    {
                        if (this.WindowState == FormWindowState.Minimized)
                        {
                            this.Text = m_captionText;
                        }
                    }
                    break;
            }
            // Every message, including the two inspected above, still goes to the base form;
            // without this call, closing and restoring would stop working.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Reads the configuration file named on the command line and fills the ref arguments with
        /// the start page location and name, window size, scroll bars and the autostart flag. The
        /// returned SystemErrorEnum is SYSTEM_ERROR_NOTHING on success, and errorInfo, cleared at
        /// the start, carries the message for failures. Caller values of the location, name, size
        /// and scroll bar arguments are kept wherever a branch does not assign them. Side effects
        /// include caption and cancel texts, system page names and paths, m_directPost, m_localPath
        /// and m_killFileList.
        /// </summary>
        private SystemErrorInfo.SystemErrorEnum HandleConfigFile(ref string startPageLocation, ref string startPageName,
            ref uint pageWidth, ref uint pageHeight, ref bool scrollBars, ref bool autoStart, ref string errorInfo)
        {
            errorInfo = string.Empty;
            string oldParam = string.Empty;
            // autoStart starts false and stays false when the configuration file is missing or
            // fails to deserialize.
            autoStart = false;

            string startType = string.Empty;
            string startParamZip = string.Empty;
            bool startPageFromBase64 = false;
            
            // Built-in page names used when the configuration leaves its own names empty.
            string errorPageName = "Zalbenix.Error.htm";
            string registrationPageName = "Zalbenix.Registration.htm";

            string cmdLineAction = string.Empty;
            string cmdLineMenuItem = string.Empty;
            string cmdLineParamPage = string.Empty;

            string cmdLineAutostart = string.Empty;
            bool cmdLineAutoStartBool = false;

            string configPageToLoad = string.Empty;
            SystemAction systemAction = null;
            FileUtils.FileError fileErr = FileUtils.FileError.FILE_ERROR_NOTHING;
            // Starts at UNKNOWN, so any path below that never assigns it reports
            // SYSTEM_ERROR_UNKNOWN.
            SystemErrorInfo.SystemErrorEnum systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_UNKNOWN;

             if (this.CmdLineParameters.ConfigFileExists)
            {
                // The file is loaded with "Info" as the second argument before Deserialize reads
                // it. A failed Deserialize leads to SYSTEM_ERROR_START_PAGE with the handler's
                // LastError as errorInfo.
                this.ConfigFileHandler.LoadFromFile(this.CmdLineParameters.ConfigFile, "Info");
                // The SystemAction is built from the command-line action type up front. The
                // branches below fill in its parameter, web app name and previous parameter.
                systemAction = new SystemAction((ActionTypeEnum)CmdLineParameters.ActionType);

                if (ConfigFileHandler.Deserialize())
                {
                    cmdLineAction = CmdLineParameters.ActionType.ToString();
                    cmdLineMenuItem = CmdLineParameters.Value;
                    cmdLineParamPage = CmdLineParameters.Page;
                    if (!string.IsNullOrEmpty(CmdLineParameters.Parameter))
                    {
                        // oldParam stays empty unless the command line carried a parameter, and it
                        // is copied into every SystemAction filled below.
                        oldParam = CmdLineParameters.Parameter; 
                    }

                    cmdLineAutostart = CmdLineParameters.Autostart;
                    cmdLineAutoStartBool = CmdLineParameters.HasAutostart;
                    // An autostart switch on the command line wins over the configuration value;
                    // without one, ConfigFileHandler.Autostart decides.
                    if (cmdLineAutoStartBool)
                    {
                        autoStart = CmdLineParameters.AutostartBool;
                    }
                    else
                    {
                        autoStart = ConfigFileHandler.Autostart;
                    }

                    // The presence flags are taken from the raw configuration values before the
                    // defaults are filled in below, so only explicit settings change the system
                    // pages.
                    bool hasErrorPage = !string.IsNullOrEmpty(ConfigFileHandler.ErrorPageName);
                    bool hasRegistrationPage = !string.IsNullOrEmpty(ConfigFileHandler.RegistrationPageName);
                    bool hasResource = !string.IsNullOrEmpty(ConfigFileHandler.ResDllName);

                    errorPageName = string.IsNullOrEmpty(ConfigFileHandler.ErrorPageName) ?
                        "Zalbenix.Error.htm" : ConfigFileHandler.ErrorPageName;
                    registrationPageName = string.IsNullOrEmpty(ConfigFileHandler.RegistrationPageName) ?
                        "Zalbenix.Registration.htm" : ConfigFileHandler.RegistrationPageName;
                    string resDllName = string.IsNullOrEmpty(ConfigFileHandler.ResDllName) ?
                        "data.dll" : ConfigFileHandler.ResDllName;

                    string fillResourcePath = Path.Combine(this.m_localPath, resDllName);
                    bool resDllValid = true;
                    // This reduces to m_useInternalResource, or an explicit resource library whose
                    // name is not data.dll. With the flag off, ResDllName "pages.dll" gives true
                    // and an explicit "data.dll" gives false, so data.dll is only checked on disk
                    // when the flag is set.
                    bool useInternalResource = (this.m_useInternalResource ||
                        (!this.m_useInternalResource && hasResource != false && resDllName != "data.dll"));

                    // Nothing here runs unless at least one of the three names was configured. A
                    // missing resource library then also blocks the error and registration page
                    // overrides.
                    if (hasResource || hasErrorPage || hasRegistrationPage)
                    {
                        if (useInternalResource)
                        {
                            if (File.Exists(fillResourcePath))
                            {
                                // The system page paths are pointed at the library found under
                                // m_localPath.
                                SystemPagesInfo.UpdatePageLocationPaths(fillResourcePath);
                                WriteLog("Setting resourcefile to: " + fillResourcePath);
                            }
                            else
                            {
                                resDllValid = false;
                                WriteLog(String.Format("Error defined resourcefile missing \"{0}\"", fillResourcePath));
                            }
                        }

                        if (resDllValid)
                        {
                            if (hasErrorPage)
                            {
                                SystemPagesInfo.UpdatePageName(SystemPagesInfo.SystemPageEnum.Error, errorPageName);
                                WriteLog("Setting errorpage to: " + errorPageName);
                            }

                            if (hasRegistrationPage)
                            {
                                SystemPagesInfo.UpdatePageName(SystemPagesInfo.SystemPageEnum.Registration, registrationPageName);
                                WriteLog("Setting registrationpage to: " + registrationPageName);
                            }
                        }
                    }

                    // Null configuration texts become empty strings before they are handed to the
                    // setters.
                    string captionText = string.IsNullOrEmpty(ConfigFileHandler.CaptionText) ? string.Empty : ConfigFileHandler.CaptionText;
                    SetCaptionTextInfo(captionText);

                    string cancelMessage = string.IsNullOrEmpty(ConfigFileHandler.CancelMessage) ? string.Empty : ConfigFileHandler.CancelMessage;
                    string cancelTitle = string.IsNullOrEmpty(ConfigFileHandler.CancelTitle) ? string.Empty : ConfigFileHandler.CancelTitle;
                    SetCancelMsgInfo(cancelMessage, cancelTitle);
                    
                    // Autostart or a pending auto-navigation skips start page selection: the
                    // result is success and startPageName is left as given. With autostart, the
                    // Auto system page becomes the start location when the HTML wait page is
                    // enabled; otherwise m_directPost is set. With only auto-navigation pending,
                    // neither is set and startPageLocation keeps its value.
                    if (autoStart || m_autoNavigate == AutoNavigateStatus.AutoNavigateStart)
                    {
                        if (autoStart)
                        {
                            if (m_showHtmlWaitPage)
                            {
                                startPageLocation = SystemPagesInfo.GetPageCommand(SystemPagesInfo.SystemPageEnum.Auto);
                            }
                            else
                            {
                                m_directPost = true;
                            }
                        }
                        systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
                    }
                    else
                    {
                        // Otherwise the start page follows from the action, and this default name
                        // may be replaced below. Actions are compared by their upper-cased enum
                        // names. The first group (zipurl, exe, mw) uses the menu value as the zip
                        // parameter and the page switch as the web app name.
                        startPageName = this.GetStartpageNameByAction(this.CmdLineParameters.ActionType);
                        bool hasPageData = false;

                        // Default use of Startpage entries from *.cfg file.
                        // override start from Menu enty;
                        if (cmdLineAction.ToUpper() == ActionTypeEnum.zipurl.ToString().ToUpper() ||
                            cmdLineAction.ToUpper() == ActionTypeEnum.exe.ToString().ToUpper() ||
                            cmdLineAction.ToUpper() == ActionTypeEnum.mw.ToString().ToUpper())
                        {
                            systemAction.ActionType = CmdLineParameters.ActionType;
                            systemAction.ActionParam = cmdLineMenuItem;
                            systemAction.WebAppName = cmdLineParamPage;
                            systemAction.ActionOldParam = oldParam;
                            // startType "zip" with a non-empty menu value sends this case into the
                            // switch's default branch, which looks the page up by its link
                            // attribute.
                            startType = "zip";
                            startParamZip = cmdLineMenuItem;
                            autoStart = cmdLineAutoStartBool;
                        }
                        else if (cmdLineAction.ToUpper() == ActionTypeEnum.standardapp.ToString().ToUpper() ||
                                 cmdLineAction.ToUpper() == ActionTypeEnum.internetapp.ToString().ToUpper() ||
                                 cmdLineAction.ToUpper() == ActionTypeEnum.update.ToString().ToUpper() ||
                                 cmdLineAction.ToUpper() == ActionTypeEnum.webapp.ToString().ToUpper())
                        {
                            // Application actions (standardapp, internetapp, update, webapp) look
                            // up their page in the configuration's start page list by action and
                            // menu value. On a hit, a page name from the command line overrides
                            // the configured one, and a base64-held page gets ConstGet.WebAppZip
                            // appended. That extended name goes only into systemAction.WebAppName,
                            // because the lookup below replaces startPageName with
                            // configPageToLoad.
                            bool result;
                            string startData = string.Empty;
                            if (Rendazo.Zalbenix.Dialogs.StartpageHelper.GetStartpageDataByActionValue(
                                ConfigFileHandler.StartPageListKeyValue, cmdLineAction, cmdLineMenuItem, out configPageToLoad, out result, out startData, out startPageFromBase64, ref errorInfo))
                            {
                                if (!string.IsNullOrEmpty(cmdLineParamPage))
                                {
                                    configPageToLoad = cmdLineParamPage;
                                }
                                startPageName = startPageFromBase64 ? configPageToLoad + ConstGet.WebAppZip : configPageToLoad;
                                systemAction.ActionType = CmdLineParameters.ActionType;
                                systemAction.ActionParam = cmdLineMenuItem;
                                systemAction.WebAppName = startPageName;
                                systemAction.ActionOldParam = oldParam;
                                autoStart = cmdLineAutoStartBool;
                            }
                        }
                        else if (cmdLineAction.ToUpper() == ActionTypeEnum.docu.ToString().ToUpper() ||
                                 cmdLineAction.ToUpper() == ActionTypeEnum.doc.ToString().ToUpper())
                        {
                            systemAction.ActionType = CmdLineParameters.ActionType;
                            systemAction.ActionParam = cmdLineMenuItem;
                            systemAction.WebAppName = cmdLineParamPage;
                            systemAction.ActionOldParam = oldParam;
                            string adrValueNoArgs = cmdLineMenuItem;
                            // cmdLineMenuItem contains parameter
                            if (cmdLineMenuItem.IndexOf(ConstGet.DocMarker) > -1)
                            {
                                adrValueNoArgs = adrValueNoArgs.Substring(0, adrValueNoArgs.IndexOf(ConstGet.DocMarker));
                            }
                            configPageToLoad = "derm://" + adrValueNoArgs;
                            startType = "docu";
                            startParamZip = cmdLineMenuItem;
                            autoStart = cmdLineAutoStartBool;
                        }
                        else if (Rendazo.Zalbenix.Dialogs.StartpageHelper.GetStartpageTitleByAction(ConfigFileHandler.StartPageListKeyValue, cmdLineAction, out configPageToLoad, out startType))
                        {
                            // Any other action is matched by title in the start page list, which
                            // also yields startType. Only the zip action type passes its menu
                            // value on as startParamZip; for the others it stays empty and the
                            // page is found by name further down.
                            systemAction.ActionType = CmdLineParameters.ActionType;
                            systemAction.ActionParam = cmdLineMenuItem;
                            systemAction.ActionOldParam = oldParam;
                            startParamZip = this.CmdLineParameters.ActionType == ActionTypeEnum.zip ? cmdLineMenuItem : string.Empty;
                            autoStart = cmdLineAutoStartBool;
                        }

                        page startpageItem;
                        // A non-empty startParamZip selects the switch, which has a "docu" case
                        // and a default case for everything else. An empty one falls through to
                        // the lookup by configPageToLoad below.
                        if (!string.IsNullOrEmpty(startParamZip))
                        {
                            switch (startType)
                            {
                                case "docu":
                                    // The docu frame page uses fixed file names and a fixed 970 x
                                    // 520 window without scroll bars. Ampersands in the parameter
                                    // are escaped as %26, so "x&y" is stored as "x%26y".
                                    string currPageLocation = ConstGet.StartFormDocName;
                                    FrameParams currFrameParams = new FrameParams(ConstGet.StartFormDocTitle, startParamZip.Replace("&", "%26"));
                                    pageWidth = 970;
                                    pageHeight = 520;
                                    scrollBars = false;

                                    // Writes the filled template to the temp folder, together with
                                    // a .txt companion that has the same base name. The frames are
                                    // updated only if that write worked, and any failure in the
                                    // chain gives SYSTEM_ERROR_START_PAGE.
                                    hasPageData = FileUtils.WriteAndReplaceTextFile(Path.Combine(this.m_tempFileLocation, currPageLocation), Path.Combine(this.m_tempFileLocation, Path.GetFileNameWithoutExtension(currPageLocation) + ".txt"), currFrameParams.GetReplaceListByParams(), out errorInfo);
                                    if (hasPageData)
                                    {
                                        hasPageData = this.DocHandler.UpdateFrames3(currPageLocation, this.m_tempFileLocation, errorInfo, false);
                                    }
                                    if (hasPageData)
                                    {
                                        systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
                                        startPageLocation = SystemPagesInfo.GetPageCommand(SystemPagesInfo.SystemPageEnum.Frame);
                                        WriteLog(String.Format("Sucess writing startpage file {0}.", startPageLocation));
                                        // Both generated files are recorded in m_killFileList. The
                                        // start location itself is the Frame system page command,
                                        // not either written file.
                                        m_killFileList.Add(Path.Combine(this.m_tempFileLocation, currPageLocation));
                                        m_killFileList.Add(Path.Combine(this.m_tempFileLocation, Path.GetFileNameWithoutExtension(currPageLocation) + ".txt"));
                                    }
                                    else
                                    {
                                        systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_START_PAGE;
                                    }
                                    break;
                                default:
                                    // Looks the entry up by its link attribute, with
                                    // configPageToLoad inserted into the XPath text unchanged.
                                    startpageItem = ((Rendazo.Zalbenix.Xml.XmlHandler)ConfigFileHandler).GetStartpageItemByXPath("//startpage[@link='" + configPageToLoad + "']");
                                    if (startpageItem != null)
                                    {
                                        m_localPath = string.Empty;
                                        string newPath = string.IsNullOrEmpty(startpageItem.LocationDirectory) ? string.Empty : startpageItem.LocationDirectory + @"\";

                                        // false = contains pure text, true = contains html with frames ( load MHT Archiv instead of single html file )
                                        bool startpageIsHtmlContent = startpageItem.IsHtmlContent;

                                        // Window size and scroll bars are taken from the entry in
                                        // every outcome of this branch, including the resource and
                                        // error cases.
                                        pageWidth = startpageItem.Width;
                                        pageHeight = startpageItem.Height;
                                        scrollBars = startpageItem.ScrollBars;

                                        if (!string.IsNullOrEmpty(startpageItem.ResourceName))
                                        {
                                            if (File.Exists(ConstGet.DataResourcePath + startpageItem.ResourceName))
                                            {
                                                if (Rendazo.LansaLin.SystemHelper.ResourceExists(ConstGet.DataResourcePath + startpageItem.ResourceName, configPageToLoad))
                                                {
                                                    startPageLocation = "res://" + ConstGet.DataResourcePath + startpageItem.ResourceName + "/" + configPageToLoad;
                                                    systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
                                                }
                                                else
                                                {
                                                    systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_START_PAGE;
                                                    errorInfo = String.Format("Resource \"{0}\" nicht gefunden in \"{1}\".", configPageToLoad, ConstGet.DataResourcePath + startpageItem.ResourceName);
                                                    WriteLog(String.Format("Error resource object \"{0}\" not found in \"{1}\".", configPageToLoad, ConstGet.DataResourcePath + startpageItem.ResourceName));
                                                }
                                            }
                                            else
                                            {
                                                systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FILE_MISSING;
                                                errorInfo = String.Format("Resourcen Datei {0} nicht gefunden.", ConstGet.DataResourcePath + startpageItem.ResourceName);
                                                WriteLog(String.Format("Error resource file {0} not found.", ConstGet.DataResourcePath + startpageItem.ResourceName));
                                            }
                                        }
                                        else
                                        {
                                            // IsHtmlContent decides how PageContent is decoded.
                                            // True treats it as a base64 zip handled by
                                            // WriteStartPageFromZip without replacements; false
                                            // treats it as base64 text written out as a single
                                            // file.
                                            if (!string.IsNullOrEmpty(startpageItem.PageContent))
                                            {
                                                if (startpageIsHtmlContent)
                                                {
                                                    systemErr = this.WriteStartPageFromZip(startpageItem, startpageItem.PageContent, false, ref startPageLocation, ref errorInfo);
                                                }
                                                else
                                                {
                                                    WriteLog("Success retrieving non html startpage content from config file.");
                                                    // The decoded text goes to m_tempFileLocation
                                                    // directly joined with PageName, so that location
                                                    // must end with a separator. Any older file of that
                                                    // name is deleted first.
                                                    newPath = m_tempFileLocation + startpageItem.PageName;
                                                    FileUtils.ForceDeleteFile(newPath);
                                                    fileErr = FileUtils.SaveBase64ToText(startpageItem.PageContent, newPath, null, ref errorInfo);
                                                    if (fileErr == FileUtils.FileError.FILE_ERROR_NOTHING)
                                                    {
                                                        this.m_killFileList.Add((object)newPath);
                                                        systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
                                                        startPageLocation = newPath;
                                                        WriteLog(String.Format("Sucess writing startpage file {0}.", newPath));
                                                    }
                                                    else
                                                    {
                                                        // File errors are translated into system errors by
                                                        // MapFileUtilsError, and errorInfo keeps the
                                                        // decoder's message.
                                                        systemErr = this.MapFileUtilsError(fileErr);
                                                        WriteLog(String.Format("Error decoding and writing startpage to file {0}.\r\n{1}", newPath, errorInfo));
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (this.ConfigFileHandler.HasDefaultPage)
                                                {
                                                    WriteLog("Success retrieving default startpage content from config file.");
                                                    // The default page is the only path here that passes
                                                    // true, so only it has the entry's ReplaceItems
                                                    // applied.
                                                    systemErr = this.WriteStartPageFromZip(startpageItem, this.ConfigFileHandler.DefaultPage.Content, true, ref startPageLocation, ref errorInfo);
                                                }
                                                else
                                                {
                                                    // An entry without content and without a default
                                                    // page still counts as success. The page is then
                                                    // left to the Auto wait page, or to a direct post
                                                    // through m_directPost.
                                                    WriteLog("Warning startpage found but content is empty, performing postdirect.");
                                                    systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
                                                    if (this.m_showHtmlWaitPage)
                                                    {
                                                        startPageLocation = SystemPagesInfo.GetPageCommand(SystemPagesInfo.SystemPageEnum.Auto);
                                                    }
                                                    else
                                                    {
                                                        m_directPost = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // When no entry matches, the three register actions fall
                                        // back to the Registration system page with errorInfo
                                        // cleared. Any other action reports a missing start page
                                        // entry, naming the value switch and the value.
                                        if (CmdLineParameters.ActionType == ActionTypeEnum.registerp ||
                                            CmdLineParameters.ActionType == ActionTypeEnum.registerpS ||
                                            CmdLineParameters.ActionType == ActionTypeEnum.registern)
                                        {
                                            systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
                                            errorInfo = string.Empty;
                                            startPageLocation = SystemPagesInfo.GetPageCommand(SystemPagesInfo.SystemPageEnum.Registration);
                                        }
                                        else
                                        {
                                            systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_START_PAGE_MISSING;
                                            errorInfo = CmdLineParameters.ValueSwitch + " " + CmdLineParameters.Value + " " + "Keinen Startseiten Eintrag gefunden.";
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // Without a zip parameter, the page is resolved by name from
                            // configPageToLoad through GetPageByName, and that name also replaces
                            // startPageName.
                            if (!string.IsNullOrEmpty(configPageToLoad))
                            {
                                startPageName = configPageToLoad;
                                startpageItem = ConfigFileHandler.GetPageByName(startPageName);
                                if (startpageItem != null)
                                {
                                    // Unlike the switch branch, the library here is looked up
                                    // under m_localPath. A resource entry keeps the caller's
                                    // width, height and scroll bars.
                                    bool startpageIsHtmlContent = false;
                                    if (!string.IsNullOrEmpty(startpageItem.ResourceName))
                                    {
                                        if (File.Exists(this.m_localPath + startpageItem.ResourceName))
                                        {
                                            if (Rendazo.LansaLin.SystemHelper.ResourceExists(this.m_localPath + startpageItem.ResourceName, startPageName))
                                            {
                                                startPageLocation = "res://" + this.m_localPath + startpageItem.ResourceName + "/" + startPageName;
                                                systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
                                            }
                                            else
                                            {
                                                systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_START_PAGE;
                                                errorInfo = String.Format("Resource \"{0}\" nicht gefunden in \"{1}\".", startPageName, this.m_localPath + startpageItem.ResourceName);
                                                WriteLog(String.Format("Error resource object \"{0}\" not found in \"{1}\".", startPageName, this.m_localPath + startpageItem.ResourceName));
                                            }
                                        }
                                        else
                                        {
                                            systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FILE_MISSING;
                                            errorInfo = String.Format("Resourcen Datei {0} nicht gefunden.", this.m_localPath + startpageItem.ResourceName);
                                            WriteLog(String.Format("Error resource file {0} not found.", this.m_localPath + startpageItem.ResourceName));
                                        }
                                    }
                                    else
                                    {
                                        // Size and scroll settings are copied only for entries
                                        // without a resource library.
                                        startpageIsHtmlContent = startpageItem.IsHtmlContent;
                                        pageWidth = startpageItem.Width;
                                        pageHeight = startpageItem.Height;
                                        scrollBars = startpageItem.ScrollBars;

                                        // Interpretation of "Content" string depends on property "IsHtmlContent" \
                                        // in config format "Content" is interpreted as a MHT (=web protocol header, html and embedded images <file>.eml.
                                        // This is useful for websites with frames. For pure text we set "IsHtmlContent" to "false" ans supply a simple
                                        // base64 encoded text in "Content"
                                        if (!string.IsNullOrEmpty(startpageItem.PageContent))
                                        {
                                            if (startpageIsHtmlContent)
                                            {
                                                systemErr = WriteStartPageFromZip(startpageItem, startpageItem.PageContent, false, ref startPageLocation, ref errorInfo);
                                            }
                                            else
                                            {
                                                // Non-HTML content follows the same path as in the
                                                // switch branch: delete any old file, decode, record
                                                // the file in m_killFileList and use it as the start
                                                // location.
                                                WriteLog("Success retrieving mht startpage content from config file.");
                                                string newParam = this.m_tempFileLocation + startpageItem.PageName;
                                                FileUtils.ForceDeleteFile(newParam);
                                                fileErr = FileUtils.SaveBase64ToText(startpageItem.PageContent, newParam, null, ref errorInfo);
                                                if (fileErr == FileUtils.FileError.FILE_ERROR_NOTHING)
                                                {
                                                    this.m_killFileList.Add((object)newParam);
                                                    systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
                                                    startPageLocation = newParam;
                                                    WriteLog(String.Format("Sucess writing startpage file {0}.", newParam));
                                                }
                                                else
                                                {
                                                    systemErr = MapFileUtilsError(fileErr);
                                                    WriteLog(String.Format("Error decoding and writing startpage to file {0}.\r\n{1}", newParam, errorInfo));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Same default-page and empty-content fallbacks as in
                                            // the switch branch above.
                                            if (ConfigFileHandler.HasDefaultPage)
                                            {
                                                WriteLog("Success retrieving default startpage content from config file.");
                                                systemErr = WriteStartPageFromZip(startpageItem, ConfigFileHandler.DefaultPage.Content, true, ref startPageLocation, ref errorInfo);
                                            }
                                            else
                                            {
                                                WriteLog("Warning startpage found but content is empty, performing postdirect.");
                                                systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
                                                if (m_showHtmlWaitPage)
                                                {
                                                    startPageLocation = SystemPagesInfo.GetPageCommand(SystemPagesInfo.SystemPageEnum.Auto);
                                                }
                                                else
                                                {
                                                    m_directPost = true;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A name that matches no page entry is reported as
                                    // SYSTEM_ERROR_START_PAGE_MISSING.
                                    systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_START_PAGE_MISSING;
                                    errorInfo = "Keinen Startseiten Eintrag gefunden.";
                                }

                            }
                            else
                            {
                                // With no page name at all, register actions go to the
                                // Registration system page and all other actions report a missing
                                // entry.
                                if (this.CmdLineParameters.ActionType == ActionTypeEnum.registerp ||
                                    this.CmdLineParameters.ActionType == ActionTypeEnum.registerpS ||
                                    this.CmdLineParameters.ActionType == ActionTypeEnum.registern)
                                {
                                    systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
                                    errorInfo = string.Empty;
                                    startPageLocation = SystemPagesInfo.GetPageCommand(SystemPagesInfo.SystemPageEnum.Registration);
                                }
                                else
                                {
                                    systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_START_PAGE_MISSING;
                                    errorInfo = CmdLineParameters.ValueSwitch + " " + CmdLineParameters.Value + " " + "Keinen Startseiten Eintrag gefunden.";
                                }
                            }
                        }
                    }

                    // Parse config file for error page information
                    if (ConfigFileHandler.HasErrorPage)
                    {
                        // The error page zip is processed whenever the configuration holds one,
                        // whatever happened to the start page. errorInfo is passed by reference,
                        // so text from this step replaces the earlier message. On success, the
                        // Error system page is pointed at the extracted file's folder and the
                        // configured page name.
                        string errorFileName = string.Empty;
                        // the error page's own result must not hide an error of the start page
                        SystemErrorInfo.SystemErrorEnum errorPageErr = WriteErrorPageFromZip(ConfigFileHandler.ErrorPage.Content, errorPageName, ref errorFileName, ref errorInfo);
                        if (errorPageErr == SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING)
                        {
                            WriteLog("Setting errorpage to: " + errorFileName);
                            SystemPagesInfo.UpdatePageData(SystemPagesInfo.SystemPageEnum.Error, Path.GetDirectoryName(errorFileName), errorPageName);
                        }
                        else if (systemErr == SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING)
                        {
                            systemErr = errorPageErr;
                        }
                    }
                }
                else
                {
                    systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_START_PAGE;
                    errorInfo = ConfigFileHandler.LastError;
                    WriteLog(String.Format("Error deserializing config file {0}\r\n{1}", CmdLineParameters.ConfigFile, errorInfo));
                }
            }
            else
            {
                // Without a configuration file nothing is loaded, and SYSTEM_ERROR_FILE_MISSING is
                // returned with a German message.
                systemErr = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FILE_MISSING;
                errorInfo = "Es wurde keinen Konfigurations Datei definiert.";
            }
            return systemErr;
        }

        /// <summary>
        /// Extracts the archive fileName into destPath through ZipInstaller and fills
        /// extractedFiles. A missing archive gives FILE_MISSING with the path as errorInfo, and a
        /// missing folder gives FOLDER_MISSING with the folder as errorInfo. While Install runs,
        /// the two handlers log each entry and add each copied destination to m_killFileList.
        /// </summary>
        private SystemErrorInfo.SystemErrorEnum InstallZipArchive(string fileName, string destPath, List<string> extractedFiles, ref string errorInfo)
        {
            errorInfo = string.Empty;
            SystemErrorInfo.SystemErrorEnum returnValue = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_UNKNOWN;
            if (File.Exists(fileName))
            {
                if (Directory.Exists(destPath))
                {
                    bool installResult = false;
                    ZipInstaller zipInstaller = new ZipInstaller();
                    try
                    {
                        // With exceptions switched on, installer errors are raised and caught
                        // below, which turns them into SYSTEM_ERROR_ZIP_INSTALL carrying the
                        // exception message.
                        zipInstaller.RaiseExceptionOnError = true;

                        // Add a file, specifying the target destination location.
                        zipInstaller.Add(fileName, destPath, true, true);

                        // Specify additional file installation options:
                        // Override existing files method defines whether an installer's files should overwrite
                        // any older versions of existing destination files.  When used in conjunction with
                        // a FileCopyEvent object, defined rules can determine whether or not override is
                        // permitted.
                        zipInstaller.OverrideExistingFiles = true;

                        // Register the ZipExtract event handler to receive zip extraction notifications.
                        zipInstaller.ZipExtractEvent += new ZipInstaller.ZipExtractEventHandler(zipInstaller_ZipExtractEvent);

                        // Register the FileCopy event handler to receive file copy notifications.
                        zipInstaller.FileCopyEvent += new ZipInstaller.FileCopyEventHandler(zipInstaller_FileCopyEvent);

                        installResult = zipInstaller.Install(extractedFiles);
                        if (installResult)
                        {
                            returnValue = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
                        }
                        else
                        {
                            // We should print the error message here, in case we explicitly set
                            // the object's: ZipInstaller.RaiseExceptionOnError property to false.
                            errorInfo = zipInstaller.ZipToInstall[0].Info;
                            // A false result without an exception reports ZIP_INSTALL with the
                            // Info of the first queued archive; only one archive is added here.
                            returnValue = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_ZIP_INSTALL;
                        }
                    }
                    catch (Exception e)
                    {
                        errorInfo = e.Message;
                        // Any exception from Add, Install or the handlers ends here. The finally
                        // block then resets the installer and detaches both handlers on every
                        // path.
                        returnValue = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_ZIP_INSTALL;
                    }
                    finally
                    {
                        // Release all zip resources.
                        zipInstaller.Reset();

                        // Unregister notification events.
                        zipInstaller.ZipExtractEvent -= new ZipInstaller.ZipExtractEventHandler(zipInstaller_ZipExtractEvent);
                        // Removing a newly created delegate detaches the one added earlier,
                        // because delegates for the same method and target compare equal.
                        zipInstaller.FileCopyEvent -= new ZipInstaller.FileCopyEventHandler(zipInstaller_FileCopyEvent);
                    }
                }
                else
                {
                    errorInfo = destPath;
                    returnValue = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FOLDER_MISSING;
                }
            }
            else
            {
                errorInfo = fileName;
                returnValue = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FILE_MISSING;
            }
            return returnValue;
        }

        /// <summary>
        /// Decodes base64Content into errorpage.zip in the temp folder and extracts it there. It
        /// expects an error.htm inside, which is copied to errorPageName, and errorFileName
        /// receives the temp path of the result. Empty content writes nothing and returns
        /// SYSTEM_ERROR_UNKNOWN without touching errorInfo.
        /// </summary>
        private SystemErrorInfo.SystemErrorEnum WriteErrorPageFromZip(string base64Content, string errorPageName, ref string errorFileName, ref string errorInfo)
        {
            string zipFileName = m_tempFileLocation + "errorpage.zip";
            string srcFile = string.Empty;
            string destFile = string.Empty;

            FileUtils.FileError fileErr = FileUtils.FileError.FILE_ERROR_NOTHING;
            SystemErrorInfo.SystemErrorEnum returnValue = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_UNKNOWN;

            // Any older zip of this name is removed first, so extraction never sees an archive
            // left from an earlier call.
            FileUtils.ForceDeleteFile(zipFileName);
            if (!string.IsNullOrEmpty(base64Content))
            {
                // Write in Base64 binary mode
                fileErr = FileUtils.SaveBase64ToBin(base64Content, zipFileName, true, ref errorInfo);
                returnValue = MapFileUtilsError(fileErr);
                if (fileErr == FileUtils.FileError.FILE_ERROR_NOTHING)
                {
                    m_killFileList.Add(zipFileName);
                    List<string> extractedFiles = new List<string>();
                    returnValue = InstallZipArchive(zipFileName, m_tempFileLocation, extractedFiles, ref errorInfo);
                    if (returnValue == SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING)
                    {
                        srcFile = m_tempFileLocation + "error.htm";
                        if (File.Exists(srcFile))
                        {
                            destFile = m_tempFileLocation + errorPageName;
                            // The name check ignores case: "Error.HTM" lowers to "error.htm", so
                            // no copy is made and the extracted file itself becomes the result.
                            if (errorPageName.ToLower() != "error.htm")
                            {
                                FileUtils.ForceDeleteFile(destFile);
                                File.Copy(srcFile, destFile, true);
                            }
                            if (File.Exists(destFile))
                            {
                                // errorFileName is rebuilt from the temp folder and the file name
                                // part of the destination.
                                errorFileName = m_tempFileLocation + Path.GetFileName(destFile);
                                m_killFileList.Add(destFile);
                                returnValue = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
                                WriteLog(String.Format("Success copying file {0} to {1}.", srcFile, destFile));
                            }
                            else
                            {
                                returnValue = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FILE_MISSING;
                                errorInfo = destFile;
                                WriteLog(String.Format("Error copying file {0} to {1}.", srcFile, destFile));
                            }
                        }
                        else
                        {
                            // An archive without error.htm gives FILE_MISSING with the expected
                            // path as errorInfo.
                            returnValue = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FILE_MISSING;
                            errorInfo = srcFile;
                        }
                    }
                    else
                    {
                        WriteLog(String.Format("Error extracting and installing zip archive {0}", errorInfo));
                    }
                }
                else
                {
                    returnValue = MapFileUtilsError(fileErr);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Decodes base64Content into startpage.zip in the temp folder, extracts it there and turns
        /// its default.htm into the page named by startPageItem.PageName. With doReplace and a
        /// non-empty ReplaceItems list, the page is written through search and replace; otherwise
        /// it is copied. startFileName is set only when the destination exists afterwards. A null
        /// item or empty content gives SYSTEM_ERROR_UNKNOWN with a German message in errorInfo.
        /// </summary>
        private SystemErrorInfo.SystemErrorEnum WriteStartPageFromZip(page startPageItem, string base64Content, bool doReplace, ref string startFileName, ref string errorInfo)
        {
            string zipFileName = m_tempFileLocation + "startpage.zip";
            string srcFile = string.Empty;
            string destFile = string.Empty;

            FileUtils.FileError fileErr = FileUtils.FileError.FILE_ERROR_NOTHING;
            SystemErrorInfo.SystemErrorEnum returnValue = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_UNKNOWN;

            // Any older startpage.zip is removed before decoding, so extraction only ever works on
            // the archive written in this call.
            FileUtils.ForceDeleteFile(zipFileName);
            if (startPageItem != null && !string.IsNullOrEmpty(base64Content))
            {
                fileErr = FileUtils.SaveBase64ToBin(base64Content, zipFileName, true, ref errorInfo);
                returnValue = MapFileUtilsError(fileErr);
                if (fileErr == FileUtils.FileError.FILE_ERROR_NOTHING)
                {
                    m_killFileList.Add(zipFileName);
                    List<string> extractedFiles = new List<string>();
                    returnValue = InstallZipArchive(zipFileName, m_tempFileLocation, extractedFiles, ref errorInfo);
                    if (returnValue == SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING)
                    {
                        srcFile = m_tempFileLocation + "default.htm";
                        destFile = m_tempFileLocation + startPageItem.PageName;
                        if (File.Exists(srcFile))
                        {
                            FileUtils.ForceDeleteFile(destFile);
                            int changeCount = 0;
                            // Replacement needs doReplace, a ReplaceItems object and at least one
                            // item. Each replace item is applied while reading default.htm and
                            // writing the destination.
                            if (doReplace && startPageItem.ReplaceItems != null && startPageItem.ReplaceItems.Count > 0)
                            {
                                fileErr = FileUtils.ReplaceInTextFile(srcFile, destFile, startPageItem.ReplaceItems.ItemList, true, ref changeCount, ref errorInfo);
                                if (fileErr == FileUtils.FileError.FILE_ERROR_NOTHING)
                                {
                                    returnValue = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
                                    WriteLog(String.Format("Success replaceing items in {0} and writing to {1}.", srcFile, destFile));
                                }
                                else
                                {
                                    returnValue = MapFileUtilsError(fileErr);
                                    WriteLog(String.Format("Error search and replace in file {0}\r\n{1}", srcFile, errorInfo));
                                }
                            }
                            else
                            {
                                File.Copy(srcFile, destFile, true);
                            }

                            // The existence check runs after either the replace or the copy path
                            // and sets the final result.
                            if (File.Exists(destFile))
                            {
                                startFileName = m_tempFileLocation + Path.GetFileName(destFile);
                                m_killFileList.Add(destFile);
                                returnValue = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
                                WriteLog(String.Format("Success copying file {0} to {1}.", srcFile, destFile));
                            }
                            else
                            {
                                returnValue = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FILE_MISSING;
                                errorInfo = destFile;
                                WriteLog(String.Format("Error copying file {0} to {1}.", srcFile, destFile));
                            }
                        }
                        else
                        {
                            // An archive without default.htm gives FILE_MISSING with that path in
                            // errorInfo.
                            errorInfo = srcFile;
                            WriteLog(String.Format("Error default html page {0} does not exist.", srcFile));
                            returnValue = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FILE_MISSING;
                        }
                    }
                    else
                    {
                        WriteLog(String.Format("Error extracting and installing zip archive {0}", errorInfo));
                    }
                }
                else
                {
                    returnValue = MapFileUtilsError(fileErr);
                    WriteLog(String.Format("Error decoding and writing binary file {0}\r\n{1}", zipFileName, errorInfo));
                }
            }
            else
            {
                errorInfo = "Nicht genügen Daten um zip Archiv zu bearbeiten.";
            }
            return returnValue;
        }

        /// <summary>
        /// Shows an info page inside the Frame system page. The FrameContent page is read from the
        /// Frame page's resource library, its placeholder is filled, and the result is written to
        /// Zalbenix.FrameContent.htm in the temp folder before the browser navigates to the Frame
        /// page command. The Frame page must be a resource, and its library must hold both pages;
        /// any failed step ends in HandleSystemError with SYSTEM_ERROR_UNKNOWN.
        /// </summary>
        private void ShowFramePage(string mainTitle, string frameContent)
        {
            string errorInfo = string.Empty;

            bool returnState = false;

            if (SystemPagesInfo.GetPageInfo(SystemPagesInfo.SystemPageEnum.Frame).IsResource)
            {
                string srcPath = SystemPagesInfo.GetPageLocation(SystemPagesInfo.SystemPageEnum.Frame);
                string frameContentName = SystemPagesInfo.GetPageName(SystemPagesInfo.SystemPageEnum.FrameContent);
                string frameFrameName = SystemPagesInfo.GetPageName(SystemPagesInfo.SystemPageEnum.Frame);

                if (File.Exists(srcPath) &&
                    SystemHelper.ResourceExists(srcPath, frameFrameName) &&
                    SystemHelper.ResourceExists(srcPath, frameContentName))
                {
                    string fileContent = string.Empty;
                    // The content page is read as a string; a failed load skips the write and the
                    // navigation, leaving returnState false.
                    bool loadFileOk = SystemHelper.LoadResourceAsString(srcPath, frameContentName, 23, ref fileContent);
                    if (loadFileOk)
                    {
                        // An empty frameContent leaves the placeholder as it is; "Hello" would
                        // replace every <%content%> occurrence, since Replace changes all matches.
                        if (frameContent != string.Empty)
                        {
                            fileContent = fileContent.Replace("<%content%>", frameContent);
                        }

                        string newFile = m_tempFileLocation + "Zalbenix.FrameContent.htm";
                        FileUtils.FileError fileErr = FileUtils.WriteTextFile(newFile, fileContent, ref errorInfo, true);
                        if (fileErr == FileUtils.FileError.FILE_ERROR_NOTHING)
                        {
                            // After a successful write, the file is recorded, the browser
                            // navigates, pending messages are pumped, and only then is the main
                            // title set through DocHandler.
                            m_killFileList.Add(newFile);
                            newFile = SystemPagesInfo.GetPageCommand(SystemPagesInfo.SystemPageEnum.Frame);
                            rendazoBrowser.Navigate(newFile);
                            Application.DoEvents();
                            returnState = true;
                            DocHandler.SetMainTitle(mainTitle, "Test");
                        }
                    }
                }
            }

            if (!returnState)
            {
                HandleSystemError(SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_UNKNOWN, "Fehler beim, Aufruf der Infoseite.", true);
            }
        }

        #endregion


    }
}
