/*
 * Routes calls from the hosted page's script either to built-in actions or to plugin DLLs. It also
 * builds the hidden form values that are sent with the page, and handles form lifecycle and hotkey
 * events. InvokeExternalAction is the public entry: it clears the shared m_externalData and runs
 * preparation steps, then dispatches to InternalAction or PluginAction. Results return as 1 or 0,
 * and any payload is left in m_externalData for GetExternalData. Hidden values are cached in
 * m_hiddenFieldValues by GetHiddenFieldValues and written into the document by SetHiddenFields.
 * Shortcut handling uses rendazoBrowser.Tag to remember the last handled key.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using Rendazo.Zalbenix.Xml;
using Rendazo.LorleVan;
using Rendazo.Plugin;
using Rendazo.Zalbenix.DHtml;
using Rendazo.Windows.Controls;
using mshtml;
using Rendazo.LansaLin;

namespace Rendazo.Zalbenix
{
	public partial class FormZalbenix : Form
	{
		#region Main External Interface Part

		/// <summary>
		/// Invokes the internal action.
		/// </summary>
		/// <param name="function">Name of the function to invoke.</param>
		/// <param name="flag">The flag.</param>
		/// <param name="eventParam">The event param.</param>
		/// <returns></returns>
		int InternalAction(string function, int flag, string eventParam)
		{
			// The trimmed, lower-cased name selects the case, so " Close" and "close" take the
			// same branch; an unknown name matches no case and the method returns 0.
			string tmpFunction = function.Trim().ToLower();
			string retMsg = string.Empty;
			string regData = string.Empty;
			int tmpRet = 0;
			// When set, CloseWaitDlg(0) runs after the switch; the auto, init, initregistration
			// and update branches set it.
			bool skipCloseWaitDlg = false;
			// Becomes the result through Convert.ToInt32, giving 1 for true and 0 for false;
			// iframeloaded, initregistration and config never set it and so return 0.
			bool success = false;
			// Passed by ref to the helpers; in this method it is read only when CheckForUpdate
			// fails, where a set flag suppresses the error page and log lines.
			bool skipStandardHandling = false;

			switch (tmpFunction)
			{
				// Hands the page script the full path of the frame content page inside
				// m_tempFileLocation.
				case "iframeloaded":
					
					((WebBrowser)rendazoBrowser).Document.InvokeScript("setIframeTarget", new object[] { System.IO.Path.Combine(m_tempFileLocation, SystemPagesInfo.GetPageName(SystemPagesInfo.SystemPageEnum.FrameContent)) });

					break;
				case "close":
				case "cancel":
				case "askforcancel":
					
					// For cancel the user is asked with the command-line action type, for
					// askforcancel with 0 and eventParam; close, or any of the three on the error
					// page, closes without asking.
					WriteLogTimer(true, "Closing...", true);
					rendazoBrowser.Stop();
					bool canClose = false;
					if (tmpFunction == "cancel" && m_currPageType != PageType.PageTypeError)
					{
						canClose = ShowPageDependentCloseMsg(CmdLineParameters.ActionType, string.Empty, string.Empty);
					}
					else
					{
						if (tmpFunction == "askforcancel" && m_currPageType != PageType.PageTypeError)
						{
							canClose = ShowPageDependentCloseMsg(0, eventParam, string.Empty);
						}
						else
						{
							canClose = true;
						}
					}

					// The exit code tells a user cancel apart from a plain close; success is
					// reported as true even when the user declines to close.
					if (canClose)
					{
						if (tmpFunction == "cancel")
						{
							SetExitCode(ErrorInfoTypeEnum.ErrorInfoTypeSuccess, ExitCodeInfo.EXIT_CODE_USER_CANCEL);
						}
						else
						{
							SetExitCode(ErrorInfoTypeEnum.ErrorInfoTypeSuccess, ExitCodeInfo.EXIT_CODE_USER_CLOSE);
						}
						Close();
					}
					
					success = true;
					break;
				case "auto":
					success = true;
					skipCloseWaitDlg = true;
					AutoForward(false);
					break;
				case "init":
					success = true;
					skipCloseWaitDlg = true;
					break;
				case "initregistration":
					// The product line id is always pushed to the page; import data is sent as
					// "data#signature", e.g. "ABC" and "XYZ" give "ABC#XYZ". The page style is
					// then picked by action type, and other action types leave the style
					// unchanged.
					skipCloseWaitDlg = true;

					//No Textparams/Commandline for offline registration wizard
					DoSetDocumentText(CmdLineParameters.ProductlineID, string.Empty, "setProduct", true);

					if (!string.IsNullOrEmpty(CmdLineParameters.ImportRegistration))
					{
						DoSetDocumentText(CmdLineParameters.ImportRegistration + "#" + CmdLineParameters.ImportRegistrationSignature, string.Empty, "setRegisterData", true);
					}

					if (CmdLineParameters.ActionType == ActionTypeEnum.ImportRegistration)
					{
						((WebBrowser)rendazoBrowser).Document.InvokeScript("setDocumentImportStyle", null);
					}
					else
					{
						if (CmdLineParameters.ActionType == ActionTypeEnum.ExportRegistration)
						{
							((WebBrowser)rendazoBrowser).Document.InvokeScript("setDocumentExportStyle", null);
						}
					}

					break;
				case "importregistration":
					// DoSetRegisterInfo fills retMsg on failure; the second setStatus argument is
					// true for the error case and false for success.
					success = DoSetRegisterInfo(eventParam, ref tmpRet, ref retMsg, ref skipStandardHandling);
					if (success)
					{
						if (CmdLineParameters.ActionType == ActionTypeEnum.ImportRegistration)
						{
							((WebBrowser)rendazoBrowser).Document.InvokeScript("setDisabledStyle", null);
						}
						
						((WebBrowser)rendazoBrowser).Document.InvokeScript("setWindowCanClose", null);

						((WebBrowser)rendazoBrowser).Document.InvokeScript("setStatus", new object[] { "Die Lizenz wurde erfolgreich importiert!", false });
					}
					else
					{
						((WebBrowser)rendazoBrowser).Document.InvokeScript("setStatus", new object[] { retMsg, true });
					}
					break;
				case "exportregistration":
					// The ResetLogTimer/WriteLogTimer pair measures DoGetRegisterInfo; on success
					// regData is passed to the page script setRegisterData.
					ResetLogTimer(false);
					success = DoGetRegisterInfo(eventParam, ref regData, ref tmpRet, ref retMsg);
					WriteLogTimer(false, "GetRegisterInfo", true);
					if (success)
					{
						((WebBrowser)rendazoBrowser).Document.InvokeScript("setRegisterData", new object[] { regData });

						((WebBrowser)rendazoBrowser).Document.InvokeScript("setStatus", new object[] { "Die Lizenz wurde erfolgreich exportiert!", false });
						((WebBrowser)rendazoBrowser).Document.InvokeScript("setWindowCanClose", null);
					}
					else
					{
						((WebBrowser)rendazoBrowser).Document.InvokeScript("setStatus", new object[] { retMsg, true });
					}
					break;
				// Also reached when InvokeExternalAction rewrites the requested function after a
				// restart or autostart.
				case "autoforward":
					(IMainDocument as HTMLDocument).Submit("");
					success = true;
					break;
				case "retry":
					
					// Turning AutoNavigateLast back into AutoNavigateForward makes the next script
					// call auto-forward again.
					ResetExitCode();

					if (m_autoNavigate == AutoNavigateStatus.AutoNavigateLast)
					{
						m_autoNavigate = AutoNavigateStatus.AutoNavigateForward;
					}

					// False only for ForcedOfflineTypeEnum.Ignore; its negation becomes the last
					// GotoStartPage argument, and the call is marshalled through Invoke onto the
					// form's thread.
					bool pageExistsOffline = CmdLineParameters.ForcedOfflineType != ForcedOfflineTypeEnum.Ignore;
					m_DoGotoHomePage = new GotoStartPageDelagate(GotoStartPage);
					this.Invoke(m_DoGotoHomePage,
						new object[] { m_forcedOfflineType, false, m_startPageLocation, !pageExistsOffline });

					success = true;
					break;
				case "updateavailable":
				case "update":
				case "upgrade":
				case "updateclose":
				case "updateinfo":
					// Only updateclose closes the form after the patch process starts.
					bool upgradeNow = tmpFunction.Equals("updateclose");
					bool canUpdate = false;
					skipCloseWaitDlg = true;
					List<ModuleUpdateInfo> updateModuleInfo;
					int moduleCount = 0;
					ResetLogTimer(false);

					// CheckForUpdate fills the module list, its count and canUpdate; on failure,
					// moduleCount decides between the update error page (modules were defined) and
					// a log line only (none were defined).
					if (CheckForUpdate(out updateModuleInfo, ref moduleCount, ref canUpdate, ref skipStandardHandling))
					{
						WriteLogTimer(false, "CheckForUpdate",true);

						// Exit code 103 is recorded whenever canUpdate is false. The flag's
						// value decides the branches below, with true leading to the update steps.
						if (!canUpdate)
						{
							SetExitCode(ErrorInfoTypeEnum.ErrorInfoTypeSuccess, ExitCodeInfo.EXIT_CODE_UPDATE_NOT_NEEDED);
						}

						if (tmpFunction == "updateavailable")
						{
							 // For "updateavailable" only a check is made: the result is
							 // canUpdate, and nothing is installed.
							 success = canUpdate;
							 if (canUpdate)
							 {
								 SetExitCode(ErrorInfoTypeEnum.ErrorInfoTypeSuccess, ExitCodeInfo.EXIT_CODE_UPDATE_AVAILABLE);
							 }
						}
						else
						{
							// update, upgrade and updateclose install the update, while updateinfo
							// only shows module details through ShowUpdateInfo.
							if (canUpdate)
							{
								SetExitCode(ErrorInfoTypeEnum.ErrorInfoTypeSuccess, ExitCodeInfo.EXIT_CODE_UPDATE_AVAILABLE);
								if (tmpFunction == "update" || tmpFunction == "upgrade" || upgradeNow)
								{
									// If StartPatchProcess returns false, no further exit code is
									// set and success keeps ExecuteUpdate's result; executeExit
									// chooses between the patched and download exit codes.
									success = ExecuteUpdate(updateModuleInfo, moduleCount, ref skipStandardHandling);
									if (success)
									{
										bool executeExit = false;
										if (StartPatchProcess(ref executeExit))
										{
											if (executeExit)
											{
												SetExitCode(ErrorInfoTypeEnum.ErrorInfoTypeSuccess, ExitCodeInfo.EXIT_CODE_UPDATE_PATCHED);
											}
											else
											{
												SetExitCode(ErrorInfoTypeEnum.ErrorInfoTypeSuccess, ExitCodeInfo.EXIT_CODE_UPDATE_DOWNLOAD);
											}
											DocHandler.SetStatusText("Das Update wurde erfolgreich auf Ihren Rechner übertragen.", "status");

											if (upgradeNow)
											{
												Close();
											}
											else
											{
												success = true;
											}
										}
									}
								}
								else
								{
									ShowUpdateInfo(updateModuleInfo, moduleCount);
								}
							}
							else
							{
								// With no update needed, an info page is shown with user error
								// type and success stays false, so the call returns 0.
								ErrorInfo.CaptionText = "Programmversion ist aktuell";
								ErrorInfo.ErrorType = ErrorInfoTypeEnum.ErrorInfoTypeUser;
								ErrorInfo.MainText = "Sie arbeiten bereits mit der aktuellsten Programmversion von DalraNex. Ein Update ist derzeit nicht nötig.";
								ErrorInfo.StatusText = string.Empty;
								ShowInfoPage(ErrorInfo, true);
							}
						}
					}
					else
					{
						if (!skipStandardHandling)
						{
							if (moduleCount > 0)
							{
								WriteLog("Error determine update status.", false);
								HandleUpdateError(UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_CHECKING_MODULES, string.Empty, true);
							}
							else
							{
								WriteLog("Error retrieving update modules info from cfg. No modules defined", false);
							}
						}
					}

					break;
				case "config":
					// The flag is cast to uint, so a negative flag wraps, e.g. -1 becomes
					// 4294967295.
					ShowInputDialog((uint)flag);
					break;
			}

			if (skipCloseWaitDlg)
			{
				CloseWaitDlg(0);
			}

			//Make sure that the Cursor is reset (e.g. OpenHelp Dialog doesn't reset it)
			Application.DoEvents();

			// Pumping messages here resets the cursor after dialogs that leave it changed.
			return Convert.ToInt32(success);
		}

		/// <summary>
		/// Invokes the plugin action.
		/// </summary>
		/// <param name="plugin">Name of the plugin.</param>
		/// <param name="function">Name of the function to invoke.</param>
		/// <param name="flag">The flag.</param>
		/// <param name="eventParam">The event param.</param>
		/// <returns></returns>
		int PluginAction(string plugin, string function, int flag, string eventParam)
		{
			// rc starts as FILE_MISSING, so a missing DLL fails without calling PluginHandler. The
			// path is plain concatenation, so m_pluginsPath needs its trailing separator, e.g.
			// "C:\p\" + "firstplugin" + ".dll".
			SystemErrorInfo.SystemErrorEnum rc = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FILE_MISSING;
			object data = null;
			string text = string.Empty;
			string fileName = m_pluginsPath + plugin + ".dll";

			if (System.IO.File.Exists(fileName))
			{
				if (PluginHandler.Invoke(IMainDocument, plugin, function, eventParam, flag, out data))
				{
					rc = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
				}
				else
				{
					rc = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_PLUGIN;
				}
			}

			// On failure m_externalData holds the error text including PluginHandler.LastError; on
			// success it holds the plugin's output, and GetExternalData hands either one to the
			// script.
			if (rc != SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING)
			{
				text = string.Format("Plugin {0} call {1} failed: {2}", fileName, function, PluginHandler.LastError);
				m_externalData = text;
				WriteLog(text);
			}
			else
			{
				text = string.Format("Plugin {0} call {1} succeeded", fileName, function);
				m_externalData = data;
				WriteLog(text);
			}

			return Convert.ToInt32(rc == SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING);
		}

		/// <summary>
		/// Invokes the plugin action.
		/// </summary>
		/// <param name="plugin">Name of the plugin.</param>
		/// <param name="function">Name of the function to invoke.</param>
		/// <param name="input">The input parameters.</param>
		/// <returns></returns>
		int PluginAction(string plugin, string function, params object[] input)
		{
			// Follows the same flow as the overload above, but forwards the variable argument
			// array to PluginHandler.Invoke.
			SystemErrorInfo.SystemErrorEnum rc = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FILE_MISSING;
			object data = null;
			string text = string.Empty;
			string fileName = m_pluginsPath + plugin + ".dll";

			if (System.IO.File.Exists(fileName))
			{
				if (PluginHandler.Invoke(IMainDocument, plugin, function, input))
				{
					rc = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
				}
				else
				{
					rc = SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_PLUGIN;
				}
			}

			if (rc != SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING)
			{
				text = string.Format("Plugin {0} call {1} failed: {2}", fileName, function, PluginHandler.LastError);
				m_externalData = text;
				WriteLog(text);
			}
			else
			{
				text = string.Format("Plugin {0} call {1} succeeded", fileName, function);
				m_externalData = data;
				WriteLog(text);
			}

			return Convert.ToInt32(rc == SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING);
		}

		public int InvokeExternalAction(string plugin, string function, int flag, string eventParam)
		{
			// Reset on every call so the script cannot read data left from an earlier call.
			m_externalData = string.Empty;
			string tmpFunction = function.Trim().ToLower();
			// Starts as 0, so any plugin name other than "internal" or "firstplugin"
			// (case-insensitive) runs only the preparation steps and returns 0.
			int tmpRet = Convert.ToInt32(false);
			WriteLog(string.Format("Call to InvokeExternalAction('{0}', '{1}', {2}, '{3}')", plugin, function, flag.ToString(), eventParam));

			CheckLocation(false);

			// An empty or whitespace-only function name skips everything after CheckLocation and
			// returns 0.
			if (tmpFunction != string.Empty)
			{
				string msg = string.Empty;

				bool callLicAccess = true;
				
				// When m_ignorePage is set or ScriptCallInfo declines, the preparation steps are
				// skipped, but the dispatch below still runs.
				callLicAccess = !m_ignorePage && ScriptCallInfo.PerformDefaultAction(plugin.ToLower(), tmpFunction);

				if (callLicAccess)
				{
					AsyncWaitAndExecute.Stop();

					// Pending plugins are downloaded only during an online action; clearing the
					// list afterwards keeps later calls from downloading the same set again.
					if (m_onlineAction && m_pendingPluginsToDownload != null && m_pendingPluginsToDownload.Count > 0)
					{
						WriteLog(string.Format("Downloading {0} pending plugin(s)",  m_pendingPluginsToDownload.Count));	
						ExecuteDownloadPlugins(m_pendingPluginsToDownload);
						m_pendingPluginsToDownload.Clear();
					}

					CheckPluginsUpToDate();

					// Hidden fields are written only for a local page or when m_forceHiddenValues
					// is set.
					bool handleStartPageFields = m_isLocalPage || m_forceHiddenValues;

					if (handleStartPageFields)
					{
						Application.DoEvents();
						WriteLogTimer(true, "SetHiddenFields(start)",true); 
						SetHiddenFields();
						WriteLogTimer(true, "SetHiddenFields(end)",true);
					}

					// The requested function is replaced once by "autoforward" for whichever
					// plugin is named. Switching the state to Last stops this from repeating until
					// a retry resets it.
					if (m_autoNavigate == AutoNavigateStatus.AutoNavigateForward)
					{
						WriteLog("Autonavigating to next page after restart or for autostart");
						m_autoNavigate = AutoNavigateStatus.AutoNavigateLast;
						function = "autoforward";
					}
				}

				if (plugin.ToLower() == "internal")
				{
					ResetLogTimer(false);
			
					try
					{
						tmpRet = InternalAction(function, flag, eventParam);
					}
					catch (Exception ex)
					{
						WriteLog(string.Format("Exception occurred callig InternalAction({0}, {1}, {2})", function, flag, eventParam));
						WriteLog(ex);
						// Exceptions are not passed back to the script; they are logged, turned
						// into a negative return and shown as a system error page.
						tmpRet = -203;
						HandleSystemError(SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_EXCEPTION, "InternalAction: " + ex.Message, true);
					}

					WriteLogTimer(false, string.Format("InternalAction({0})", function),true);
				}

				if (plugin.ToLower() == "firstplugin")
				{
					msg = string.Format("Calling Plugin: {0} Function {1} Flag {2} Param {3}", plugin, function, flag, eventParam);
					WriteLog(msg);

					ResetLogTimer(false);

					try
					{
						tmpRet = PluginAction(plugin, function, flag, eventParam);
					}
					catch (Exception ex)
					{
						WriteLog(string.Format("Exception occurred callig PluginAction({0}, {1}, {2})", function, flag, eventParam));
						WriteLog(ex);
						tmpRet = -203;
						HandleSystemError(SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_EXCEPTION, "PluginAction: " + ex.Message, true);
					}

					WriteLogTimer(false, string.Format("PluginAction({0})", function),true);
				}
			}

			return tmpRet;
		}


		/// <summary>
		/// Null is turned into an empty string, so the script never receives null.
		/// </summary>
		public object GetExternalData()
		{
			if(m_externalData != null)
				return m_externalData;
			return "";
		}

		#endregion

		#region Serial/Hidden field handling

		/// <summary>
		/// Set hidden fields to the serial to be used by Javascript
		/// </summary>
		public void SelectSerial(SerialSearchEnum serialSearchType, SortedList<string, string> hiddenFieldsValue)
		{
			// An existing "serial" entry is kept unchanged; otherwise one is added from serial_drm
			// or serial_config according to the search order, and a missing entry counts as empty.
			// For example, SerialSearchGlcConfig with serial_drm "" and serial_config "A1" yields
			// "A1". A null list does nothing and logs nothing.
			string serial;

			if (hiddenFieldsValue != null)
			{
				if (!hiddenFieldsValue.TryGetValue("serial", out serial))
				{
					string serial_config;

					if (!hiddenFieldsValue.TryGetValue("serial_config", out serial_config))
					{
						serial_config = string.Empty;
					}

					string serial_drm;

					if (!hiddenFieldsValue.TryGetValue("serial_drm", out serial_drm))
					{
						serial_drm = string.Empty;
					}

					switch (serialSearchType)
					{
						case SerialSearchEnum.SerialSearchNone:
							hiddenFieldsValue.Add("serial", string.Empty);
							break;

						case SerialSearchEnum.SerialSearchGlc:
							hiddenFieldsValue.Add("serial", serial_drm);
							break;

						case SerialSearchEnum.SerialSearchConfig:
							hiddenFieldsValue.Add("serial", serial_config);
							break;

						case SerialSearchEnum.SerialSearchGlcConfig:
							if (serial_drm != string.Empty)
							{
								hiddenFieldsValue.Add("serial", serial_drm);
							}
							else
							{
								hiddenFieldsValue.Add("serial", serial_config);
							}
							break;

						case SerialSearchEnum.SerialSearchConfigGlc:
							if (serial_config != string.Empty)
							{
								hiddenFieldsValue.Add("serial", serial_config);
							}
							else
							{
								hiddenFieldsValue.Add("serial", serial_drm);
							}
							break;

						default:
							hiddenFieldsValue.Add("serial", string.Empty);
							break;
					}
				}

				// The value is read back only for the log line.
				if (!hiddenFieldsValue.TryGetValue("serial", out serial))
				{
					serial = string.Empty;
				}

				WriteLog(string.Format("Selected serial: {0} SearchOrder: \"{1}\"", serial, Enum.GetName(typeof(SerialSearchEnum), serialSearchType)));
			}
		}

		/// <summary>
		/// Values are fetched only when regetValues is set or the cache is empty; a failed fetch
		/// leaves the list empty, so the next call fetches again. The log line lists pairs as
		/// "key=value;".
		/// </summary>
		int GetHiddenFieldValues(bool regetValues)
		{
			bool errorHandled = false;
			int hiddenValueCount = m_hiddenFieldValues.Count;

			if (regetValues || hiddenValueCount == 0)
			{
				m_hiddenFieldValues.Clear();

				hiddenValueCount = GetHiddenFieldValues(CmdLineParameters.ActionType, m_hiddenFieldValues, ref errorHandled);

				StringBuilder sbParamList = new StringBuilder();

				foreach(KeyValuePair<string, string> kvp in m_hiddenFieldValues)
				{
					sbParamList.Append(string.Format("{0}={1};", kvp.Key, kvp.Value));
				}
				
				WriteLog(string.Format("Hidden field values found: [{0}] {1}", m_hiddenFieldValues.Count, sbParamList));
			}
			return hiddenValueCount;
		}

		/// <summary>
		/// Uses SortedList.Add, which throws on a duplicate key, so the list passed in must not
		/// already hold job, SpecialAction or the version key. NoAction adds no job entry.
		/// </summary>
		int GetHiddenFieldValues(ActionTypeEnum action, SortedList<string, string> hiddenFieldsValue, ref bool errorHandled)
		{
			errorHandled = false;
			DrmParams drmParams;
			bool success = false;
	
			switch(action)
			{
				case ActionTypeEnum.HandleRegistration: // webdemo /profi new license
					hiddenFieldsValue.Add("job", "unset");
					break;
				
				case ActionTypeEnum.DoActivation: //start trial 
					hiddenFieldsValue.Add("job", "Activation");
					break;

				case ActionTypeEnum.DoRegistration: //Profi only reg
					hiddenFieldsValue.Add("job", "Registration");
					break;

				case ActionTypeEnum.DoUnlock: //create unlock code
					hiddenFieldsValue.Add("job", "Registration");
					hiddenFieldsValue.Add("SpecialAction", "DoUnlock");
					break;
				
				case ActionTypeEnum.GetActivation:
					hiddenFieldsValue.Add("job", "unset");
					break;
				
				case ActionTypeEnum.CheckUpdate: //Profi only update
					hiddenFieldsValue.Add("job", "Registration");
					hiddenFieldsValue.Add("SpecialAction", "Update");
					break;

				case ActionTypeEnum.ExportRegistration: //normal offlinelicense export/ backup registration
					hiddenFieldsValue.Add("job", "unset");
					break;

				case ActionTypeEnum.ImportRegistration: //normal offlinelicense import/ restore registration
					hiddenFieldsValue.Add("job", "unset");
					break;

				case ActionTypeEnum.DoUpgrade: //offline update offlinelicense import/ restore registration
					hiddenFieldsValue.Add("job", "Registration");
					hiddenFieldsValue.Add("SpecialAction", "Upgrade");
					break;

				case ActionTypeEnum.NoAction:
					break;

				default:
					hiddenFieldsValue.Add("job", "unset");
					break;
			}

			hiddenFieldsValue.Add("on4u3_version", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());

			string serial_config = string.Empty;
			drmParams = null;

			// GetBdmscParameters fills the list first, so serial_config can be read back to drive
			// the DRM lookup; if the key is missing, TryGetValue sets serial_config to null.
			GetBdmscParameters(hiddenFieldsValue);
			hiddenFieldsValue.TryGetValue("serial_config", out serial_config);

			ResetLogTimer(false);
			success = GetDrmParameters(serial_config, CmdLineParameters.ConfigFile, ref drmParams, ref errorHandled);

			// On DRM failure every collected value, including job and version, is removed, so the
			// method returns 0 and SetHiddenFields writes nothing.
			if (success)
			{
				WriteLogTimer(false, "GetDrmParameters",true);
				drmParams.GetParamsList(hiddenFieldsValue);
				
				// Runs after the DRM parameters are merged, so it sees any serial_drm entry they
				// contribute.
				SelectSerial(ConfigFileHandler.SerialSearchType, hiddenFieldsValue);
			}
			else
			{
				hiddenFieldsValue.Clear();
			}

			return hiddenFieldsValue.Count;
		}

		void SetHiddenFields()
		{
			// The busy cursor is restored even after an exception, because the catch below only
			// logs it.
			SetDocCursor(true, true);
			try
			{
				int nParamsSet = 0;
				nParamsSet = GetHiddenFieldValues(m_alwaysRegetValues);

				if (nParamsSet > 0)
				{
					// The form action is replaced with the command-line post URL only when
					// m_forceSetFormAction is set.
					if (m_forceSetFormAction)
					{
						DocHandler.SetFormAction(CmdLineParameters.PostUrl, string.Empty);		
					}
				
					DocHandler.SetHiddenFieldValues(m_hiddenFieldValues);				
					
					WriteLog(string.Format("{0} hidden field values set to the document", m_hiddenFieldValues.Count));
				}
			}
			catch (Exception ex)
			{
				WriteLog("Exception occurred setting hidden field values.");
				WriteLog(ex);
			}
			SetDocCursor(false, true);
		}

		#endregion Serial/Hidden field handling

		/// <summary>
		/// Always returns true; the real outcome is reported through e.Success and
		/// e.ActionParamOut. Cancel and close reuse InternalAction, and close records the offline
		/// exit code first.
		/// </summary>
		bool DoOfflineRegistrationAction(PelreLinEventArgs e)
		{
			bool rc = false;

			switch (e.ActionType)
			{
				case RendazoRegistrationControl.ExternActionType.ExternActionCancel:
					InternalAction("cancel", 0, string.Empty);
					break;
				case RendazoRegistrationControl.ExternActionType.ExternActionClose:
					SetExitCode(ErrorInfoTypeEnum.ErrorInfoTypeEmpty, ExitCodeInfo.EXIT_CODE_OFFLINE_ACTION);
					InternalAction("close", 0, string.Empty);
					break;
				case RendazoRegistrationControl.ExternActionType.ExternActionStartPage:
					string startPage = string.Empty;

					// A non-string or empty parameter falls back to m_startPageLocation; e.Success
					// is set to false in both cases.
					if (e.ActionParamIn is string) startPage = (string)e.ActionParamIn;
					
					if (string.IsNullOrEmpty(startPage))
					{
						startPage = m_startPageLocation;
					}
					
					ShowStartPage(startPage);
					
					e.Success = false;
					break;

				case RendazoRegistrationControl.ExternActionType.ExternActionDrmGarantieActivate:
				case RendazoRegistrationControl.ExternActionType.ExternActionDrmPreActivate:

					if (e.ActionParamIn is string)
					{
						string serialNumber = (string)e.ActionParamIn;
						string activationKey = string.Empty;

						if (e.ActionType == RendazoRegistrationControl.ExternActionType.ExternActionDrmPreActivate)
						{
							//Input could be "<garantienummer>;<aktivierungsschlüssel>"
							string[] lineParts = serialNumber.Split(';');
							if (lineParts.Length == 2)
							{
								serialNumber = lineParts[0];
								activationKey = lineParts[1];
								rc = (serialNumber != string.Empty) && (activationKey != string.Empty);
							}
						}
						else
						{
							rc = serialNumber != string.Empty;
						}

						if (rc)
						{
							rc = false;
							bool errorHandled = false;
							DrmParams drmParams = null;

							// On success the DRM activation key is returned to the control; on
							// failure the message depends on the action type. A non-string
							// parameter leaves ActionParamOut untouched and e.Success false.
							rc = HandleDrmActivation(serialNumber, activationKey, CmdLineParameters.ConfigFile, ref drmParams, ref errorHandled);
							if (rc)
							{
								e.ActionParamOut = drmParams.ActivationKey;
							}
							else
							{
								if (e.ActionType == RendazoRegistrationControl.ExternActionType.ExternActionDrmPreActivate)
								{
									e.ActionParamOut = "Bitte geben Sie einen gültigen Aktivierungs.Schlüssel ein.";
								}
								else
								{
									e.ActionParamOut = "Bitte geben Sie eine gültige Garantie-Nummer ein.";
								}
							}
						}
					}
					e.Success = rc;
					
					break;
			}

			return true;
		}

		#region BDMSC MainForm Events

		private void rendazoRegistrationControl_OnExternalAction(object sender, PelreLinEventArgs e)
		{
			// Exceptions are logged and not rethrown, so the default cursor is always restored.
			Cursor = Cursors.WaitCursor;
			try
			{
				DoOfflineRegistrationAction(e);
			}
			catch (Exception ex)
			{
				WriteLog("Exeption calling drm from OfflineRegistration Wizard", false);
				WriteLog(ex);
			}
			Cursor = Cursors.Default;
		}

		#endregion

		private void frmMain_Load(object sender, EventArgs e)
		{
			if (rendazoBrowser != null)
			{
				// Makes this form's public members, such as InvokeExternalAction and
				// GetExternalData, callable from page script through window.external.
				rendazoBrowser.ObjectForScripting = this;
			}
		}

		private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing is cancelled while m_canClose is false, but m_applicationClosing is set
			// either way; ClearUp runs only when the close goes ahead.
			m_applicationClosing = true;
			e.Cancel = !m_canClose;
			
			if (m_canClose)
			{
				ClearUp();
			}
		}

		private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
		{
			string exitCodeHist = string.Empty;

			// Popping the stack logs the newest code first and empties the stack, e.g. pushes 1
			// then 2 give "2;1;".
			while (m_exitCodes.Count > 0)
			{
				exitCodeHist += m_exitCodes.Pop().ToString() + ";";
			}

			WriteLog("ExitCode history: " + exitCodeHist);
			WriteLog("Final ExitCode: " + Environment.ExitCode);
		}

		private void rendazoBrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// The Tag must be null or a boxed uint, or the unboxing casts throw. The first event
			// for a key runs its action and stores a marker, and the next matching event only
			// clears it, so actions run on every other event.
			if (e.KeyCode == Keys.Escape) // ESCAPE
			{
				if (rendazoBrowser.Tag == null || ((UInt32)rendazoBrowser.Tag) != 27) 
				{	
					rendazoBrowser.Stop();
					WriteLog("User pressed \"Escape\"");

					// With downloads running, Escape only sets m_cancelDownload; otherwise it
					// resets the document cursor.
					if (DownloadHandler != null && !DownloadHandler.AlreadyDisposed && DownloadHandler.Count > 0)
					{
						m_cancelDownload = true;
					}
					else
					{
						SetDocCursor(false, true);
					}

					rendazoBrowser.Tag = 27u;
				}
				else
				{
					rendazoBrowser.Tag = null;
				}
			}

			// Every shortcut except Escape works only while the form may close.
			if (m_canClose)
			{
				if (e.KeyCode == Keys.I && e.Shift && e.Control) // SHIFT STRG I (INPUT)
				{
					if (rendazoBrowser.Tag == null || ((UInt32)rendazoBrowser.Tag) != 73) 
					{	
						WriteLog("User pressed \"SHIFT-STRG-I\"");
						ShowInputDialog(1);
						rendazoBrowser.Tag = 73u;
					}
					else
					{
						rendazoBrowser.Tag = null;
					}
				}

				if (e.KeyCode == Keys.T && e.Shift && e.Control) // SHIFT STRG T (TEST)
				{
					if (rendazoBrowser.Tag == null || ((UInt32)rendazoBrowser.Tag) != 84) 
					{	
						WriteLog("User pressed \"SHIFT-STRG-T\"");

						string testFileLocation = "https://portal.example/app/test.html";

						// Bypasses both reading from and writing to the cache, so the test page is
						// always fetched fresh.
						rendazoBrowser.NavigateEx(testFileLocation, CyleVel.NavigateOptions.NoReadFromCache |
							CyleVel.NavigateOptions.NoWriteToCache);
						
						rendazoBrowser.Tag = 84u;
					}
					else
					{
						rendazoBrowser.Tag = null;
					}
				}
	
				if (e.KeyCode == Keys.C && e.Shift && e.Control) // SHIFT STRG C (CONTEXT-MENU)
				{
					if (rendazoBrowser.Tag == null || ((UInt32)rendazoBrowser.Tag) != 67) 
					{	
						WriteLog("User pressed \"SHIFT-STRG-C\"");
						m_contextMenuEnabled = !m_contextMenuEnabled;
						rendazoBrowser.Tag = 67u;
					}
					else
					{
						rendazoBrowser.Tag = null;
					}
				}

				if (e.KeyCode == Keys.A && e.Shift && e.Control) // SHIFT STRG A (RegetValues & submit)
				{
					if (rendazoBrowser.Tag == null || ((UInt32)rendazoBrowser.Tag) != 65) 
					{	
						WriteLog("User pressed \"SHIFT-STRG-A\"");
						// Clearing the cache forces GetHiddenFieldValues to fetch again before
						// PostOn4u3 posts.
						m_hiddenFieldValues.Clear();
					
						PostOn4u3();
					
						rendazoBrowser.Tag = 65u;
					}
					else
					{
						rendazoBrowser.Tag = null;
					}
				}

				if (e.KeyCode == Keys.P && e.Shift && e.Control) // SHIFT STRG P (Home-Page-Post route)
				{
					if (e.KeyCode == Keys.P && e.Shift && e.Control)
					{
						WriteLog("User pressed \"SHIFT-STRG-P\"");

						// Only on the start page is the form action redirected to the fixed dump
						// page.
						if (m_currPageType == PageType.PageTypeStart) 
						{
							if (rendazoBrowser.Tag == null || ((UInt32)rendazoBrowser.Tag) != 80) 
							{	
								DocHandler.SetFormAction("https://portal.example/app/dump.asp", string.Empty);
								rendazoBrowser.Tag = 80u;
							}
							else
							{
								rendazoBrowser.Tag = null;
							}
						}
					}
				}


				if (e.KeyCode == Keys.H && e.Shift && e.Control) // SHIFT STRG h (Show on4u3 hiddenfield values on doc)
				{
					if (e.KeyCode == Keys.H && e.Shift && e.Control)
					{
						WriteLog("User pressed \"SHIFT-STRG-H\"");

						// Writes the post URL and each hidden pair into the document as HTML; with
						// no values nothing is written, but the Tag is still set.
						if (m_currPageType != PageType.PageTypeNothing)
						{
							if (rendazoBrowser.Tag == null || ((UInt32)rendazoBrowser.Tag) != 72)
							{
								string regValues = string.Format("<b>Target: {0}</b></br></br>", CmdLineParameters.PostUrl);

								regValues += string.Format("{0} Wertepaare:<br />", m_hiddenFieldValues.Count);
								if (m_hiddenFieldValues.Count > 0)
								{
									foreach (KeyValuePair<string, string> param in m_hiddenFieldValues)
									{
										regValues += string.Format("{0} = {1}</br>", param.Key, param.Value);
									}
						
									WriteToDocument(regValues, true);
									SetDocCursor(false, true);
								}
								rendazoBrowser.Tag = 72u;
							}
							else
							{
								rendazoBrowser.Tag = null;
							}
						}
					}
				}
			}
		}
	}
}
