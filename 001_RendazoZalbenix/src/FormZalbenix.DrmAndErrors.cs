/*
 * Drives the form's plugin download, DRM requests, UI feedback and error pages. Each DRM operation
 * first stages an action with DrmHandler.SetParams, using the shared CmdLineParameters, and then
 * runs it with DrmHandler.PerformRequest. Results are read back from DrmHandler.DrmParams. A
 * failed staging or request goes through HandleSystemError, which fills the shared ErrorInfo
 * holder, sets the exit code and shows the error page. The wait cursor wraps the long calls, and
 * the progress handlers keep a running byte total so the download bar spans every file. Text and
 * progress reach the HTML page either through a page script or through DocHandler, with the script
 * path falling back to DocHandler when the call throws.
 */
namespace Rendazo.Zalbenix
{
    using Rendazo.LorleVan;
    using Rendazo.Zalbenix.DHtml;
    using Rendazo.LansaLin;
    using Rendazo.Plugin;
    using Rendazo.Windows.Controls;
    using mshtml;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security.Policy;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Schema;
    using WebBrowser = System.Windows.Forms.WebBrowser;

    public partial class FormZalbenix : Form
    {
        /// <summary>
        /// Replaces the loaded plugins with a fresh download of the given list, then initializes
        /// them and processes embedded XML. Returns true only when download and initialization both
        /// succeed; a null or empty list returns false without changing the cursor or the plugins.
        /// </summary>
        private bool ExecuteDownloadPlugins(List<plugin> downloadPlugins)
        {
            if (downloadPlugins != null && downloadPlugins.Count > 0)
            {
                // Sets the wait cursor and toggles the page's input elements for the whole
                // download; the finally block restores both on every exit, including the early
                // return true.
                this.SetDocCursor(true, true);
                try
                {
                    bool initialized = false;
                    bool downloaded = false;
                    try
                    {
                        // Plugins are unloaded before the download starts, so a failed download
                        // leaves no plugins loaded.
                        this.UnloadPlugins();
                        downloaded = this.DownloadPlugins(downloadPlugins);
                    }
                    catch (Exception exception)
                    {
                        this.WriteLog("Exception occurred downloading plugin(s).");
                        this.WriteLog(exception);
                    }
                    // InitPlugins runs only after a download that reported success. Any exception
                    // in the download leaves downloaded false, so it is logged as a failure.
                    if (downloaded)
                    {
                        this.WriteLog(string.Format("Success download plugin(s) [{0}]", downloadPlugins.Count));
                        initialized = this.InitPlugins(false);
                        if (initialized)
                        {
                            // ProcessEmbeddedXml gets an empty string by reference here; whatever
                            // it writes back is not used by this method.
                            string strEmbeddedXML = string.Empty;
                            this.ProcessEmbeddedXml(ref strEmbeddedXML);
                            this.WriteLog(string.Format("Success initialization plugin(s): {0} module[s].", downloadPlugins.Count));
                            return true;
                        }
                        this.WriteLog("Error initializing plugin[s].");
                    }
                    else
                    {
                        // Logs the list size against the handler's PluginsToDownload count so the
                        // log shows how far the download got.
                        this.WriteLog(string.Format("Error downloading plugins: [{0}/{1}] plugin(s) retrieved.", downloadPlugins.Count, this.PluginHandler.PluginsToDownload.Count));
                    }
                }
                finally
                {
                    this.SetDocCursor(false, true);
                }
            }
            return false;
        }

        /// <summary>
        /// Wrapper for the UI: it shows the wait cursor but leaves input elements untouched, resets
        /// the outputs, and turns any exception from GetRegisterInfo into errorInfo with a false
        /// result. The errorHandled flag from the inner call stays local, so callers can't see
        /// whether an error page was already shown.
        /// </summary>
        private bool DoGetRegisterInfo(string productName, ref string registrationData, ref int drmErrorNo, ref string errorInfo)
        {
            this.SetDocCursor(true, false);
            errorInfo = string.Empty;
            drmErrorNo = 0;
            bool errorHandled = false;
            try
            {
                // A return inside try still runs the finally block, so the cursor is reset on
                // success as well.
                return this.GetRegisterInfo(productName, ref registrationData, ref drmErrorNo, ref errorInfo, ref errorHandled);
            }
            catch (Exception exception)
            {
                // Only the exception message is kept; drmErrorNo stays at whatever the inner call
                // set before the throw.
                errorInfo = exception.Message;
            }
            finally
            {
                this.SetDocCursor(false, false);
            }
            return false;
        }

        /// <summary>
        /// Same wrapper pattern as DoGetRegisterInfo, but errorHandled is passed through, so the
        /// caller can tell when SetRegisterInfo already showed an error page.
        /// </summary>
        private bool DoSetRegisterInfo(string registerInfo, ref int drmErrorNo, ref string errorInfo, ref bool errorHandled)
        {
            this.SetDocCursor(true, false);
            errorInfo = string.Empty;
            drmErrorNo = 0;
            errorHandled = false;
            try
            {
                return this.SetRegisterInfo(registerInfo, ref drmErrorNo, ref errorInfo, ref errorHandled);
            }
            catch (Exception exception)
            {
                errorInfo = exception.Message;
            }
            finally
            {
                this.SetDocCursor(false, false);
            }
            return false;
        }

        /// <summary>
        /// Exports the current registration through the DRM "ExportRegistration" action and returns
        /// it in registrationData. In import mode the given product name overrides the command-line
        /// product line for that one SetParams call. Outside import mode the product name is
        /// ignored and the command-line value is used.
        /// </summary>
        private bool GetRegisterInfo(string productName, ref string registrationData, ref int drmErrorNo, ref string errorInfo, ref bool errorHandled)
        {
            errorHandled = false;

            string strAction = null;
            registrationData = string.Empty;
            errorInfo = string.Empty;
            drmErrorNo = 0;
            bool result = false;
            string origProductlineID = string.Empty;

            // In import mode a product name is required; an empty one returns false with a user
            // message and makes no DRM call.
            if (CmdLineParameters.ActionType == ActionTypeEnum.ImportRegistration)
            {
                if (!string.IsNullOrEmpty(productName))
                {
                    // The comparison ignores case, so "abc" and "ABC" count as equal and no
                    // override or restore happens.
                    if (string.Compare(productName, CmdLineParameters.ProductlineID, true) != 0)
                    {
                        origProductlineID = CmdLineParameters.ProductlineID;
                        CmdLineParameters.ProductlineID = productName;
                    } 
                }
                else
                {
                    this.WriteLog("Error: calling DrmHandler.GetRegisterInfo(): invalid user param" + productName);
                    errorInfo = "Ungültige Parameter für den Export übergeben!";
                    return false;
                }
            }
            else
            {
                // Outside import mode the command line must supply the product line itself.
                if (string.IsNullOrEmpty(CmdLineParameters.ProductlineID))
                {
                    this.WriteLog("Error: calling DrmHandler.GetRegisterInfo(): empty command line param");
                    errorInfo = "Ungültige Kommandozeilen Parameter für den Import übergeben!";
                    return false;
                }
            }

            // The action is "ExportRegistration" in both modes; only where the product line comes
            // from differs.
            strAction = "ExportRegistration";
            result = DrmHandler.SetParams(strAction, string.Empty, string.Empty, this.CmdLineParameters, true, false, true);

            // Restores the product line right after SetParams, so the shared CmdLineParameters
            // carries the override only while the action is staged.
            if (origProductlineID != string.Empty)
            {
                CmdLineParameters.ProductlineID = origProductlineID;
            }

            if (result)
            {
                strAction = "DrmHandler.PerformRequest(): " + strAction;
                result = DrmHandler.PerformRequest(strAction, ref drmErrorNo, ref errorInfo);
                if (result)
                {
                    // The exported data is read from DrmParams only after a successful request; on
                    // failure registrationData stays empty.
                    registrationData = DrmHandler.DrmParams.ExportRegistration;
                    WriteLog("Success: calling " + strAction);
                    WriteLog("Exported Registration: " + registrationData);
                }
                else
                {
                    this.WriteLog("Error: calling " + strAction);
                    this.WriteLog("Reason: " + errorInfo);
                    // The detailed reason is logged first and then replaced by a generic user
                    // message, while drmErrorNo keeps the request's code.
                    errorInfo = "Bei dem Lizenzexport ist ein Fehler aufgetreten!";
                }
            }
            else
            {
                // A staging failure is shown as a system error page right here, so errorHandled is
                // set to stop callers from reporting it again.
                this.WriteLog("Error: calling DrmHandler.SetParams(): " + strAction);
                errorHandled = true;
                this.HandleSystemError(SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_DRM_CALL, "Setzen der Aufrufparameter", true);
            }
            return result;
        }

        /// <summary>
        /// Imports a registration through the DRM "ImportRegistration" action. In import mode the
        /// data comes from registerInfo, a '#'-separated string of product line, registration and
        /// signature. Otherwise the three values must already be on the command line. Returns the
        /// request result, with errorHandled set when an error page was shown.
        /// </summary>
        private bool SetRegisterInfo(string registerInfo, ref int drmErrorNo, ref string errorInfo, ref bool errorHandled)
        {
            errorInfo = string.Empty;
            drmErrorNo = 0;
            bool result = false;
            string strAction = string.Empty;
            string origProductlineID = string.Empty;
            string origImportRegistration = string.Empty;
            string origImportRegistrationSig = string.Empty;

            errorHandled = false;
            if (CmdLineParameters.ActionType == ActionTypeEnum.ImportRegistration)
            {
                string[] userParamsArr = null;

                if (!string.IsNullOrEmpty(registerInfo))
                {
                    // Empty entries are dropped, so "P#REG#SIG" yields 3 parts and passes, while
                    // "P##SIG" yields 2 and is rejected.
                    userParamsArr = registerInfo.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                    if (userParamsArr.Length != 3)
                    {
                        this.WriteLog("Error: calling DrmHandler.SetRegisterInfo(): to few user params passed\r\n" + registerInfo);
                        errorInfo = string.Format("Nicht genügend Parameter für den Import übergeben! ({0}/{1})", userParamsArr.Length, 3);
                        return false;
                    }
                    
                    // The override is applied when the product line or the signature differs,
                    // ignoring case. When both match, the command-line values are used unchanged,
                    // including its registration value.
                    if (string.Compare(CmdLineParameters.ProductlineID, userParamsArr[0], true) != 0 
                        || string.Compare(CmdLineParameters.ImportRegistrationSignature, userParamsArr[2], true) != 0)
                    {
                        origProductlineID = CmdLineParameters.ProductlineID;
                        origImportRegistration = CmdLineParameters.ImportRegistration;
                        origImportRegistrationSig = CmdLineParameters.ImportRegistrationSignature;

                        CmdLineParameters.ProductlineID = userParamsArr[0];
                        CmdLineParameters.ImportRegistration = userParamsArr[1];
                        CmdLineParameters.ImportRegistrationSignature = userParamsArr[2];
                    }
                }
                else
                {
                    this.WriteLog("Error: calling DrmHandler.SetRegisterInfo(): empty user params");
                    errorInfo = "Ungültige Parameter für den Import übergeben!";
                    return false;
                }
            }
            else
            {
                // Outside import mode all three command-line values must be non-empty before
                // anything is staged.
                if (string.IsNullOrEmpty(CmdLineParameters.ProductlineID) 
                    || string.IsNullOrEmpty(CmdLineParameters.ImportRegistration) 
                    || string.IsNullOrEmpty(CmdLineParameters.ImportRegistrationSignature))
                {
                    this.WriteLog("Error: calling DrmHandler.SetRegisterInfo(): at least one empty command line params");
                    errorInfo = "Ungültige Kommandozeilen Parameter für den Import übergeben!";
                    return false;

                }
            }

            strAction = "ImportRegistration";
            result = DrmHandler.SetParams(strAction, string.Empty, string.Empty, this.CmdLineParameters, true, false, true);

            // All three overridden values are restored together once SetParams has copied them,
            // leaving CmdLineParameters as it was before the call.
            if (origProductlineID != string.Empty)
            {
                CmdLineParameters.ProductlineID = origProductlineID;
                CmdLineParameters.ImportRegistration = origImportRegistration;
                CmdLineParameters.ImportRegistrationSignature = origImportRegistrationSig;
            }

            if (result)
            {
                strAction = "DrmHandler.PerformRequest(): " + strAction;
                result = DrmHandler.PerformRequest(strAction, ref drmErrorNo, ref errorInfo);
                if (result)
                {
                    WriteLog("Success: calling " + strAction);
                }
                else
                {
                    this.WriteLog("Error: calling " + strAction);
                    this.WriteLog("Reason: " + errorInfo);
                    // The DRM reason is logged above and replaced by a generic user message;
                    // drmErrorNo still carries the code.
                    errorInfo = "Bei dem Lizenzimport ist ein Fehler aufgetreten!";
                }
            }
            else
            {
                this.WriteLog("Error: calling DrmHandler.SetParams(): " + strAction);
                errorHandled = true;
                this.HandleSystemError(SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_DRM_CALL, "Setzen der Aufrufparameter", true);
            }
            return result;
        }

        /// <summary>
        /// Stages three DRM actions, "GetUserDef", "GetSerial" and "GetGUID", for the given serial,
        /// then performs them in one request and returns DrmHandler.DrmParams through drmParams.
        /// Only the first SetParams passes true as the last argument; the following two pass false.
        /// Every failure path shows a system error page and sets errorHandled.
        /// </summary>
        private bool GetDrmParameters(string serial, string configFile, ref DrmParams drmParams, ref bool errorHandled)
        {
            bool result = false;
            string strAction = string.Empty;
            int drmErrorNo = 0;

            errorHandled = false;

            strAction = "GetUserDef";
            // The chain stops at the first SetParams that returns false, and strAction then names
            // the action that failed for the log line.
            result = DrmHandler.SetParams(strAction, serial, string.Empty, this.CmdLineParameters, true, false, true);
            if (result)
            {
                strAction = "GetSerial";
                result = DrmHandler.SetParams(strAction, serial, string.Empty, this.CmdLineParameters, true, false, false);
                if (result)
                {
                    strAction = "GetGUID";
                    result = DrmHandler.SetParams(strAction, serial, string.Empty, this.CmdLineParameters, true, false, false);
                }
            }
            if (result)
            {
                strAction = "DrmHandler.PerformRequest(): GetUserDef, GetSerial, GetGUID";
                
                string drmErrorInfo = string.Empty; 
                // A single PerformRequest runs all three staged actions; its error text goes to
                // the error page, and the error number is kept local.
                result = DrmHandler.PerformRequest("GetUserDef, GetSerial, GetGUID", ref drmErrorNo, ref drmErrorInfo);

                if (result)
                {
                    // drmParams is replaced only on success; on failure the caller's value stays
                    // untouched.
                    drmParams = DrmHandler.DrmParams;
                    this.WriteLog("Success: calling " + strAction);
                }
                else
                {
                    this.WriteLog("Error: calling " + strAction);
                    errorHandled = true;
                    this.HandleSystemError(SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_DRM_CALL, drmErrorInfo, true);
                }
            }
            else
            {
                this.WriteLog("Error: calling DrmHandler.SetParams(): " + strAction);
                errorHandled = true;
                this.HandleSystemError(SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_DRM_CALL, "Setzen der Aufrufparameter", true);
            }
            return result;
        }

        /// <summary>
        /// Runs one activation step for the serial. An empty activationKey creates an activation
        /// request; any other value, null included, inserts the key. Returns the request result and
        /// DrmParams on success.
        /// </summary>
        private bool HandleDrmActivation(string serial, string activationKey, string configFile, ref DrmParams drmParams, ref bool errorHandled)
        {
            errorHandled = false;
            bool result = false;
            string strAction = string.Empty;
            
            // The check is against string.Empty only, so a null key takes the
            // "DoInsertActivationKey" branch.
            if (activationKey == string.Empty)
            {
                strAction = "DoCreateActivationRequest";
            }
            else
            {
                strAction = "DoInsertActivationKey";
            }

            result = DrmHandler.SetParams(strAction, serial, activationKey, this.CmdLineParameters, true, false, true);
            if (result)
            {
                strAction = "DrmHandler.PerformRequest(): " + strAction;
                                
                string drmErrorInfo = string.Empty;
                int drmErrorNo = 0;

                result = DrmHandler.PerformRequest(strAction, ref drmErrorNo, ref drmErrorInfo);

                if (result)
                {
                    drmParams = DrmHandler.DrmParams;
                    this.WriteLog("Success: calling " + strAction);
                }
                else
                {
                    // For error numbers 1001, 1002 and 1005 no error page is shown and
                    // errorHandled stays false, so the caller gets a plain false and has to react
                    // itself; any other number shows the system error page.
                    if (drmErrorNo != 1001 && drmErrorNo != 1002 && drmErrorNo != 1005)
                    {
                        this.WriteLog("Error: calling " + strAction);
                        errorHandled = true;
                        this.HandleSystemError(SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_DRM_CALL, drmErrorInfo, true);
                    }
                }
            }
            else
            {
                this.WriteLog("Error: calling DrmHandler.SetParams(): " + strAction);
                errorHandled = true;
                this.HandleSystemError(SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_DRM_CALL, "Setzen der Aufrufparameter", true);
            }
            return result;
        }

        /// <summary>
        /// Asks the DRM layer whether the modules listed in the configuration file have updates.
        /// Returns true when the request succeeded, whether or not anything can be updated.
        /// updateModules then holds the reported module infos, and canUpdate tells whether at least
        /// one of them is updatable with a patch size above zero.
        /// </summary>
        private bool CheckForUpdate(out List<ModuleUpdateInfo> updateModules, ref int modulesToUpdate, ref bool canUpdate, ref bool errorHandled)
        {
            updateModules = null;
            canUpdate = false;
            errorHandled = false;

            string drmErrorInfo = string.Empty;
            int drmErrorNo = 0;
            ConfigFileParams cfgParams = this.ConfigFileHandler.CfgFileParams;
            // With no configured modules this is 0, and the method returns false without a
            // request, without an error page and without touching the cursor.
            modulesToUpdate = cfgParams.Modules == null ? 0 : cfgParams.Modules.Count;
            
            if (modulesToUpdate > 0)
            {
                this.SetDocCursor(true, true);
                try
                {
                    string strAction = "CheckUpdate";
                    // Unlike the other DRM calls here, this one passes true for the second boolean
                    // argument as well.
                    bool result = Rendazo.LorleVan.DrmHandler.SetParams(strAction, cfgParams.Serial, string.Empty, CmdLineParameters, true,
                                                                          true, true);
                    
                    if (result)
                    {
                        strAction = "DrmHandler.PerformRequest(): CheckUpdate";
                        result = DrmHandler.PerformRequest("CheckUpdate", ref drmErrorNo, ref drmErrorInfo);
                        
                        if (result)
                        {
                            DrmParams drmParams = DrmHandler.DrmParams;
                            
                            // A successful request with a null or empty ModuleUpdateInfos list
                            // leaves updateModules null and canUpdate false, yet still returns
                            // true.
                            if (drmParams.ModuleUpdateInfos != null && drmParams.ModuleUpdateInfos.Count > 0)
                            {
                                updateModules = drmParams.ModuleUpdateInfos;
                                
                                // check if there is at least one module that can be updated
                                foreach (ModuleUpdateInfo module in updateModules)
                                {
                                    // CanUpdate is compared as lowercase text, so "True" and
                                    // "TRUE" match. PatchSize must then convert to an integer
                                    // above zero: "1024" sets canUpdate and ends the loop, "0"
                                    // leaves it false and moves on, and a value Convert.ToInt32
                                    // rejects is skipped.
                                    if (module.CanUpdate.ToLower() == "true")
                                    {
                                        try
                                        {
                                            canUpdate = System.Convert.ToInt32(module.PatchSize) > 0;
                                            if (canUpdate)
                                            {
                                                break;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }

                            this.WriteLog("Success: calling " + strAction);
                            return true;
                        }

                        this.WriteLog("Error: calling " + strAction);
                        errorHandled = true;
                        this.HandleSystemError(SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_DRM_CALL, drmErrorInfo, true);
                    }
                    else
                    {
                        this.WriteLog("Error: calling DrmHandler.SetParams(): " + strAction);
                        errorHandled = true;
                        this.HandleSystemError(SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_DRM_CALL, "Setzen der Aufrufparameter", true);
                    }
                }
                finally
                {
                    this.SetDocCursor(false, true);
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the DRM "GetGLC" action and returns DrmParams.GLCStr through glc, which is cleared
        /// first so it is empty on any failure. drmErrorNo receives the request's code, while its
        /// error text goes only to the error page.
        /// </summary>
        private bool GetGLC(ref string glc, ref int drmErrorNo, ref string errorInfo, ref bool errorHandled)
        {
            glc = string.Empty;

            string strAction = "GetGLC";
            string drmErrorInfo = string.Empty;

            bool result = Rendazo.LorleVan.DrmHandler.SetParams(strAction, string.Empty, string.Empty, this.CmdLineParameters, true, false, true);
            if (result)
            {
                strAction = "DrmHandler.PerformRequest(): GetGLC";
                result = DrmHandler.PerformRequest("GetGLC", ref drmErrorNo, ref drmErrorInfo);

                if (result)
                {
                    glc = DrmHandler.DrmParams.GLCStr;
                    this.WriteLog("Success: calling " + strAction);
                }
                else
                {
                    this.WriteLog("Error: calling " + strAction);
                    errorHandled = true;
                    this.HandleSystemError(SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_DRM_CALL, drmErrorInfo, true);
                }
            }
            else
            {
                this.WriteLog("Error: calling DrmHandler.SetParams(): " + strAction);
                errorHandled = true;
                this.HandleSystemError(SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_DRM_CALL, "Setzen der Aufrufparameter", true);
            }
            return result;
        }

        /// <summary>
        /// Switches the application-wide wait cursor on or off and, when a page is loaded, marks
        /// the HTML document as busy or idle. toggleInputElements is passed on to DHtmlUtils to
        /// decide whether input elements are switched too.
        /// </summary>
        private void SetDocCursor(bool wait, bool toggleInputElements)
        {
            if (this.m_debug)
            {
                this.WriteLog(string.Format("************* SetDocCursor({0}, {1})", wait, toggleInputElements));
            }
            // Application.UseWaitCursor covers all forms, and Cursor.Current updates the cursor at
            // once instead of waiting for the next mouse move.
            Application.UseWaitCursor = wait;
            if (wait)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            else
            {
                Cursor.Current = Cursors.Default;
            }
            Cursor.Show();
            // The document is only marked when a main document exists and the current page type is
            // not its zero value.
            if (this.IMainDocument != null && (this.m_currPageType != 0))
            {
                DHtmlUtils.SetDocWaitStatus((this.IMainDocument as HTMLDocument), toggleInputElements, wait);
            }
        }

        /// <summary>
        /// Copies the caption, main and status texts of the holder into the "caption", "main" and
        /// "status" elements of the page that is showing. Null or empty texts are skipped, so the
        /// page keeps its previous content for those parts.
        /// </summary>
        private void DoSetErrorInfo(ErrorInfoHolder errorInfo)
        {
            if (errorInfo != null)
            {
                if (!string.IsNullOrEmpty(errorInfo.CaptionText))
                {
                    this.DoSetDocumentText(errorInfo.CaptionText, "caption", "setCaption", false);
                }
                if (!string.IsNullOrEmpty(errorInfo.MainText))
                {
                    this.DoSetDocumentText(errorInfo.MainText, "main", "setMain", false);
                }
                if (!string.IsNullOrEmpty(errorInfo.StatusText))
                {
                    this.DoSetDocumentText(errorInfo.StatusText, "status", "setStatus", false);
                }
            }
        }

        /// <summary>
        /// Sets one text element of the page, either through a page script or through DocHandler.
        /// When byScriptCall is true, or DocHandler is null, the script named scriptName is invoked
        /// with the message. If that throws and DocHandler exists, the text is set through
        /// DocHandler instead. When byScriptCall is false and DocHandler exists, only DocHandler is
        /// used.
        /// </summary>
        private void DoSetDocumentText(string aMessage, string elementId, string scriptName, bool byScriptCall)
        {
            if (this.rendazoBrowser != null)
            {
                bool fallBackToDocHandler = false;
                if (byScriptCall || (this.DocHandler == null))
                {
                    try
                    {
                        this.rendazoBrowser.Document.InvokeScript(scriptName, new object[] { aMessage });
                    }
                    catch (Exception)
                    {
                        fallBackToDocHandler = this.DocHandler != null;
                    }
                }
                // Either direct DocHandler use or a failed script call with a DocHandler present
                // leads here; a failed script with no DocHandler does nothing.
                if ((!byScriptCall && this.DocHandler != null) || fallBackToDocHandler)
                {
                    this.DocHandler.SetStatusHtml(aMessage, elementId);
                }
            }
        }

        /// <summary>
        /// Writes the message into the page's "status" element as error text; nothing happens when
        /// the browser or DocHandler is missing.
        /// </summary>
        private void DoSetErrorText(string aMessage)
        {
            if ((this.rendazoBrowser != null) && (this.DocHandler != null))
            {
                this.DocHandler.SetErrorText(aMessage, "status");
            }
        }

        /// <summary>
        /// Sets the page's progress bar to widthInPercent, using the same script-or-DocHandler
        /// choice as DoSetDocumentText. The script receives the percentage as a string, while
        /// DocHandler also gets the target element name.
        /// </summary>
        private void DoSetProgressBar(uint widthInPercent, string name, bool byScriptCall)
        {
            bool fallBackToDocHandler = false;
            if (byScriptCall || (this.DocHandler == null))
            {
                try
                {
                    this.rendazoBrowser.Document.InvokeScript("setProgressBar", new object[] { widthInPercent.ToString() });
                }
                catch (Exception)
                {
                    fallBackToDocHandler = this.DocHandler != null;
                }
            }
            if (!byScriptCall || fallBackToDocHandler)
            {
                this.DocHandler.SetProgressBar(widthInPercent, name);
            }
        }

        /// <summary>
        /// Updates bar and percent text together, e.g. 42 sets the bar to 42 and the text element
        /// to "42 %". The browser is then refreshed so the change shows while the download keeps
        /// running.
        /// </summary>
        private void AdjustDownloadProgressInfo(uint widthInPercent, string barTargetName, string textTargetName)
        {
            this.DoSetProgressBar(widthInPercent, barTargetName, false);
            this.DocHandler.SetStatusText(string.Format("{0} %", widthInPercent), textTargetName);
            this.rendazoBrowser.RefreshBrowser();
        }

        #region ErrorHandling
        /// <summary>
        /// Looks up the configured message for errorKey and reports the configured error type.
        /// errorType is set from ErrorMessages whenever they exist, even when the key is not found.
        /// The result is true only for a found, non-empty message.
        /// </summary>
        public bool GetErrorMessage(string errorKey, ref string errorMessage, ref uint errorType)
        {
            errorMessage = string.Empty;
            errorType = 0;

            if (ConfigFileHandler != null && ConfigFileHandler.ErrorMessages != null)
            {
                errorType = ConfigFileHandler.ErrorMessages.Type;
            }

            SortedList<string, string> errorList = ConfigFileHandler != null ? ConfigFileHandler.ErrorList : null;
            if (errorList != null && errorList.ContainsKey(errorKey))
            {
                // IndexOfKey finds the key's position in the sorted list, and Values at that
                // position gives the matching text.
                errorMessage = errorList.Values[errorList.IndexOfKey(errorKey)];
            }

            return errorMessage != string.Empty;
        }
        #endregion ErrorHandling

        /// <summary>
        /// Finds the resource file that holds the system pages, tested by the presence of the error
        /// page resource. The form's own file, m_localName in m_localPath, is tried first, then
        /// "data.dll" in the same folder. m_useInternalResource is true only when the first one
        /// matched. If neither holds the resource, the page paths are left unchanged and only a log
        /// line is written.
        /// </summary>
        private void InitSystemFiles()
        {
            string resourcePath = string.Empty;
            string resourceName = SystemPagesInfo.GetPageName(SystemPagesInfo.SystemPageEnum.Error);
            string resourceFile = Path.Combine(this.m_localPath, this.m_localName);

            this.m_useInternalResource = SystemHelper.ResourceExists(resourceFile, resourceName);
            if (this.m_useInternalResource)
            {
                SystemPagesInfo.UpdatePageLocationPaths(resourceFile);
                this.WriteLog("Setting resourcefile to: " + resourceFile);
            }
            else
            {
                resourceFile = Path.Combine(this.m_localPath, "data.dll");
                if (File.Exists(resourceFile))
                {
                    if (SystemHelper.ResourceExists(resourceFile, resourceName))
                    {
                        SystemPagesInfo.UpdatePageLocationPaths(resourceFile);
                        this.WriteLog("Setting resourcefile to: " + resourceFile);
                    }
                    else
                    {
                        this.WriteLog(string.Format("Error resource \"{0}\" missing in resourcefile \"{1}\"", resourceName, resourceFile));
                    }
                }
                else
                {
                    this.WriteLog(string.Format("Error setting resourcefile to \"{0}\"", resourceFile));
                }
            }
        }

        /// <summary>
        /// Translates a FileUtils error into the matching system error code. FILE_ERROR_DIR_CREATE,
        /// FILE_ERROR_DIR_DELETE and any value not listed fall through to SYSTEM_ERROR_UNKNOWN.
        /// </summary>
        private SystemErrorInfo.SystemErrorEnum MapFileUtilsError(FileUtils.FileError fileUtilsError)
        {
            switch (fileUtilsError)
            {
                case FileUtils.FileError.FILE_ERROR_COPY_FILE:
                    return SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_COPY_FILE;
                case FileUtils.FileError.FILE_ERROR_EXCEPTION:
                    return SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_EXCEPTION;
                case FileUtils.FileError.FILE_ERROR_COPY_CRITERIA:
                    return SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FILE_COPY_CRITERIA;
                case FileUtils.FileError.FILE_ERROR_DIR_CREATE:
                    break;
                case FileUtils.FileError.FILE_ERROR_DIR_DELETE:
                    break;
                case FileUtils.FileError.FILE_ERROR_WRITE_FILE:
                    return SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FILE_WRITE;
                case FileUtils.FileError.FILE_ERROR_READ_FILE:
                    return SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FILE_READ;
                case FileUtils.FileError.FILE_ERROR_BASE64_ENCODE:
                    return SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_BASE64_ENCODE;
                case FileUtils.FileError.FILE_ERROR_BASE64_DECODE:
                    return SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_BASE64_DECODE;
                case FileUtils.FileError.FILE_ERROR_DIR_EXIST:
                    return SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FOLDER_EXIST;
                case FileUtils.FileError.FILE_ERROR_DIR_NOT_EXIST:
                    return SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FOLDER_MISSING;
                case FileUtils.FileError.FILE_ERROR_FILE_EXIST:
                    return SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FILE_EXIST;
                case FileUtils.FileError.FILE_ERROR_FILE_NOT_EXIST:
                    return SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_FILE_MISSING;
                case FileUtils.FileError.FILE_ERROR_NOTHING:
                    return SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_NOTHING;
            }
            return SystemErrorInfo.SystemErrorEnum.SYSTEM_ERROR_UNKNOWN;
        }

        /// <summary>
        /// Fills the shared ErrorInfo holder for a system error and shows the error page, waiting
        /// for it. The status line gets the text for errorNo together with errorInfo. The main text
        /// carries a help link whose query holds the value 2, the error number, and the Base64 of
        /// errorInfo plus '|' plus m_systemInfoStr. The exit code is set to the system type with
        /// the error number.
        /// </summary>
        private void HandleSystemError(SystemErrorInfo.SystemErrorEnum errorNo, string errorInfo, bool canRetry)
        {
            // A null errorInfo becomes empty, so the text lookup and the '|' concatenation always
            // get a string.
            if (string.IsNullOrEmpty(errorInfo))
            {
                errorInfo = string.Empty;
            }
            string errorString = string.Empty;
            errorString = SystemErrorInfo.GetSystemErrorText((int)errorNo, errorInfo);

            string faqUrl = "https://support.example/help/connection/" + string.Format("?par1={0}&par2={1}&par3={2}", 2, errorNo, ConvertHelper.ConvertStringToBase64(errorInfo + '|' + m_systemInfoStr));

            this.ErrorInfo.ErrorType = ErrorInfoTypeEnum.ErrorInfoTypeSystem;
            this.ErrorInfo.CaptionText = "Client Fehler";
            this.ErrorInfo.MainText = string.Format("Bei der Verarbeitung ist ein Fehler aufgetreten. Bitte wiederholen Sie den Vorgang. Sollte das Problem weiter bestehen, wenden Sie sich bitte an unseren Service, oder nutzen Sie unsere <a href=\"{0}\" target=\"_blank\">Online Hilfe</a>.", faqUrl);
            this.ErrorInfo.CanRetry = canRetry;
            this.ErrorInfo.StatusText = errorString;
            this.SetExitCode(ErrorInfoTypeEnum.ErrorInfoTypeSystem, (int)errorNo);
            this.ShowErrorPage(this.ErrorInfo, true);
        }

        /// <summary>
        /// Same flow as HandleSystemError for navigation errors, with 3 as the first query value.
        /// The status text depends on errorNo alone; errorInfo appears only inside the Base64 part
        /// of the help link.
        /// </summary>
        private void HandleNavigationError(int errorNo, string errorInfo, bool canRetry)
        {
            if (string.IsNullOrEmpty(errorInfo))
            {
                errorInfo = string.Empty;
            }
            string errorString = string.Empty;
            errorString = NavigateErrorInfo.GetNavigationErrorText(errorNo);

            string faqUrl = "https://support.example/help/connection/" + string.Format("?par1={0}&par2={1}&par3={2}", 3, errorNo, ConvertHelper.ConvertStringToBase64(errorInfo + '|' + m_systemInfoStr));
            
            this.ErrorInfo.ErrorType = ErrorInfoTypeEnum.ErrorInfoTypeNavigate;
            this.ErrorInfo.CaptionText = "Client Fehler";
            this.ErrorInfo.MainText = string.Format("Bei der Verarbeitung ist ein Fehler aufgetreten. Bitte wiederholen Sie den Vorgang. Sollte das Problem weiter bestehen, wenden Sie sich bitte an unseren Service, oder nutzen Sie unsere <a href=\"{0}\" target=\"_blank\">Online Hilfe</a>.", faqUrl);
            this.ErrorInfo.CanRetry = canRetry;
            this.ErrorInfo.StatusText = errorString;
            // The exit code does not depend on errorNo here: the type and the value -214 are
            // always the same.
            this.SetExitCode(ErrorInfoTypeEnum.ErrorInfoTypeSystem, -214);
            this.ShowErrorPage(this.ErrorInfo, true);
        }

        /// <summary>
        /// Same flow as HandleSystemError for update errors, with 4 as the first query value and
        /// the update error text for errorNo and errorInfo as the status line.
        /// </summary>
        private void HandleUpdateError(UpdateErrorInfo.UpdateErrorEnum errorNo, string errorInfo, bool canRetry)
        {
            if (string.IsNullOrEmpty(errorInfo))
            {
                errorInfo = string.Empty;
            }
            string errorString = string.Empty;
            errorString = UpdateErrorInfo.GetUpdateErrorText((int)errorNo, errorInfo);

            string faqUrl = "https://support.example/help/connection/" + string.Format("?par1={0}&par2={1}&par3={2}", 4, errorNo, ConvertHelper.ConvertStringToBase64(errorInfo + '|' + m_systemInfoStr));

            this.ErrorInfo.ErrorType = ErrorInfoTypeEnum.ErrorInfoTypeUpdate;
            this.ErrorInfo.CaptionText = "Client Fehler";
            this.ErrorInfo.MainText = string.Format("Bei der Verarbeitung ist ein Fehler aufgetreten. Bitte wiederholen Sie den Vorgang. Sollte das Problem weiter bestehen, wenden Sie sich bitte an unseren Service, oder nutzen Sie unsere <a href=\"{0}\" target=\"_blank\">Online Hilfe</a>.", faqUrl);
            this.ErrorInfo.CanRetry = canRetry;
            this.ErrorInfo.StatusText = errorString;
            this.SetExitCode(ErrorInfoTypeEnum.ErrorInfoTypeNavigate, (int)errorNo);
            this.ShowErrorPage(this.ErrorInfo, true);
        }

        /// <summary>
        /// Shows a user information message on the error page. The passed holder is changed in
        /// place: its type becomes user and CanRetry is forced to true.
        /// </summary>
        private void ShowInfoPage(ErrorInfoHolder userInfo, bool wait)
        {
            userInfo.ErrorType = ErrorInfoTypeEnum.ErrorInfoTypeUser;
            userInfo.CanRetry = true;

            ShowErrorPage(userInfo, wait);
        }

        /// <summary>
        /// Shows errorInfo on the error page. The registration control is hidden and the browser
        /// shown first. If the error page is already loaded, its texts are updated at once.
        /// Otherwise the browser navigates there without history or cache, and the holder is handed
        /// to AsyncWaitAndExecute.Start3 with a wait value and a target, so the texts are applied
        /// later rather than here.
        /// </summary>
        private void ShowErrorPage(ErrorInfoHolder errorInfo, bool wait)
        {
            // Stops any running navigation so the error page load isn't mixed with the previous
            // page.
            this.rendazoBrowser.Stop();
            
            this.rendazoRegistrationControl.Visible = false;
            this.rendazoBrowser.Visible = true;
            
            this.WriteLog("ShowErrorPage: " + errorInfo.ToString());

            // Already on the error page: only the texts change, with no new navigation and no
            // async step.
            if (this.m_currPageType == PageType.PageTypeError)
            {
                this.DoSetErrorInfo(errorInfo);
            }
            else
            {
                string errorMsg = string.Empty;
                // Default wait value passed to Start3; it stays 10 unless the page location is
                // valid and wait is requested, which raises it to 1000.
                int err_wating_time = 10;
                Rendazo.LorleVan.WaitTarget waitTarget = Rendazo.LorleVan.WaitTarget.Nothing;
                
                this.rendazoBrowser.NavigateEx(SystemPagesInfo.GetPageCommand(SystemPagesInfo.SystemPageEnum.Error), CyleVel.NavigateOptions.NoHistory | CyleVel.NavigateOptions.NoReadFromCache | CyleVel.NavigateOptions.NoWriteToCache);
                if (SystemPagesInfo.CheckPageLocation(SystemPagesInfo.SystemPageEnum.Error, ref errorMsg))
                {
                    if (wait)
                    {
                        // DoEvents lets the pending navigation process window messages before the
                        // longer wait starts.
                        System.Windows.Forms.Application.DoEvents();
                        err_wating_time = 1000;
                        // With wait, a user-type holder targets the user info page and every other
                        // type the error info page; without wait the error info page is always the
                        // target.
                        if (errorInfo.ErrorType == ErrorInfoTypeEnum.ErrorInfoTypeUser)
                        {
                            waitTarget = Rendazo.LorleVan.WaitTarget.UserInfoPage;
                        }
                        else
                        {
                            waitTarget = Rendazo.LorleVan.WaitTarget.ErrorInfoPage;
                        }
                    }
                    else
                    {
                        waitTarget = Rendazo.LorleVan.WaitTarget.ErrorInfoPage;
                    }
                }
                else
                {
                    this.WriteLog(string.Format("Error navigating to errorpage: " + errorMsg));
                    // When the error page location can't be confirmed, the ErrorInfoNoPage target
                    // is handed on instead, still with the holder.
                    waitTarget = Rendazo.LorleVan.WaitTarget.ErrorInfoNoPage;
                }
                AsyncWaitAndExecute.Start3(err_wating_time, waitTarget, errorInfo);
            }
        }

        /// <summary>
        /// Logs every plugin manager notification as the sender's text plus the message, with false
        /// passed as WriteLog's second argument.
        /// </summary>
        private void PluginManagerEvent(object aObject, string message)
        {
            string logMsg = string.Format("PluginManger called: {0} {1}", aObject.ToString(), message);
            this.WriteLog(logMsg, false);
        }

        /// <summary>
        /// Logs each finished file download. On success it adds the file size to
        /// m_progressReceivedSize. That running total is the base DownloadProgressChange builds on,
        /// so the overall bar keeps rising across files.
        /// </summary>
        private void DownloadCompleted(object sender, DownloadCompletedEventArgs e)
        {
            // Without a non-empty error message the log shows "False" in the error field.
            string error = ((e.Error != null) && (e.Error.Message != null)) && (e.Error.Message != string.Empty) ? e.Error.Message : "False";
            string strMsg = string.Format("DownloadProgressCompleted: Guid: [{0}] BytesReceived: [{1}] Success: [{2}] Cancelled: [{3}] Error: [{4}] Succeeded: [{5}] AllCompleted: [{6}]", new object[] { e.UserState, e.FileSize, e.Succeeded.ToString(), e.Cancelled, error, e.Succeeded, e.AllCompleted });
            this.WriteLog(strMsg);

            if (e.Succeeded)
            {
                this.m_progressReceivedSize += e.FileSize;
                this.WriteLog(string.Format("Success download: {0}", e.FileName));
            }
            else
            {
                this.WriteLog(string.Format("Error download: {0}", e.FileName));
            }
        }

        /// <summary>
        /// Turns per-file byte progress into an overall percentage over m_moduleDownloadSize and
        /// shows it in the "all" progress bar and text. Files already finished count through
        /// m_progressReceivedSize, and the bytes of the current file are added on top.
        /// </summary>
        private void DownloadProgressChange(object sender, DownloadProgChangedEventArgs e)
        {
            double calcInPercent = 0.0;
            
            // The online state is set to active only while the current file has received bytes.
            this.SetOnlineAction((e.BytesReceived > 0));

            this.m_progressDownloadSize = this.m_progressReceivedSize + e.BytesReceived;
            
            // Worked example: total 2,000,000, finished 500,000 and current 150,000 give 650,000,
            // so 100 / 2,000,000 × 650,000 = 32.5 percent after rounding to two places.
            calcInPercent = Math.Round(100 / (double)this.m_moduleDownloadSize * (double)this.m_progressDownloadSize, 2);
            // The display is only updated once some bytes have arrived; the value is capped at
            // 100, and the cast to uint drops the fraction, so 32.5 is shown as 32.
            if (this.m_progressDownloadSize > 0)
            {
                if (calcInPercent > 100.0)
                {
                    calcInPercent = 100.0;
                }
                this.AdjustDownloadProgressInfo((uint)calcInPercent, "ID_Progress_Bar_All", "ID_Progress_Percent_All");
            }

            string strMsg = string.Format("DownloadProgressChange:    Guid: [{0}] BytesReceived: [{1}] TotalBytesToReceive: [{2}] AllDone: [{3}%]", new object[] { e.UserState, e.BytesReceived, e.TotalBytesToReceive, e.AllPercentage });
            this.WriteLog(strMsg);
        }

        /// <summary>
        /// Called before each cab file is extracted; the sender's text is used as the file name. It
        /// logs the file, writes a status line to the page and, when m_showUpdateInfoCaption is
        /// set, shows that line as the window title too.
        /// </summary>
        private void OnBeforeCabExtract(object sender, EventArgs e)
        {
            string strMsg;
            string fileName = sender.ToString();
            // A leading backslash is removed, so "\setup.ini" is shown as "setup.ini".
            if (fileName.StartsWith(@"\"))
            {
                fileName = fileName.Remove(0, 1);
            }
            strMsg = "Entpacke Datei: " + fileName;
            this.WriteLog("Starting extraction: " + fileName);
            this.DocHandler.SetStatusText(strMsg, "status");

            if (this.m_showUpdateInfoCaption)
            {
                this.Text = strMsg;
            }

            // Refresh, DoEvents and the 250 ms sleep give the page time to repaint the status
            // before extraction continues on this thread.
            this.rendazoBrowser.RefreshBrowser();
            Application.DoEvents();
            Thread.Sleep(250);
        }
    }
}
