/*
 * Starts and drives the main window, which hosts an embedded browser. The constructor reads
 * registry switches, starts logging and the wait dialog, and blocks until the browser has a
 * complete document. It then wires the document handler and plugins, parses the command line, and
 * reads the config file only when the command line passed. Finally it sizes and centers the form,
 * and opens either the start page or the offline registration wizard; any failure is routed to
 * HandleSystemError with the window made closable. Later helpers post collected hidden field
 * values, lock and repaint the browser through a shared lock stack, check archive signatures and
 * ask for proxy credentials.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;

using mshtml;

using Rendazo.LorleVan;
using Rendazo.Zalbenix.DHtml;
using Rendazo.LansaLin;
using WinApi = Rendazo.LansaLin.WinApi;
using Rendazo.MetaPluginManager;
using Rendazo.Windows.Controls;
using Rendazo.Zalbenix.Xml;

namespace Rendazo.Zalbenix
{
    public partial class FormZalbenix : Form
    {
        #region Private Delegates





        #endregion // Private Delegates

        #region Private Fields

        /// <summary>
        /// Set to PageTypeOther by DoHttpPost just before a form post is queued, so later handlers
        /// can tell the post result apart.
        /// </summary>
        private PageType m_currPageType = PageType.PageTypeNothing;
        private bool m_doubleBuffered = true;
        private bool m_systemCursorDefault = true;
        private bool m_handleNavigateError = true;
        private bool m_canLockBrowser = true;
        /// <summary>
        /// True only in a 64-bit process, because IntPtr is 8 bytes there and 4 bytes in a 32-bit
        /// process; the constructor passes it to DrmHandler.
        /// </summary>
        private bool m_is64Bit = IntPtr.Size == 8;
        private bool m_showWaitDlg = true;
        /// <summary>
        /// Seconds value for the wait dialog; the constructor sets it to 0 on every failure path so
        /// the dialog does not hold the error display back.
        /// </summary>
        private uint m_dlgWaitSec = 5;
        private string m_tempFileLocation = Path.GetTempPath();
        private string m_startPageLocation = string.Empty;
        private string m_startPageName = string.Empty;
        /// <summary>
        /// Directory of the running assembly including its trailing separator: Remove cuts
        /// everything after the last separator, so "dir\app.exe" becomes "dir\". It is used as a
        /// registry value name when the version changes.
        /// </summary>
        private string m_localPath = System.Reflection.Assembly.GetExecutingAssembly().Location.Remove(System.Reflection.Assembly.GetExecutingAssembly().Location.LastIndexOf(Path.DirectorySeparatorChar) + 1);
        private string m_captionText = string.Empty;
        private string m_cancelMessage = string.Empty;
        private string m_cancelTitle = string.Empty;
        /// <summary>
        /// Assembly name with ".exe" appended, handed with m_localPath to the version check.
        /// </summary>
        private string m_localName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".exe";
        /// <summary>
        /// Per-user application data folder plus a fixed subfolder chain ending in a separator, so
        /// file names can be appended directly.
        /// </summary>
        private string m_pluginsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Rendazo Data Service\\on4u3\\plugins\\";
        private string m_pluginsMask = "F*.dll";
        private string m_logPath = string.Empty;
        private string m_downloadPath = string.Empty;
        private string m_systemInfoStr = string.Empty;
        private object m_externalData = "";
        private ArrayList m_killFileList = new ArrayList();
        /// <summary>
        /// Hidden field name/value pairs filled by GetHiddenFieldValues; being a SortedList, they
        /// are url-encoded in sorted key order by DoHttpPost, and ShowOfflineRegistration reads the
        /// "serial" entry from it.
        /// </summary>
        private SortedList<string, string> m_hiddenFieldValues = new SortedList<string, string>();
        /// <summary>
        /// CheckSignatures pushes the window caption here and pops it in its finally block, so
        /// status captions shown during the check never outlive it.
        /// </summary>
        private Stack<string> m_captionStack = new Stack<string>();
        /// <summary>
        /// History of lock requests on the browser window; LockWebbrowser only reads the top entry
        /// to decide whether a request changes the current state.
        /// </summary>
        private Stack<bool> m_lockStack = new Stack<bool>();
        private Stack<int> m_exitCodes = new Stack<int>();
        private ErrorInfoHolder ErrorInfo = new ErrorInfoHolder();

        #endregion // Private Fields

        #region constructor, destructor

        /// <summary>
        /// The order of steps matters. Registry switches must be read before logging starts, the
        /// browser document must exist before DocHandler is built, and the command line must be
        /// valid before the config file is read. Errors do not throw out of the constructor: they
        /// are logged and shown so the form can still be displayed and closed.
        /// </summary>
        public FormZalbenix()
        {
            GetPassword();
            bool cmdLinePresent = false;
            bool initWorkflow = false;
            string errorStr = string.Empty;
            SystemErrorInfo.SystemErrorEnum sysErrorCode = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
            uint pageWidth = ConfigFileParams.DefaultValues.DEFAULT_WIDTH;
            uint pageHeight = ConfigFileParams.DefaultValues.DEFAULT_HEIGHT;
            bool pageScrollbars = false;
            bool isOfflineReg = false;

            // Clears any stored exit code first, so codes set by earlier runs of the startup path
            // do not leak into this one.
            ResetExitCode();
            
            // Picks the monitor under the mouse for all later centering; an index past the current
            // screen count falls back to the primary screen at index 0.
            m_monitorNo = ProcessExtensions.GetMonitorAtCursor();
            if (m_monitorNo >= Screen.AllScreens.Length)
                m_monitorNo = 0;

            // Subscribed before any asynchronous wait is started (such as the one in
            // GotoStartPage), so no completion event can be missed.
            AsyncWaitAndExecute.OnWaitWorkerEvent += WaitAndExecute_OnWaitWorkerEvent;

            // The returned flag records the system cursor state, and it is written back with
            // AutoSetSystemCursor(true) on each error path below.
            m_systemCursorDefault = SystemHelper.AutoSetSystemCursor(false, 32514);
            Application.UseWaitCursor = true;

            // Must run before CheckForLogging and SetBrowserProperties, because it sets m_debug,
            // m_canLockBrowser, m_doubleBuffered and other switches they read.
            ReadUserSettingsFromReg();
            try
            {
                CheckForLogging();
                GetDownloadPath();
                InitSystemFiles();
                ShowWaitDlg(m_monitorNo);
                WriteLogTimer(true, "Start of frmMain just after initializing some variables and starting the logwriter.");
                if (m_debug)
                    BdmscModuleInfosLogger.WriteModuleInfosToLog(string.Empty, LogfileWriter);

                InitializeComponent();

                WriteLogTimer(true, "Designer form initialization routine InitializeComponent()");
                // Busy-waits with message pumping until the browser has a document in the Complete
                // state. SetMainInterfaces and the BdmscDocHandler constructor below need that
                // document; without it IMainDocument could be null.
                while (rendazoBrowser.Document == null || rendazoBrowser.ReadyState != WebBrowserReadyState.Complete)
                {
                    Application.DoEvents();
                }

                #region initialization and some things that need InitializeComponent()

                DrmHandler.SetInternalValues(m_debug, m_debug_time, m_ignoreDrmSignature, m_is64Bit);

                SetMainInterfaces(rendazoBrowser.Webbrowser);
                DocHandler = new BdmscDocHandler(IMainDocument as HTMLDocument);
                CopyLocalPlugins();
                SetCancelMsgInfo(string.Empty, string.Empty);
                // A negative result from VersionChanged marks a version change. In that case the
                // current assembly version is stored twice: under "version" and under a value
                // named after the install directory.
                if (Rendazo.LansaLin.ZalbenixHelper.VersionChanged(m_localPath, m_localName, out Version v) < 0)
                {
                    m_versionChanged = true; 
                    WriteLog("Program version changed in: " + m_localPath);
                    Version tmpAsm = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                    Rendazo.LansaLin.ZalbenixHelper.WriteOn4u3RegEntry("version", tmpAsm.ToString().Trim());
                    Rendazo.LansaLin.ZalbenixHelper.WriteOn4u3RegEntry(m_localPath, tmpAsm.ToString().Trim());
                }

                GetProxyProperties();

                SetBrowserProperties(m_doubleBuffered);

                GetZalbenixHandler();
                InitPlugins(false);

                // Returns true only when the command line is valid and any required config file
                // exists; it may also set the start page, size, scroll bar flag and auto-navigate
                // mode.
                initWorkflow = HandleCommandLine(out cmdLinePresent, ref m_autoNavigate, ref m_startPageLocation,
                    ref pageWidth, ref pageHeight, ref pageScrollbars, ref errorStr);

                if (initWorkflow)
                {
                    SetCaptionTextInfo(string.Empty);
                    ResetLogTimer(false);
                    // Runs only after a valid command line. Its error code decides whether
                    // navigation proceeds: anything other than SYSTEM_ERROR_NOTHING turns
                    // initWorkflow off.
                    sysErrorCode = HandleConfigFile(ref m_startPageLocation, ref m_startPageName,
                        ref pageWidth, ref pageHeight, ref pageScrollbars, ref isOfflineReg, ref errorStr);
                    WriteLogTimer(false, "HandleConfigFile()");
                    initWorkflow = sysErrorCode == SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
                }
                else
                {
                    // A failed command line is reported as a command line error. HandleCommandLine
                    // has already filled errorStr with the reason.
                    sysErrorCode = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_CMD_LINE;
                }
                // Runs on success and on failure, so the error page also gets a sized and centered
                // window. On failure it uses whatever sizes the command line left, or the
                // defaults.
                FormResizeAndCenter((int)pageWidth, (int)pageHeight, pageScrollbars, this);

                WriteLogTimer(true, "Initialization");
                if (initWorkflow)
                {
                    this.Text = m_captionText;
                    // The offline mode is decided from the command line action and forced type.
                    // GotoStartPage then shows either the registration wizard or the start page
                    // and starts waiting for it.
                    m_forcedOfflineType = CheckOfflineRegistration(CmdLineParameters.ActionType, CmdLineParameters.ForcedOfflineType);
                    GotoStartPage(m_forcedOfflineType, false, m_startPageLocation, true);
                }
                #endregion // initialization and some things that need InitializeComponent()

                if (!initWorkflow)
                {
                    // Allows the window to close and drops the wait time to zero, because no page
                    // load will finish the startup flow after an error.
                    this.m_canClose = true;
                    this.m_dlgWaitSec = 0;

                    m_systemCursorDefault = SystemHelper.AutoSetSystemCursor(true);
                    HandleSystemError(sysErrorCode, errorStr, false);
                }
            }
            catch (Exception ex)
            {
                // An exception anywhere above lands here. The window is made closable and given a
                // fixed error caption.
                this.Text = "Fehler bei der Initialisierung";
                this.m_canClose = true;
                this.m_dlgWaitSec = 0;

                sysErrorCode = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_EXCEPTION;
                WriteLog("Exception: initializing main form.");
                WriteLog(ex);

                m_systemCursorDefault = SystemHelper.AutoSetSystemCursor(true);

                // The browser field is null when the exception happened before or inside
                // InitializeComponent. Only with a browser can the error be shown through
                // HandleSystemError; otherwise the form is just sized, made fully visible and the
                // wait dialog closed.
                if (rendazoBrowser != null)
                {
                    this.FormResizeAndCenter(720, 540, false, this);
                    HandleSystemError(sysErrorCode, ex.Message, false);
                }
                else
                {
                    this.Width = 720;
                    this.Height = 540;
                    FadeWindowIn(0);
                    CloseWaitDlg(0);
                }
            }
        }
        #endregion // constructor, destructor

        #region Events & Eventhandling

        /// <summary>
        /// Forced mode always opens the registration wizard in forced mode. ErrorOnly opens it
        /// non-forced, and only after a navigation error. Every other case, including ErrorOnly
        /// without an error, navigates to pageAddress.
        /// </summary>
        private void GotoStartPage(ForcedOfflineTypeEnum forcedOfflineType, bool isNavError, string pageAddress, bool doWait)
        {
            if ((forcedOfflineType == ForcedOfflineTypeEnum.Force) ||
                (forcedOfflineType == ForcedOfflineTypeEnum.ErrorOnly && isNavError))
                ShowOfflineRegistration(forcedOfflineType == ForcedOfflineTypeEnum.Force);
            else
                ShowStartPage(pageAddress);

            // Starts an asynchronous wait for the StartPage target. Its completion arrives through
            // WaitAndExecute_OnWaitWorkerEvent, subscribed in the constructor.
            if (doWait)
                AsyncWaitAndExecute.Start3(-1, WaitTarget.StartPage, null);
        }

        #endregion // Events & Eventhandling

        #region Methods

        /// <summary>
        /// Each switch changes only when its registry entry reads successfully: the value "1" gives
        /// true and any other value gives false. Missing entries keep the field initializers or
        /// earlier values. Exceptions are swallowed, so switches read before a failure stay
        /// applied.
        /// </summary>
        private void ReadUserSettingsFromReg()
        {
            string keyValue = string.Empty;
            try
            {
                if (ZalbenixHelper.ReadOn4u3RegEntry("LockBrowser", ref keyValue))
                {
                    m_canLockBrowser = keyValue == "1";
                }

                if (ZalbenixHelper.ReadOn4u3RegEntry("debug", ref keyValue))
                {
                    m_debug = keyValue == "1";
                }

                if (ZalbenixHelper.ReadOn4u3RegEntry("time", ref keyValue))
                {
                    m_debug_time = keyValue == "1";
                }

                if (ZalbenixHelper.ReadOn4u3RegEntry("AsyncCall", ref keyValue))
                {
                    m_hiddenFieldsAsync = keyValue == "1";
                }

                if (ZalbenixHelper.ReadOn4u3RegEntry("RegetValues", ref keyValue))
                {
                    m_alwaysRegetValues = keyValue == "1";
                }

                if (ZalbenixHelper.ReadOn4u3RegEntry("WaitDlg", ref keyValue))
                {
                    m_showWaitDlg = keyValue == "1";
                }

                if (ZalbenixHelper.ReadOn4u3RegEntry("IgnoreDrmSignature", ref keyValue))
                {
                    m_ignoreDrmSignature = keyValue == "1";
                }

                if (ZalbenixHelper.ReadOn4u3RegEntry("ForceHiddenValues", ref keyValue))
                {
                    m_forceHiddenValues = keyValue == "1";
                }

                if (ZalbenixHelper.ReadOn4u3RegEntry("DoubleBuffered", ref keyValue))
                {
                    m_doubleBuffered = keyValue == "1";
                }

                if (ZalbenixHelper.ReadOn4u3RegEntry("SetFormAction", ref keyValue))
                {
                    m_forceSetFormAction = keyValue == "1";
                }

                if (ZalbenixHelper.ReadOn4u3RegEntry("ForcePluginDownload", ref keyValue))
                {
                    m_forcePluginDownload = keyValue == "1";
                }
            }
            catch { }
        }

        private void GetProxyProperties()
        {
            ProxyInfo = new ZalbenixProxyHandler();
            WriteLog(ProxyInfo.ToString());
        }

        /// <summary>
        /// Builds the SecureString one character at a time from a fixed literal. It is then made
        /// read-only, so later code cannot append to or change it.
        /// </summary>
        private void GetPassword()
        {
            m_password = new SecureString();
            foreach (char ch in "PASSWORD_PLACEHOLDER")
            {
                m_password.AppendChar(ch);
            }
            m_password.MakeReadOnly();
        }

        /// <summary>
        /// Calls the page script function setPostTarget with a fixed URL as its single argument,
        /// then submits the main form. With submitAsync the submit is queued on the browser's
        /// message loop through BeginInvoke and runs after the script call returns; otherwise
        /// pending messages are pumped first and the submit runs inline.
        /// </summary>
        private void AutoForward(bool submitAsync)
        {
            string[] postUrl = new string[] { "https://portal.example/test1/CMS/cms.aspx" };

            rendazoBrowser.Document.InvokeScript("setPostTarget", postUrl);

            if (submitAsync)
            {
                m_CheckForSubmit = new FormSubmitDelegate(this.FormSubmit);
                rendazoBrowser.BeginInvoke(m_CheckForSubmit);
                Application.DoEvents();
            }
            else
            {
                Application.DoEvents();
                FormSubmit();
            }
        }

        private void FormSubmit()
        {
            DHtmlUtils.Submit(IMainDocument as HTMLDocument, string.Empty);
        }

        /// <summary>
        /// Hidden values are refetched only when m_alwaysRegetValues is set. The logged count is of
        /// values handed over; the post itself is only queued, so the count does not confirm that
        /// it completed.
        /// </summary>
        private void PostOn4u3()
        {
            GetHiddenFieldValues(m_alwaysRegetValues);
            DoHttpPost(m_hiddenFieldValues, "https://portal.example/test1/CMS/cms.aspx");
            WriteLog(string.Format("{0} hidden field postet to target", m_hiddenFieldValues.Count));
        }

        /// <summary>
        /// Builds an application/x-www-form-urlencoded body by joining url-encoded key=value pairs
        /// with "&amp;", with no "&amp;" after the last pair. For example, {a:"1", b:"x y"} becomes
        /// "a=1&amp;b=x+y". Null or empty input only logs an error and does not navigate.
        /// </summary>
        private void DoHttpPost(SortedList<string, string> postValues, string urlStr)
        {
            if (postValues != null && postValues.Count > 0)
            {
                string postStr = string.Empty;
                for (int i = 0; i < postValues.Count; i++)
                {
                    if (i == postValues.Count - 1)
                    {
                        postStr += WebUtility.UrlEncode(postValues.Keys[i]) + "=" + WebUtility.UrlEncode(postValues.Values[i]);
                    }
                    else
                    {
                        postStr += WebUtility.UrlEncode(postValues.Keys[i]) + "=" + WebUtility.UrlEncode(postValues.Values[i]) + "&";
                    }
                }

                m_currPageType = PageType.PageTypeOther;
                Application.DoEvents();

                // The body is sent as UTF-8 bytes, and the navigation is queued through
                // BeginInvoke on the browser control, so it starts once the current message
                // handling finishes.
                byte[] postData = System.Text.Encoding.UTF8.GetBytes(postStr);
                m_CheckHTTPPost = new HTTPPostDelegate(this.DoHttpPostEx);
                rendazoBrowser.BeginInvoke(m_CheckHTTPPost, urlStr, postData);
                Application.DoEvents();
            }
            else
            {
                WriteLog(string.Format(@"Error posting data: target: ""{0}"" reason: No data", urlStr));
            }
        }

        public void DoHttpPostEx(string urlStr, byte[] postData)
        {
            // The header string must end in CRLF, because the browser's Navigate expects each
            // extra header to be terminated that way.
            const string headerStr = @"Content-Type: application/x-www-form-urlencoded" + "\r\n";
            rendazoBrowser.Navigate(urlStr, string.Empty, postData, headerStr);
        }

        /// <summary>
        /// Stops any running navigation, unlocks the browser and replaces the document with the
        /// given HTML loaded from a UTF-8 stream. Empty or null text is replaced by a German wait
        /// message. withWndLock is not read here. Any exception is swallowed, and nothing happens
        /// when IMainDisp is null.
        /// </summary>
        private void WriteToDocument(string textToWrite, bool withWndLock)
        {
            if (IMainDisp != null)
            {
                IMainDisp.Stop();

                this.LockWebbrowser(false);

                if (string.IsNullOrEmpty(textToWrite))
                {
                    textToWrite = "Bitte warten...";
                }
                
                try
                {
                    byte[] byteString = System.Text.Encoding.UTF8.GetBytes(textToWrite);
                    System.IO.MemoryStream stream = new System.IO.MemoryStream(byteString);
                    rendazoBrowser.LoadFromStream(stream);
                    rendazoBrowser.LockBrowserUpdate(false);

                    // Pumps messages until the newly loaded document reports "complete". The 250
                    // ms sleep after the cursor reset gives the page a short moment before callers
                    // continue.
                    while (IMainDocument.readyState != "complete")
                    {
                        Application.DoEvents();
                    }

                    this.SetDocCursor(true, false);
                    System.Threading.Thread.Sleep(250);
                }
                catch { }
            }
        }

        /// <summary>
        /// pDisp is only tested for null. The browser's own Webbrowser object is cached in
        /// IMainDisp once, and IMainDocument is re-read from it on every call that reaches here.
        /// </summary>
        private void SetMainInterfaces(object pDisp)
        {
            if (pDisp != null)
            {
                if (IMainDisp == null)
                    IMainDisp = rendazoBrowser.Webbrowser;
                if (IMainDisp != null)
                {
                    IMainDocument = IMainDisp.Document as IHTMLDocument2;
                }
            }
        }

        private void GetZalbenixHandler()
        {
            ConfigFileHandler = new BdmscConfigFileHandler();
            EmbeddedXmlHandler = new BdmscEmbeddedXmlHandler();
            PluginManager = new CalvaLor();
        }

        private void SetDoubleBuffer(bool isBuffered)
        {
            this.DoubleBuffered = isBuffered;
            rendazoBrowser.WBDoubleBuffered = isBuffered;
        }

        /// <summary>
        /// Outside debug mode the browser keeps its designer settings. Debug mode turns on script
        /// error display, navigation, save-as and shortcut keys, drag-and-drop and the context
        /// menu.
        /// </summary>
        private void SetBrowserProperties(bool doubleBuffer)
        {
            SetDoubleBuffer(doubleBuffer);
            if (m_debug)
            {
                rendazoBrowser.ScriptErrorsSuppressed = false;
                rendazoBrowser.Silent = false;
                rendazoBrowser.WebbrowserNavigationKeysEnabled = true;
                rendazoBrowser.WebbrowserSaveAsKeyEnabled = true;
                rendazoBrowser.WebBrowserShortcutsEnabled = true;
                rendazoBrowser.AllowWebBrowserDrop = true;
                m_contextMenuEnabled = true;
            }
        }

        /// <summary>
        /// Positive width and height size the form directly, with the height adjusted by the system
        /// caption and frame metrics and a fixed offset. If either is zero or negative, the config
        /// defaults are used instead. The form is then centered in the working area of the monitor
        /// chosen at startup.
        /// </summary>
        private void FormResizeAndCenter(int width, int height, bool scrollBars, Form form)
        {
            string tmpStr = string.Empty;
            WriteLog(string.Format("FormResizeAndCenter (before): width: {0}  height: {1}", width, height));

            if (width > 0 && height > 0)
            {
                int captionHeight = SystemInformation.CaptionHeight + (2 * SystemInformation.FixedFrameBorderSize.Height) - 35;
                form.Width = width;
                form.Height = height + captionHeight;

                tmpStr = string.Format("FormResizeAndCenter  (after): Width: {0}  Height: {1}", form.Width, form.Height);
            }
            else
            {
                form.Width = (int)ConfigFileParams.DefaultValues.DEFAULT_WIDTH;
                form.Height = (int)ConfigFileParams.DefaultValues.DEFAULT_HEIGHT;
                tmpStr = string.Format("FormResizeAndCenter  (after): Width: {0}  Height: {1}", form.Width, form.Height);
            }

            WriteLog(tmpStr);

            Rectangle rect = new Rectangle();
            rect = Screen.AllScreens[m_monitorNo].WorkingArea;

            form.Left = rect.Left + ((rect.Width - this.Width) / 2);
            form.Top = rect.Top + ((rect.Height - this.Height) / 2);

            // Scroll bars turn on when requested or when both sizes are zero. For example, 0x0
            // gives default size with scroll bars, while 800x0 gives default size with only the
            // requested scroll bar setting.
            rendazoBrowser.ScrollBarsEnabled = scrollBars || (width == 0 && height == 0);
            rendazoBrowser.ScrollBarsVisible = rendazoBrowser.ScrollBarsEnabled;
        }
        
        /// <summary>
        /// Returns true when the parsed command line is valid and either no config file is needed
        /// or the needed file exists. errorMsg is cleared first and holds the German reason text
        /// whenever the result is false, except in the case where the command line exists but
        /// reports no data.
        /// </summary>
        private bool HandleCommandLine(out bool hasCmdLine, ref AutoNavigateStatus autoNavigate,
            ref string startPageLocation, ref uint pageWidth, ref uint pageHeight, ref bool scrollBars, ref string errorMsg)
        {
            errorMsg = string.Empty;
            bool validConfigLocation = false;
            CmdLineHandler cmdLineHandler = new CmdLineHandler(this.LogfileWriter, true);
            CmdLineParameters = cmdLineHandler.CmdLineParameters;

            // hasCmdLine stays true when the handler produced no parameter object, and otherwise
            // reflects whether any data was found.
            hasCmdLine = true;
            if (CmdLineParameters != null)
                hasCmdLine = CmdLineParameters.DataAvailable;

            bool cmdItemsExists = CmdLineParameters != null && CmdLineParameters.DataAvailable;
            bool cmdItemsWrong = cmdItemsExists && (!CmdLineParameters.Valid || CmdLineParameters.ErrorStr != string.Empty);
            bool cmdItemsCorrect = cmdItemsExists && CmdLineParameters.Valid;

            if (cmdItemsExists)
            {
                if (cmdItemsWrong)
                {
                    errorMsg = "Fehler in der Kommandozeile. ";
                    if (!string.IsNullOrEmpty(CmdLineParameters.ErrorStr))
                        errorMsg += CmdLineParameters.ErrorStr;

                    // A command line that is invalid, or that carries any parser error text, stops
                    // here with false before the start page or size values are touched.
                    return validConfigLocation;
                }

                if (cmdItemsCorrect)
                {
                    if (CmdLineParameters.ConfigFileNeeded)
                    {
                        if (CmdLineParameters.ConfigFileExists)
                        {
                            validConfigLocation = true;
                        }
                        else
                        {
                            errorMsg = "Konfigurationsdatei Datei konnte nicht gefunden werden: " +
                                    CmdLineParameters.ConfigFile;
                            validConfigLocation = false;
                        }
                    }

                    // The start page location is matched case-insensitively: "autoforward" and
                    // "autostart" select auto-navigation modes, and anything else is used as the
                    // start page address. The page size and scroll bar flag are copied whenever a
                    // location is given.
                    if (CmdLineParameters.StartPage != null && !string.IsNullOrEmpty(CmdLineParameters.StartPage.Location))
                    {
                        if (CmdLineParameters.StartPage.Location.ToLower() == "autoforward")
                        {
                            m_autoNavigate = AutoNavigateStatus.AutoNavigateForward;
                        }
                        else if (CmdLineParameters.StartPage.Location.ToLower() == "autostart")
                        {
                            m_autoNavigate = AutoNavigateStatus.AutoNavigateStart;
                        }
                        else
                        {
                            m_autoNavigate = AutoNavigateStatus.AutoNavigateNo;
                        }

                        // For autostart with the HTML wait page enabled, the start page becomes
                        // the Auto system page and the mode falls back to forward unless
                        // m_directPost was already set. Without the wait page, m_directPost is set
                        // and the mode stays autostart, so ShowStartPage posts directly.
                        if (m_autoNavigate == AutoNavigateStatus.AutoNavigateStart)
                        {
                            if (m_showHtmlWaitPage)
                            {
                                startPageLocation = SystemPagesInfo.GetPageCommand(SystemPagesInfo.SystemPageEnum.Auto);
                            }
                            else
                            {
                                m_directPost = true;
                            }

                            if (!m_directPost)
                            {
                                m_autoNavigate = AutoNavigateStatus.AutoNavigateForward;
                            }
                        }

                        if (m_autoNavigate == AutoNavigateStatus.AutoNavigateNo)
                        {
                            startPageLocation = CmdLineParameters.StartPage.Location;
                        }

                        pageWidth = CmdLineParameters.StartPage.Width;
                        pageHeight = CmdLineParameters.StartPage.Height;
                        scrollBars = CmdLineParameters.StartPage.ScrollBars;
                    }
                    // If no config file is needed, the location counts as valid here even though
                    // validConfigLocation was never set above.
                    validConfigLocation = validConfigLocation || !CmdLineParameters.ConfigFileNeeded;
                }
                else
                {
                    errorMsg = "Fehlerhafte Angaben in der Kommandozeile.";
                }
            }
            else
            {
                errorMsg = "Keine Kommandozeilenparameter angegeben.";
            }
            return validConfigLocation;
        }

        /// <summary>
        /// Runs DoShowContent on a thread-pool thread through the delegate's BeginInvoke, so the UI
        /// thread is not blocked while it waits.
        /// </summary>
        private void DoAsyncShowContent(int delayFaktor, bool closeWaitDlg)
        {
            this.m_ActivateWebSite = new ShowContentDelegate(this.DoShowContent);
            this.m_ActivateWebSite.BeginInvoke(delayFaktor, true, null, null);
        }

        /// <summary>
        /// Polls every 500 ms until data has arrived or at least delayFaktor milliseconds have
        /// passed. With delayFaktor 1200 and no data, the checks fall at about 500, 1000 and 1500
        /// ms, so it stops after the third sleep. ShowContent is then run on the UI thread through
        /// Invoke, because form and browser members must not be touched from this worker thread.
        /// </summary>
        private void DoShowContent(int delayFaktor, bool closeWaitDlg)
        {
            bool tmpBool = false;
            DateTime startDate = DateTime.Now;
            TimeSpan tmpSpan;
            while (!m_dataArrived && !tmpBool)
            {
                System.Threading.Thread.Sleep(500);
                tmpSpan = DateTime.Now - startDate;
                tmpBool = tmpSpan.TotalMilliseconds >= delayFaktor;
            }

            ShowContentDelegate showDelegate = new ShowContentDelegate(this.ShowContent);
            this.Invoke(showDelegate, new object[] { delayFaktor, closeWaitDlg });
            
        }

        private void ShowContent(int delayFaktor, bool closeWaitDlg)
        {
            FadeWindowIn(0);
            LockWebbrowser(false);
            if (closeWaitDlg)
                CloseWaitDlg(0);
        }
        
        /// <summary>
        /// Does nothing when locking is disabled by the registry switch. A request acts only when
        /// it changes the state on top of the lock stack. With an empty stack, a lock request locks
        /// and pushes true; a second lock does nothing; an unlock then unlocks, pushes false and
        /// repaints. An unlock on an empty stack does nothing.
        /// </summary>
        private void LockWebbrowser(bool lockWnd)
        {
            if (!m_canLockBrowser) return;

            bool doLockWindow = m_lockStack.Count > 0 && m_lockStack.Peek() == true;
            bool doUnLockWindow = m_lockStack.Count == 0 || m_lockStack.Peek() == false;
            if (((!lockWnd) && doLockWindow) || (lockWnd && doUnLockWindow))
            {
                SystemHelper.LockWindow(rendazoBrowser.Handle, lockWnd);
                m_lockStack.Push(lockWnd);
                if (!lockWnd)
                {
                    RepaintWebbrowser();
                }
            }
        }

        /// <summary>
        /// Repaints the browser's inner server window immediately: a valid window rectangle
        /// confirms the handle, the whole client area is invalidated without erasing, and
        /// UpdateWindow forces the paint. Returns true only when all three calls succeed.
        /// </summary>
        private bool RepaintWebbrowser()
        {
            bool tmpBool = false;
            System.IntPtr handle = rendazoBrowser.WBIEServerHandle();
            WinApi.RECT rect;
            if (WinApi.User32.GetWindowRect(handle, out rect))
            {
                if (WinApi.User32.InvalidateRect(handle, IntPtr.Zero, false))
                {
                    tmpBool = WinApi.User32.UpdateWindow(handle);
                }
            }

            return tmpBool;
        }
        
        /// <summary>
        /// With a positive delayFaktor and a form that is not yet opaque, opacity rises in steps of
        /// 0.1 with a SpinWait of delayFaktor iterations per step; from 0 that takes about ten
        /// steps. Otherwise no fade happens. Opacity is set to 1 at the end in any case, so
        /// rounding in the steps cannot leave the form slightly transparent.
        /// </summary>
        private void FadeWindowIn(int delayFaktor)
        {
            double opacity = this.Opacity;
            if (!(delayFaktor <= 0 || this.Opacity == 1d))
            {
                while (this.Opacity < 1)
                {
                    System.Threading.Thread.SpinWait(delayFaktor);
                    opacity += 0.1;
                    this.Opacity = opacity;
                }
            }

            this.Opacity = 1;
            this.BringToFront();
            this.TopMost = false;

            WriteLogTimer(true, "Main window now visible");
        }

        /// <summary>
        /// Needs a non-empty address unless direct post mode is on; otherwise it reports a start
        /// page error. The registration wizard is hidden first so the browser shows. Normal
        /// navigation bypasses both reading from and writing to the cache, and direct post mode
        /// posts the hidden field values instead.
        /// </summary>
        private void ShowStartPage(string pageAddress)
        {
            if (pageAddress != string.Empty || m_directPost)
            {
                this.rendazoRegistrationControl.Visible = false;
                if (!m_directPost)
                {
                    WriteLog(string.Format("Navigating to startpage: '{0}'", pageAddress));
                    rendazoBrowser.NavigateEx(pageAddress, CyleVel.NavigateOptions.NoReadFromCache | CyleVel.NavigateOptions.NoWriteToCache);
                }
                else
                {
                    WriteLog(string.Format("Navigating to startpage: '{0}'", "https://portal.example/test1/CMS/cms.aspx"));
                    PostOn4u3();
                }
            }
            else
            {
                HandleSystemError(SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_START_PAGE,
                                        "Die Startseite konnte nicht ermittelt werden.",
                                        false);
            }
        }
        
        /// <summary>
        /// The serial shown in the wizard comes from the "serial" hidden field and is uppercased; a
        /// missing entry gives an empty string. The wizard's texts are read from the config file
        /// named on the command line.
        /// </summary>
        private void ShowOfflineRegistration(bool isForced)
        {
            WriteLog("Invoking Offline Registration");
            GetHiddenFieldValues(m_alwaysRegetValues);

            string tmpSerial = string.Empty;
            m_hiddenFieldValues.TryGetValue("serial", out tmpSerial);

            this.rendazoRegistrationControl.Dock = DockStyle.Fill;
            this.rendazoRegistrationControl.IsForcedMode = isForced;
            this.rendazoRegistrationControl.IsFirstPage = true;
            this.rendazoRegistrationControl.ControlTextXmlLocation = CmdLineParameters.ConfigFile;
            this.rendazoRegistrationControl.Serial = (tmpSerial ?? string.Empty).ToUpper();
            this.rendazoRegistrationControl.Visible = true;
            this.rendazoRegistrationControl.Activate();
            // no page completes under the wizard, so the window may close from here on
            this.m_canClose = true;
            CloseWaitDlg(0);
        }

        /// <summary>
        /// Returns false for a null or empty list. Only files ending in .cab or .exe, in any letter
        /// case, are checked against a fixed certificate subject name; other existing files are
        /// counted without a check. A failed check is accepted only if askUserIfError is set and
        /// the user answers Yes, and any rejection returns false at once. The caption is restored
        /// in the finally block on every path.
        /// </summary>
        private bool CheckSignatures(List<string> filesToCheck, bool askUserIfError, ref string errorInfo)
        {
            errorInfo = string.Empty;

            if (filesToCheck == null || filesToCheck.Count == 0)
            {
                errorInfo = @"Kein Modul für die Signaturprüfung vorhanden.";
                WriteLog("Error CheckSignatures: no archives to check.");
                return false;
            }

            // Both counters start at 1 and only existing files advance countNoFile, so the final
            // comparison fails when any listed file is missing. With three files and the second
            // missing, the loop ends with countNoFile 3 and countAll 4, so the result is false.
            int countNoFile = 1;
            int countAll = 1;
            SetDocCursor(true, true);
            m_captionStack.Push(this.Text);

            try
            {
                string currFile;
                bool isOK;
                string errorStr;
                string txtStr;
                bool certCorrect = false;

                foreach (string file in filesToCheck)
                {
                    if (File.Exists(file))
                    {
                        currFile = Path.GetFileName(file);

                        if (currFile.ToLower().EndsWith(".cab") || currFile.ToLower().EndsWith(".exe"))
                        {
                            certCorrect = false;
                            errorStr = string.Empty;

                            txtStr = @"Überprüfe Signatur: " + Path.GetFileName(file);
                            if (m_showUpdateInfoCaption)
                                this.Text = txtStr;
                            DocHandler.SetStatusText(txtStr, @"status");

                            isOK = CertficateHelper.TestFile(file, "Rendazo Data Service GmbH", ref errorStr, ref certCorrect);
                            
                            rendazoBrowser.RefreshBrowser();
                            Application.DoEvents();
                            if (!isOK)
                            {
                                errorInfo = currFile;
                                // certCorrect set with a failed check means the signature itself
                                // is valid but its certificate names a different subject, so the
                                // user gets a different question than for an invalid signature.
                                if (certCorrect)
                                {
                                    txtStr = string.Format("Die überprüfte Datei \"{0}\" hat eine gültige Sinatur.\n" +
                                    "Allerding wurde das verwendete Zertifikat nicht für die 'Rendazo Data Service GmbH' ausgestellt.\n" +
                                    "Wollen Sie diese Datei als gültig erachten? Wenn nein wird der Updatevorgang abgebrochen.", currFile);
                                }
                                else
                                {
                                    txtStr = string.Format("Die überprüfte Datei \"{0}\" hat keine gültige Signatur.\n" +
                                    @"Wollen Sie diese Datei als gültig erachten? Wenn nein wird der Updatevorgang abgebrochen.", currFile);
                                }
                                
                                DocHandler.SetStatusText("Fehler bei der Signaturprüfung: " + Path.GetFileName(file), @"status");
                                WriteLog(string.Format(@"Error checking certificate failed [signature cn = ""{0}""]", errorStr));
                                if (askUserIfError)
                                    isOK = MessageBox.Show(txtStr, currFile, MessageBoxButtons.YesNo,
                                        MessageBoxIcon.None, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
                                if (!isOK)
                                {
                                    if (askUserIfError)
                                        WriteLog("Error user cancelled signature check because of an error.");
                                    else
                                        WriteLog("Error system cancelled signature check because of an error.");
                                    return false;
                                }
                            }
                            else
                            {
                                WriteLog(string.Format(@"Success checking file signature ({0})", file));
                                System.Threading.Thread.Sleep(250);
                                DocHandler.SetStatusText("Erfolg bei der Signaturprüfung: " + Path.GetFileName(file), @"status");
                            }
                        }

                        countNoFile++;
                    }
                    countAll++;
                }
            }
            finally
            {
                this.Text = m_captionStack.Pop();
                SetDocCursor(false, true);
            }
            if (countNoFile > 0)
            {
                return countNoFile == countAll;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Local user names are loaded for the dialog, and a failure there is logged without
        /// stopping the dialog. On OK the entered domain, user name and password are stored in
        /// ProxyInfo and saved when doSave is set. The log shows the password only as asterisks of
        /// equal length. Returns true only when OK was pressed with a non-empty user name.
        /// </summary>
        private bool GetProxyCredentials(bool doSave)
        {
            List<string> userList = new List<string>();
            try
            {
                WMIHelper.GetLocalUsers(userList, true);
            }
            catch (Exception ex)
            {
                WriteLog(@"Exception: Calling GetLocalAdminMembers");
                WriteLog(ex);
            }

            string tmpStr = string.Empty;
            string tmpDo = string.Empty;
            string tmpPw = string.Empty;

            using (var dlg = new Rendazo.Zalbenix.Dialogs.SelectUserDlg())
            {
                dlg.Caption = "Proxy-Server Anmeldung";
                dlg.UserList = userList;
                dlg.PwdMandatory = false;
                dlg.Info = @"Der von Ihnen verwendete Proxy-Server verlangt eine Authentifizierung. Bitte geben Sie den Benutzernamen und das zugehörige Passwort ein.";

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    string tmpFull = dlg.UserNameFull;
                    tmpDo = dlg.UserDomain;
                    tmpStr = dlg.UserName;
                    tmpPw = dlg.Passwort;

                    WriteLog(string.Format("Logon credentials present: Name: {0}  Password: {1}", tmpFull, "".PadLeft(tmpPw.Length, '*')));

                    ProxyInfo.UserDomain = tmpDo;
                    ProxyInfo.UserName = tmpStr;
                    ProxyInfo.Password = tmpPw;

                    if (doSave)
                    {
                        ProxyInfo.WriteProxyData();
                    }

                    return (!(tmpStr == string.Empty));
                }
            }
            return false;
        }

        #endregion
    }
}
