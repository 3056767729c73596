/*
 * Handles the embedded browser's navigation events, writes the diagnostic log, manages the plugin
 * lifecycle and runs the module update sequence for the main form. Navigation handlers share flags
 * across each page load: BeforeNavigate clears m_lastNavigateError and m_dataArrived,
 * NavigateError sets them, and NavigateComplete2 and DocumentComplete read and finish them.
 * Plugins are loaded from m_pluginsPath through PluginManager and wrapped by a
 * ZalbenixPluginHandler, and each load subscribes to the manager callback that each unload removes
 * again. Updates run as a filter step (CheckUpdateData) followed either by a display step
 * (ShowUpdateInfo) or by download, signature check and install (ExecuteUpdate).
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using System.IO;

using System.Reflection;

using mshtml ;


using Rendazo.LorleVan;
using Rendazo.LansaLin;
using Rendazo.Plugin;
using Rendazo.Windows.Controls;

using Rendazo.Zalbenix.Dialogs;

using Rendazo.Zalbenix.DHtml;
using System.Diagnostics;
using Rendazo.MetaPlugin;
using Rendazo.Zalbenix.Xml;
using System.Runtime;
using System.Runtime.ConstrainedExecution;

namespace Rendazo.Zalbenix
{
	public partial class FormZalbenix : System.Windows.Forms.Form
	{
		#region private Methods
		/// <summary>
		/// Runs before every navigation, including those of frames, so it first resets the
		/// per-navigation error code and data-arrived flag. Only the main browser object gets the
		/// busy cursor, and it is locked only once a real page type is active. For PageTypeNothing,
		/// 0 or PageTypeStart it stays unlocked.
		/// </summary>
		private void rendazoBrowser_BeforeNavigate( object sender, Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs e)
		{
            WriteLog(">>>>> BeforeNavigate: " + e.Url) ;
            m_lastNavigateError = 0;
			m_dataArrived = false ;
			ICurrentDisp = e.AutomationObject as Rendazo.Windows.Controls.IWebBrowser2 ;

            if (IMainDisp == ICurrentDisp)
			{
                SetDocCursor(true, true);

                if (m_currPageType != PageType.PageTypeNothing && 
                    m_currPageType != 0 &&
                    m_currPageType != PageType.PageTypeStart
                   )
                {
                    LockWebbrowser(true);
                }
            }


            // The URL is lower-cased before the test, so both "javascript:alert(1)" and
            // "JavaScript:..." skip SetMainInterfaces. Any other URL passes its automation object
            // on.
            if (e.Url.OriginalString.ToLower().IndexOf("script:") == -1)
            {
                SetMainInterfaces(e.AutomationObject);
            }
		}

		/// <summary>
		/// Clears the Rendazo XML flag on every navigation, so CheckPluginsUpToDate returns early
		/// until later processing sets the flag again.
		/// </summary>
		private void rendazoBrowser_NavigateComplete2(object sender, Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs e)
		{
            WriteLog(">>>>> NavigateComplete2: " + e.Url) ;
			m_docHasRendazoXml = false;

			string scheme = e.Url.Scheme.ToLower();
			// m_lastNavigateError was reset in BeforeNavigate and is set by NavigateError, so a
			// failed load never switches the form into online mode. A successful "file" or "about"
			// load also leaves the mode unchanged.
			if (m_lastNavigateError == 0)
			{
				if (scheme == "http" || scheme == "https")
				{
					SetOnlineAction(true);
				}
			}
		}

		/// <summary>
		/// Status 200 and a cleared m_handleNavigateError are both ignored. Otherwise the browser
		/// is unlocked and m_dataArrived is set, so the UI is not left waiting for a
		/// DocumentComplete that may not come.
		/// </summary>
		private void rendazoBrowser_NavigateError(object sender, BrowserNavigateErrorEventArgs e)
		{
			if (e.StatusCode != 200 && m_handleNavigateError == true)
			{
				LockWebbrowser(false);
				m_dataArrived = true;
				// Recording the status code here is what stops NavigateComplete2 from calling
				// SetOnlineAction for the failed URL.
				m_lastNavigateError = e.StatusCode;

				SetDocCursor(false, true);
				WriteLog(String.Format("NavigateError [{0}]: {1}", e.StatusCode, e.Url));

				CloseWaitDlg(0);

				// Two settings are checked in turn. When the command-line setting is Ignore, the
				// error goes to HandleNavigationError. Otherwise the start page is loaded, but
				// only when the m_forcedOfflineType field is not Ignore. If that field is Ignore,
				// nothing further happens.
				if (CmdLineParameters.ForcedOfflineType == ForcedOfflineTypeEnum.Ignore)
				{
					HandleNavigationError(e.StatusCode, e.Url.ToString(), true);
				}
				else
				{
					if (m_forcedOfflineType != ForcedOfflineTypeEnum.Ignore)
					{
                        m_DoGotoHomePage = new GotoStartPageDelagate(GotoStartPage);
                        // Invoke runs GotoStartPage synchronously on the form's UI thread with the
                        // forced offline type and start page location.
                        this.Invoke(m_DoGotoHomePage, m_forcedOfflineType, true, m_startPageLocation, false);
					}
				}
			}
		}

		private void rendazoBrowser_DocumentComplete(object sender, Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs e)
		{
			WriteLog(">>>>> DocumentComplete:" + e.Url) ;
			ICurrentDisp = e.AutomationObject as Rendazo.Windows.Controls.IWebBrowser2;
			// for the main object only, not for subordinate windows
			if (IMainDisp == ICurrentDisp)
			{
				// Evaluate the content
				try
				{
					// The finally block unlocks the browser and sets m_canClose and m_dataArrived
					// even if DocumentCompleteAction throws, so the form cannot stay locked after
					// a failed evaluation.
					DocumentCompleteAction();
				}
				finally
				{
                    string onloadScript = String.Empty;
                    // The cursor is reset here only for PageTypeOn4u pages whose document has no
                    // onload script. For every other page type the cursor is left as
                    // BeforeNavigate set it.
                    if (m_currPageType == PageType.PageTypeOn4u && DHtmlUtils.HasOnloadScript(this.IMainDocument as HTMLDocument, ref onloadScript) == false)
                    {
                        SetDocCursor(false, true);
                    }

                    LockWebbrowser(false);
                    m_canClose = true;
                    m_dataArrived = true;
				}
			}
		}

		/// <summary>
		/// Only writes to the console; nothing in the form's state depends on this event.
		/// </summary>
		private void rendazoBrowser_DownloadComplete(object sender, EventArgs e)
		{
			System.Console.WriteLine("DownloadComplete");
		}

		/// <summary>
		/// Applies only while m_contextMenuEnabled is false. For any menu ID except 1 and 2, the
		/// menu is suppressed unless the document can currently run "copy".
		/// </summary>
		private void rendazoBrowser_DisplayContextMenu(object sender, WebBrowserContextMenuEventArgs e)
		{
			if (m_contextMenuEnabled == false)
			{
				if (e.dwID != 1 && e.dwID != 2)
				{
					e.handled = !IMainDocument.queryCommandEnabled("copy");
					return;
				}

				// At this point dwID is 1 or 2, so ID 1 is always suppressed and ID 2 is left to
				// the browser's default handling.
				if (e.dwID != 2)
					e.handled = true;
			}
		}

		/// <summary>
		/// Disposes the designer-created component container, when one exists, before the base form
		/// cleans up its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer setup that builds the hidden registration control and the browser docked to
		/// fill the form and wires all handlers above. Opacity starts at 0, so the form is
		/// invisible until other code raises it. The registration control is added first and
		/// therefore sits in front of the browser in z-order once it is made visible.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormZalbenix));
			this.rendazoRegistrationControl = new Rendazo.Windows.Controls.RendazoRegistrationControl();
			this.rendazoBrowser = new Rendazo.Windows.Controls.CyleVel();
			this.SuspendLayout();
			// 
			// rendazoRegistrationControl
			// 
			this.rendazoRegistrationControl.ActivationKey = "";
			this.rendazoRegistrationControl.AutoDisableButtons = true;
			this.rendazoRegistrationControl.ButtonCancelVisible = true;
			this.rendazoRegistrationControl.ButtonColor = System.Drawing.Color.Transparent;
			this.rendazoRegistrationControl.ButtonHeight = 25;
			this.rendazoRegistrationControl.ButtonHorizontalAlign = Rendazo.Windows.Controls.RendazoWizardControlPanel.ButtonHorizontalAlignType.Right;
			this.rendazoRegistrationControl.ButtonOffset = 15;
			this.rendazoRegistrationControl.ButtonOrder = Rendazo.Windows.Controls.RendazoWizardControlPanel.ButtonsOrderType.CancelRight;
			this.rendazoRegistrationControl.ButtonVerticalAlign = Rendazo.Windows.Controls.RendazoWizardControlPanel.ButtonVerticalAlignType.Top;
			this.rendazoRegistrationControl.ButtonWidth = 100;
			this.rendazoRegistrationControl.ControlPanelBackColor = System.Drawing.Color.Transparent;
			this.rendazoRegistrationControl.ControlTextXmlLocation = "";
			this.rendazoRegistrationControl.IsFirstPage = true;
			this.rendazoRegistrationControl.IsForcedMode = false;
			this.rendazoRegistrationControl.IsLastPage = false;
			this.rendazoRegistrationControl.Location = new System.Drawing.Point(12, 12);
			this.rendazoRegistrationControl.Name = "rendazoRegistrationControl";
			this.rendazoRegistrationControl.PanelHeight = 96;
			this.rendazoRegistrationControl.PhoneActivation = "";
			this.rendazoRegistrationControl.SelectedIndex = 0;
			this.rendazoRegistrationControl.Serial = "";
			this.rendazoRegistrationControl.Size = new System.Drawing.Size(675, 479);
			this.rendazoRegistrationControl.TabIndex = 1;
			this.rendazoRegistrationControl.Visible = false;
			this.rendazoRegistrationControl.OnExternalAction += new System.EventHandler<Rendazo.Windows.Controls.PelreLinEventArgs>(this.rendazoRegistrationControl_OnExternalAction);
			// 
			// rendazoBrowser
			// 
			this.rendazoBrowser.AllowOpenInNewWindow = true;
			this.rendazoBrowser.AllowWebBrowserDrop = false;
			this.rendazoBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rendazoBrowser.HandleBrowserMessages = true;
			this.rendazoBrowser.Location = new System.Drawing.Point(0, 0);
			this.rendazoBrowser.Margin = new System.Windows.Forms.Padding(0);
			this.rendazoBrowser.MessageCaption = "Rendazo Data Service";
			this.rendazoBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.rendazoBrowser.Name = "rendazoBrowser";
			this.rendazoBrowser.ScrollBarsEnabled = false;
			this.rendazoBrowser.ScrollBarsVisible = false;
			this.rendazoBrowser.Size = new System.Drawing.Size(714, 508);
			this.rendazoBrowser.TabIndex = 0;
			this.rendazoBrowser.Url = new System.Uri("about:blank", System.UriKind.Absolute);
			this.rendazoBrowser.WBDoubleBuffered = false;
			this.rendazoBrowser.WebbrowserNavigationKeysEnabled = false;
			this.rendazoBrowser.WebbrowserSaveAsKeyEnabled = false;
			this.rendazoBrowser.XPThemed = true;
			this.rendazoBrowser.DisplayContextMenu += new System.EventHandler<Rendazo.Windows.Controls.WebBrowserContextMenuEventArgs>(this.rendazoBrowser_DisplayContextMenu);
			this.rendazoBrowser.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.rendazoBrowser_PreviewKeyDown);
			this.rendazoBrowser.NavigateError += new System.EventHandler<Rendazo.Windows.Controls.BrowserNavigateErrorEventArgs>(this.rendazoBrowser_NavigateError);
			this.rendazoBrowser.NavigateComplete2 += new System.EventHandler<Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs>(this.rendazoBrowser_NavigateComplete2);
			this.rendazoBrowser.DocumentComplete += new System.EventHandler<Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs>(this.rendazoBrowser_DocumentComplete);
			this.rendazoBrowser.BeforeNavigate += new System.EventHandler<Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs>(this.rendazoBrowser_BeforeNavigate);
			// 
			// FormBdmsc
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(714, 508);
			this.Controls.Add(this.rendazoRegistrationControl);
			this.Controls.Add(this.rendazoBrowser);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "FormBdmsc";
			this.Opacity = 0D;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Rendazo Data Service GmbH";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Must run before any other logging, because WriteLog does nothing while LogfileWriter is
		/// null. The log folder falls back to the temp location, and the same writer is shared with
		/// DrmHandler.
		/// </summary>
		private void CheckForLogging()
		{
			string ieVersion = String.Empty;
			bool extendedLog = false;

			if (!ZalbenixHelper.GetZalbenixPath("log", ref m_logPath, true))
				m_logPath = m_tempFileLocation;

			m_doLog = ZalbenixHelper.IsLogActive("WBC", out extendedLog);
			LogfileWriter = new LogWriter(m_logPath + "wbc.log", extendedLog, m_doLog);
			DrmHandler.LogWriter = LogfileWriter;

			string star = "*";
			// "*" padded to 20 characters gives a run of 20 stars on each side of the header text.
			WriteLog(String.Format("{0} Starting Bdmsc Log {1}", star.PadLeft(20, '*'), star.PadRight(20, '*')));
			WriteLog("OS:         " + Environment.OSVersion.VersionString);
			WriteLog("Runtime:    " + Environment.Version);
			WriteLog("64Bit OS:   " + m_is64Bit.ToString());
			WriteLog("Fullname:   " + Assembly.GetExecutingAssembly().FullName);
			WriteLog("Location:   " + Assembly.GetExecutingAssembly().CodeBase);

			if (!SystemHelper.GetIEInfoFromReg(out ieVersion))
				ieVersion = "unbekannt";

			FileVersionInfo fvInfo = FileVersionInfo.GetVersionInfo(Path.Combine(m_localPath, m_localName));
			string adminInfo;
			bool isAdmin = SystemHelper.IsAdminEx(out adminInfo);
			WriteLog("User:       " + Environment.UserName);
			WriteLog("Domain:     " + Environment.UserDomainName);
			WriteLog("Machine:    " + Environment.MachineName);
			WriteLog("Admin:      " + isAdmin.ToString());

			bool isVista = SystemHelper.IsReallyVista();
			WriteLog("Vista:      " + isVista.ToString());

			bool isElevated = false;
			// Elevation is only queried on Vista. On other systems it is logged as False without
			// any check.
			if (isVista)
				isElevated = VistaTools.IsElevatedByTokenType() || VistaTools.IsElevatedEx();
			WriteLog("Elevated:   " + isElevated.ToString());
			WriteLog("IE Version: " + ieVersion);

			// Builds a pipe-separated summary in this order: OS, runtime, IE version, admin flag
			// with the admin details in brackets, Vista flag, an empty field, elevation flag and
			// the file version of the executable at m_localPath plus m_localName.
			m_systemInfoStr = Environment.OSVersion.VersionString + "|" + Environment.Version + "|" + ieVersion + "|" +
				isAdmin.ToString() + "[" + adminInfo + "]|" + isVista.ToString() + "||" + isElevated.ToString() + "|" + fvInfo.FileVersion;
		}

		/// <summary>
		/// Logs up to count stack frames, starting at frame index startWith, all on one line with
		/// no separator between frames. Because count is only compared with 0 after each decrement,
		/// a count of 0 or less writes every remaining frame. If startWith exceeds the frame count,
		/// nothing is written.
		/// </summary>
		private void WriteStack(int startWith, int count, string addInfo)
		{
			if (LogfileWriter != null)
			{
				StackTrace stackTrace = new StackTrace(true);
				if (stackTrace.FrameCount >= startWith)
				{
					StringBuilder sb = new StringBuilder();
					for (int frameNo = startWith; frameNo < stackTrace.FrameCount; frameNo++)
					{
						StackFrame frame = stackTrace.GetFrame(frameNo);
						// GetFileLineNumber returns 0 when no symbol information is available, so
						// the line field may read 0.
						sb.Append(String.Format("Method: {0}  Line: {1}", frame.GetMethod().ToString(), frame.GetFileLineNumber().ToString()));
						count--;
						if (count == 0)
							break;
					}

					if (String.IsNullOrEmpty(addInfo))
						addInfo = "Stacktrace: ";

					WriteLog(addInfo + sb.ToString());
				}
			}
		}

		/// <summary>
		/// When promptToUser is set, the message is also passed to DoSetDocumentText as the
		/// "status" element via "setStatus", so the user sees it in the page.
		/// </summary>
		private void WriteLog(string msg, bool promptToUser)
		{
			if (LogfileWriter != null)
				LogfileWriter.Write(msg);

			if (promptToUser)
				DoSetDocumentText(msg, "status", "setStatus", false);
		}

		private void WriteLog(Exception ex)
		{
			if (LogfileWriter != null)
				LogfileWriter.Write(ex, true, true);
		}

		private void WriteLog(string msg)
		{
			WriteLog(msg, false);
		}

		/// <summary>
		/// If msg contains "{0}", it is used as a format string that receives the pair count.
		/// Otherwise "Elements [n]: " is appended after msg. For example, "Params {0}: " with pairs
		/// a=1 and b=2 produces "Params 2: a = 1b = 2", in key order because the list is a
		/// SortedList.
		/// </summary>
		private void WriteLog(string msg, SortedList<string, string> keyValueList)
		{
			StringBuilder sb = new StringBuilder();
			if (msg.IndexOf("{0}") >= 0)
			{
				sb.AppendFormat(msg, keyValueList.Count);
			}
			else
			{
				sb.Append(msg);
				sb.AppendFormat("Elements [{0}]: ", keyValueList.Count);
			}

			foreach (KeyValuePair<string, string> kvp in keyValueList)
			{
				sb.AppendFormat("{0} = {1}", kvp.Key, kvp.Value);
			}
			WriteLog(sb.ToString());
		}

		/// <summary>
		/// Timer logging is active only when both a log writer exists and m_debug_time is set. The
		/// same gate applies to WriteLogTimer.
		/// </summary>
		private void ResetLogTimer(bool isFirstReset)
		{
			if (LogfileWriter != null && m_debug_time == true)
				LogfileWriter.ResetTimer(isFirstReset);
		}

		private void WriteLogTimer(bool sinceStart, string infoText, bool writeWithTime)
		{
			if (LogfileWriter != null && m_debug_time == true)
				LogfileWriter.LogTimer(sinceStart, infoText, writeWithTime);
		}
		#endregion //private Methods
		
		#region public Methods
		/// <summary>
		/// The content written is always IMainDocument's body. The htmlDocument argument only
		/// decides, by being non-null, whether anything is logged. Pages on other protocols, such
		/// as file or about, are skipped, and read failures are logged instead of thrown.
		/// </summary>
		public void WriteLogHtml(IHTMLDocument2 htmlDocument)
		{
			if (htmlDocument != null)
			{
				try
				{
					if ((IMainDocument.location as IHTMLLocation).protocol == "http:" ||
						(IMainDocument.location as IHTMLLocation).protocol == "https:")
					{
						WriteLog("=================================== Html content start ===================================");
						WriteLog(IMainDocument.body.outerHTML);
						WriteLog("==================================== Html content end ====================================");
					}

				}
				catch (Exception ex)
				{
					WriteLog("Error: reading document html content");
					WriteLog(ex.Message);
				}
			}
		}
		#endregion //public Methods
		
		#region plugin methods
		/// <summary>
		/// Ensures the plugin folder exists, then copies two assemblies from the install folder
		/// with different version-check modes. Paths are joined by plain concatenation, so
		/// m_localPath and m_pluginsPath must end with a directory separator.
		/// </summary>
		private void CopyLocalPlugins()
		{
			FileUtils.FileError fError = FileUtils.FileError.FILE_ERROR_UNKNOWN;

			if (!Directory.Exists(m_pluginsPath))
			{
				try
				{
					fError = FileUtils.ForceDirectory(m_pluginsPath, null);
				}
				catch (Exception ex)
				{
					fError = FileUtils.FileError.FILE_ERROR_EXCEPTION;
					WriteLog(ex);
					WriteLog(String.Format("Exception forcing directory \"{0}\": [{1}]", m_pluginsPath, (int)fError));
				}

				// Existence is re-checked rather than trusting fError, since the creation call may
				// have thrown before returning a result.
				if (!Directory.Exists(m_pluginsPath))
				{
					WriteLog( String.Format("Error: unable to create directory \"{0}\"", m_pluginsPath));
				}
				else
				{
					WriteLog(String.Format("Success: creating directory \"{0}\"", m_pluginsPath));
				}
			}

			if (Directory.Exists(m_pluginsPath))
			{
				string localFile = String.Empty;
				try
				{
                    localFile = "FirstPlugin.dll";
                    fError = FileUtils.CopyFileWithVersionCheck(m_localPath + localFile, m_pluginsPath + localFile, FileUtils.FileCopyEnum.FILE_COPY_GREATER, null);

					localFile = "IMetaClass.dll";
                    fError = FileUtils.CopyFileWithVersionCheck(m_localPath + localFile, m_pluginsPath + localFile, FileUtils.FileCopyEnum.FILE_COPY_NEVER, null);
                    // Only the result of the second copy is logged; the first copy's result is
                    // overwritten in fError.
                    WriteLog(String.Format("Copy file from \"{0}\" to \"{1}\": [{2}]", m_localPath + localFile, m_pluginsPath + localFile, (int)fError));
                }
				catch (Exception ex)
				{
					fError = FileUtils.FileError.FILE_ERROR_EXCEPTION;
					WriteLog(ex);
					WriteLog(String.Format("Exception copy file from \"{0}\" to \"{1}\": [{2}]", m_localPath + localFile, m_pluginsPath + localFile, (int)fError));
				}
			}
		}

		/// <summary>
		/// Does nothing, and returns false, when the handler has no plugins or reports none to
		/// download. Otherwise the plugins are unloaded before downloading so their files can be
		/// replaced. They are then reloaded whether or not the download succeeded, and the download
		/// result is returned.
		/// </summary>
		private bool RegetPlugins()
		{
			bool fileDownloaded = false;

			if (PluginHandler != null && PluginHandler.Count > 0)
			{
				List<plugin> plugins = new List<plugin>();
				PluginHandler.AddPluginsToDownload(plugins, true);

				if (plugins.Count > 0)
				{
					UnloadPlugins();
					fileDownloaded = ExecuteDownloadPlugins(plugins);
					if (fileDownloaded == true)
						WriteLog("Success: Regetting plugins");
					else
						WriteLog("Error: Regetting plugins");
					InitPlugins(false);

				}
			}
			return fileDownloaded;
		}

		/// <summary>
		/// Unloading happens first so that, when deletePlugins is set, the files matching
		/// m_pluginsPath plus m_pluginsMask are no longer held by loaded plugins when deleted.
		/// </summary>
		private void ResetPlugins(bool deletePlugins)
		{
			if (PluginHandler != null)
			{
				if (PluginHandler.Count > 0)
					UnloadPlugins();
			}

			if (deletePlugins == true)
			{
				String pluginFilePath = m_pluginsPath + m_pluginsMask;
				WriteLog("Deleting plugin(s): " + m_pluginsPath + m_pluginsMask);
				FileUtils.DeleteFiles(pluginFilePath, false, true, null);
			}
		}

        /// <summary>
        /// The handler is created once, on the first call, and reused afterwards, keeping its log
        /// writer and keep-alive setting. Each successful load adds a ManagerCallApplication
        /// subscription, so loads must be paired with UnloadPlugins to avoid duplicate callbacks.
        /// </summary>
        private bool InitPlugins(bool unloadFirst)
		{
			if (unloadFirst == true)
			{
				if (PluginHandler != null)
				{
					if (PluginHandler.Count > 0)
						UnloadPlugins();
				}
			}

			string errorMsg = string.Empty;
			m_pluginsLoaded = LoadPlugins(m_pluginsPath, m_pluginsMask, out errorMsg);
			
			if (PluginHandler == null)
			{
                PluginHandler = new ZalbenixPluginHandler(PluginManager, EmbeddedXmlHandler);
				PluginHandler.Logwriter = LogfileWriter;
				PluginHandler.KeepAlive = m_keepPluginsAlive;
			}
			
			if (m_pluginsLoaded == true)
			{
				try
				{
					// A new delegate instance can be removed later in UnloadPlugins because
					// delegate equality compares target and method, not instance identity.
					PluginManager.ManagerCallApplication += new PlugInManagerCallBack(PluginManagerEvent);
				}
				catch (Exception ex)
				{
					WriteLog("Exception subscribing to plugin manager event" + "\n" + ex.Message);
				}
			}
			else
			{
				WriteLog(String.Format("Error loading plugins [{0}{1}]\r\nReason: {2}", m_pluginsPath , m_pluginsMask, errorMsg));
			}
			return m_pluginsLoaded;
		}

		/// <summary>
		/// Skips pages without Rendazo XML and handlers that need no plugins. Required plugins are
		/// collected into m_pendingPluginsToDownload, which persists across calls. They are
		/// downloaded only when online or forced. Otherwise they wait in the list for a later call.
		/// </summary>
		public void CheckPluginsUpToDate()
		{
			if (m_docHasRendazoXml == false)
				return;

			if (PluginHandler == null || PluginHandler.NeedPLugins == false)
				return;

			if (m_pendingPluginsToDownload == null)
				m_pendingPluginsToDownload = new List<plugin>();

			PluginHandler.AddPluginsToDownload(m_pendingPluginsToDownload, true);

            if (m_onlineAction == true || m_forcePluginDownload == true)
            {
                WriteLog(String.Format("Downloading {0} plugin(s)", m_pendingPluginsToDownload.Count));
                ExecuteDownloadPlugins(m_pendingPluginsToDownload);
                // The list is cleared after a download attempt whether it succeeded or not.
                m_pendingPluginsToDownload.Clear();
            }
		}

		/// <summary>
		/// Reports failure through errorMsg rather than by throwing. A missing folder, an empty
		/// mask and an exception from the plugin manager each return false with a message.
		/// </summary>
		private bool LoadPlugins(string pluginsPath, string pluginsMask, out string errorMsg)
		{		
			errorMsg = string.Empty;
			if (!Directory.Exists(pluginsPath))
			{
				errorMsg = "Plugins directory does not exist.";
				return false;
			}

			if (String.IsNullOrEmpty(pluginsMask))
			{
				errorMsg = "Invalid plugins mask.";
				return false;
			}
			try
			{
				bool retVal = PluginManager.DoLoadPlugin(pluginsPath, pluginsMask, ref errorMsg);
				return retVal;
			}
			catch (Exception ex)
			{
				errorMsg = "Exception loading plugins:" + "\n" + ex.Message;
			}

			return false;
		}
		
		/// <summary>
		/// Exceptions during unloading are logged and swallowed, so callers such as RegetPlugins
		/// and ResetPlugins always continue with their next step.
		/// </summary>
		private void UnloadPlugins()
		{
			if (PluginManager != null)
			{
				WriteLog("Unloading plugins...");
				try
				{
					PluginHandler.UninitPlugins();
					PluginHandler.UnassignPlugins();

					PluginManager.ManagerCallApplication -= new PlugInManagerCallBack(PluginManagerEvent);
				}
				catch (Exception ex)
				{
					WriteLog("Exception unloading plugins:" + "\n" + ex.Message);
				}
			}
		}
		#endregion
		
		#region Update

        /// <summary>
        /// Filters updateModules in place, so callers see only the remaining modules afterwards.
        /// modulesToUpdate must be above 0 on entry and is overwritten with the filtered count.
        /// Returns true both when updates exist and when none remain, using needUpdate to tell them
        /// apart. It returns false only after reporting an error, with errorHandled set.
        /// </summary>
        private bool CheckUpdateData(List<ModuleUpdateInfo> updateModules, ref int modulesToUpdate, ref bool needUpdate, ref bool errorHandled)
        {
            needUpdate = false;
            errorHandled = false;

            if (modulesToUpdate > 0)
            {
                modulesToUpdate = 0;
                if (updateModules != null && updateModules.Count > 0)
                {
                    int fileCnt = 0;
                    int patchSize = 0;
                    int currPatchSize = 0;
                    int modCnt = 0;
                    int currFileCnt = 0;

                    //Im Server gibt es oft die Module als Platzhalter ohne Daten
                    while (modCnt < updateModules.Count)
                    {
                        ModuleUpdateInfo mui = updateModules[modCnt];
                        currFileCnt = 0;
                        // A module is kept only if it has a Files array, CanUpdate is not "false"
                        // (any case), and PatchSize parses to a non-zero integer. A parse failure
                        // counts as 0.
                        if (mui.Files != null && mui.CanUpdate.ToLower() != "false")
                        {
                            try
                            {
                                currFileCnt = System.Convert.ToInt32(mui.PatchSize);
                            }
                            catch
                            {
                            }
                        }
                        // The index advances only when a module is kept, because RemoveAt shifts
                        // later entries down. For example, with PatchSize values "0", "1200" and
                        // "abc", the first and third are removed and modulesToUpdate becomes 1.
                        if (currFileCnt == 0)
                        {
                            updateModules.RemoveAt(modCnt);
                        }
                        else
                        {
                            patchSize += currFileCnt;
                            fileCnt += mui.Files.Length;
                            modCnt++;
                        }
                    }
                    modulesToUpdate = updateModules.Count;
                    if (fileCnt > 0)
                    {
                        needUpdate = true;
                        return true;
                    }
                    else
                    {
                        WriteLog("Information: No updates available download isn't necessary.", false);
                        return true;
                    }
                }
                else
                {
                    WriteLog("Error determine update files.", false);
                    errorHandled = true;
                    HandleUpdateError(UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_CHECKING_MODULES, "", true);
                    return false;
                }
            }
            else
            {
                WriteLog("Error no updates modules defined in the config file. Product not updateable.", false);
                errorHandled = true;
                HandleUpdateError(UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_NO_FILES_SPECIFIED, "", true);
                return false;
            }
        }





        /// <summary>
        /// modulesToUpdate is passed by value, so the filtered count stays local, while the list
        /// itself is filtered for the caller. The page fields are filled only when updates are
        /// needed. Modules not found in the config file are skipped and do not count toward any
        /// total.
        /// </summary>
        private void ShowUpdateInfo(List<ModuleUpdateInfo> updateModules, int modulesToUpdate)
        {
            bool needUpdate = false;
            bool errorHandled = false;

            if (CheckUpdateData(updateModules, ref modulesToUpdate, ref needUpdate, ref errorHandled))
            {
                if (needUpdate)
                {
                    List<ModuleFacts> retVal = new List<ModuleFacts>();
                    ModuleFacts mFacts;
                    module m;
                    double quot = 0;
                    int patchSize = 0;
                    int fileCnt = 0;
                    int updModCnt = 0;
                    double fileSize = 0;
                    string mPath = Path.GetDirectoryName(CmdLineParameters.ConfigFile) + "\\";

                    foreach (ModuleUpdateInfo mui in updateModules)
                    {
                        mFacts = new ModuleFacts();
                        mFacts.productName = ConfigFileHandler.CfgFileParams.FullName;
                        m = ConfigFileHandler.GetModuleByName(mui.ModuleName);
                        if (m != null)
                        {
                            mFacts.fileCount = (mui.Files != null ? mui.Files.Length : 0);
														if (mui.Files != null && mui.Files.Length > 0)
                                updModCnt++;
                            mFacts.moduleName = m.ModuleName == null ? string.Empty : m.ModuleName;
                            mFacts.serverVersion = mui.ActualVersion == null ? string.Empty : mui.ActualVersion;
                            // The local version is read from the module's VersionTarget file,
                            // relative to the directory of the config file.
                            mFacts.localVersion = ZalbenixHelper.GetVerInfoString(mPath + m.VersionTarget);
                            mFacts.infoHtml = mui.InfoHtml == null ? string.Empty : mui.InfoHtml;
                            try
                            {
                                // If PatchSize fails to convert here, the facts are still added
                                // with size left at its default and the totals stay unchanged.
                                mFacts.size = System.Convert.ToInt32(mui.PatchSize);
                                patchSize += System.Convert.ToInt32(mui.PatchSize);
                                fileCnt += mui.Files.Length;
                            }
                            catch (Exception ex)
                            {
                                WriteLog("Exception: convertig file size to numeric value");
                                WriteLog(ex);
                            }
                            retVal.Add(mFacts);
                        }
                    }
                    // Bytes are converted to mebibytes with at most two decimals. For example,
                    // 3,194,880 bytes gives 3.046875, which is shown as 3.05.
                    fileSize = ((double)patchSize) / 1048576.0d;
                    string strStatusText = String.Format("{0:0.##} ", fileSize);

                    DocHandler.SetStatusText(strStatusText, "ID_Progress_Size_ALL");
                    DocHandler.SetStatusText(String.Format("{0}", fileCnt), "ID_Update_File_Count");
                    DocHandler.SetStatusText(String.Format("{0}", updModCnt), "ID_Update_Module_Count");
                    // Product name, versions and the info link all come from the first kept module
                    // only. The link element is hidden when that module has no info HTML.
                    if (retVal.Count > 0)
                    {
                        DocHandler.SetStatusText(String.Format("{0}", retVal[0].productName), "ID_Update_Product");                    
                        DocHandler.SetStatusText(retVal[0].localVersion, "ID_Current_Version");                  
                        DocHandler.SetStatusText(retVal[0].serverVersion, "ID_Update_Version");
                        if (!string.IsNullOrEmpty(retVal[0].infoHtml)) 
                            DocHandler.SetLinkTarget(retVal[0].infoHtml, "ID_UpdateInfo_Url");
                        else
                            DocHandler.HideElement("ID_UpdateInfo_Url");
                    }

                    // Bytes times 8 over 1024 gives kilobits, dividing by 52 gives seconds at that
                    // rate, and dividing by 60 gives minutes. For example, 3,194,880 bytes becomes
                    // 24,960 kbit, then 480 s, then 8, shown as "ca 8 min". Because the value is
                    // rounded before Ceiling, anything under 0.5 minutes shows "< 1 min".
                    quot = Math.Round(((double)patchSize * 8 / 1024 / 52 / 60), 0);
                    if (quot < 1)
                        strStatusText = "< 1 min";
                    else
                        strStatusText = String.Format("ca {0} min", Math.Ceiling(quot));
                    DocHandler.SetStatusText(strStatusText, "ID_Duration_Modem");
                    
                    // Same calculation with a divisor of 62 for the ISDN field; the 3,194,880-byte
                    // example gives about 6.7, rounded to "ca 7 min".
                    quot = Math.Round(((double)patchSize * 8 / 1024 / 62 / 60), 0);
                    if (quot < 1)
                        strStatusText = "< 1 min";
                    else
                        strStatusText = String.Format("ca {0} min", Math.Ceiling(quot));
                    DocHandler.SetStatusText(strStatusText, "ID_Duration_ISDN");

                    // Same calculation with a divisor of 998 for the DSL field; the same example
                    // gives about 0.42 minutes, which rounds to 0 and shows "< 1 min".
                    quot = Math.Round(((double)patchSize * 8 / 1024 / 998 / 60), 0);
                    if (quot < 1)
                        strStatusText = "< 1 min";
                    else
                        strStatusText = String.Format("ca {0} min", Math.Ceiling(quot));
                    DocHandler.SetStatusText(strStatusText, "ID_Duration_DSL");
                }
            }
        }



        /// <summary>
        /// Returns true when the filtered list needs no download or when download, signature check
        /// and install all succeed. Every other path returns false. errorHandled is set only for
        /// the checks in CheckUpdateData and for the restart or admin failure. Download, signature
        /// and install errors call HandleUpdateError but leave it false.
        /// </summary>
        private bool ExecuteUpdate(List<ModuleUpdateInfo> updateModules, int modulesToUpdate, ref bool errorHandled)
        {
            bool needUpdate = false;
            errorHandled = false;

            if (CheckUpdateData(updateModules, ref modulesToUpdate, ref needUpdate, ref errorHandled))
            {
                if (needUpdate)
                {
                    //update data available
					string configFileLocation = Path.GetDirectoryName(CmdLineParameters.ConfigFile);

                    string rootDir = Directory.GetDirectoryRoot(configFileLocation);
                    DriveInfo dinfo = new DriveInfo(rootDir);

                    // The file system is that of the drive holding the config file, compared
                    // case-insensitively with "fat32".
                    bool isFat32 = (dinfo.DriveFormat.ToLower() == "fat32") ? true : false;
					

                    if (isFat32 || CheckForRestart())//if no NTFS no elevation needed :) :)
                    {
                        bool updateSuccessfull = false;
                        List<string> archiveFiles = new List<string>();
                        try
                        {
                            //Nach dem Download sollten IMMER  die Archive in der Liste stehen
                            updateSuccessfull = ExecuteDownloadUpdate(updateModules, archiveFiles, configFileLocation, "updates");
                            if (!updateSuccessfull)
                            {
                                WriteLog("Error downloading update files.", false);
                                HandleUpdateError(UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_UNKNOWN, "Download", true);
                            }
                            else
                                WriteLog("Success: downloading update files.", false);
                        }
                        catch (ZalbenixException bdmscEx)
                        {
                            // The exception's error number is cast straight to the update error
                            // enum. A user cancel is reported first and then closes the form.
                            HandleUpdateError((UpdateErrorInfo.UpdateErrorEnum)bdmscEx.ErrorNo, bdmscEx.AdditionalInfo, true);
                            if (bdmscEx.ErrorNo == (int)UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_USER_CANCEL)
                            {
                                Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            HandleUpdateError(UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_EXCEPTION, ex.Message, true);
                        }


                        if (updateSuccessfull)
                        {
                            // Pending window messages are processed and the thread pauses for one
                            // second before the downloaded archives are checked.
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(1000);

                            string errorMsg = String.Empty;
                            // archiveFiles was filled by ExecuteDownloadUpdate, and every archive
                            // in it must pass the signature check before anything is installed.
                            if (CheckSignatures(archiveFiles, true, ref errorMsg))
                            {

                                // Nachinstalieren der enthaltenen Archive in das BIL-Verzeichnis
                                configFileLocation = Path.Combine(configFileLocation, "updates");
                                configFileLocation = Path.Combine(configFileLocation, " ").Trim();

                                if (InstallUpdateFiles(archiveFiles, configFileLocation))
                                {
                                    WriteLog("Success inflating update archives.", false);
                                    return true;
                                }
                                else
                                {
                                    WriteLog("Error inflating update archives.", false);
                                    HandleUpdateError(UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_ARCHIVE_EXPAND, "", true);
                                }
                            }
                            else
                            {
                                WriteLog("Error checking update files signature.", false);
                                HandleUpdateError(UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_SIGNATURE_CHECK, "", true);
                            }
                        }
                    }
                    else
                    {
                        WriteLog("Error restarting update process. No Admin rights or user cancelled the operation.", false);
                        errorHandled = true;
                        HandleUpdateError(UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_NO_ADMIN, "", true);
                    }
                }
                else
                {
                    // Modules remain but none has files, so there is nothing to download and this
                    // counts as success.
                    return true;
                }
            }
            return false;
        }
		#endregion
	}
}
