/*
 * Builds a batch of action requests for a native DRM library, sends the batch as one UTF-8 XML
 * document and turns the XML reply into per-action results held in a shared DrmParams object.
 * Callers first call SetParams once per action, passing firstEntry true on the first call so the
 * previous batch, results and params are cleared. PerformRequest then checks the signature of the
 * library file and calls Request, which serializes the batch, sends it through CallDRM2, checks
 * the result codes with CheckForResponseError and fills DrmParams per action verb in
 * ExtractResponseValues. All state lives in static fields, so only one batch exists at a time, and
 * the first error message of a batch is kept in LastError. GetGlc runs this whole sequence for a
 * single GetGLC action.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using Rendazo.LansaLin;
using Rendazo.Plugin;

namespace Rendazo.LorleVan
{
    /// <summary>
    /// Static, so every caller in the process shares the same request batch, result object and last
    /// error.
    /// </summary>
    public static class DrmHandler
    {
        #region Internal Functions

        /// <summary>
        /// Empty GLC element that the typed SetParams overload always sends as the action's Data
        /// payload.
        /// </summary>
        private static readonly string XML_NODE_GLC                 = "<GLC></GLC>";
        /// <summary>
        /// Optional log sink; while it is null, WriteLog only updates m_lastError and nothing is
        /// written anywhere.
        /// </summary>
        private static LogWriter      m_logWriter                   = null;
        /// <summary>
        /// First error message recorded since the batch was started; later errors never overwrite
        /// it because WriteLog fills it only while it is empty, and SetParams clears it when
        /// firstEntry is true.
        /// </summary>
        private static string         m_lastError                   = string.Empty;
        /// <summary>
        /// Set by each SetParams call; Request refuses to run while it is false, even if earlier
        /// calls did queue actions.
        /// </summary>
        private static bool           m_dataAvailable               = false;
        private static bool           m_debug                       = false;
        /// <summary>
        /// Timing-debug flag; it gates exception dumps and timer resets in the log helpers.
        /// </summary>
        private static bool           m_debug_time                  = false;
        /// <summary>
        /// When true, CheckDrmSignature skips the file check entirely and reports success.
        /// </summary>
        private static bool           m_ignoreSignature             = false;
        private static bool           m_is64Bit                     = false;
        /// <summary>
        /// Result object shared across requests; it is reset when a new batch starts and again by
        /// CheckForResponseError, and callers read it through the DrmParams property.
        /// </summary>
        private static DrmParams       m_drmParams                   = new DrmParams();
        /// <summary>
        /// Batch of action elements sent as one request; each successful SetParams call appends one
        /// element.
        /// </summary>
        private static cActions<cRequestParameterALL> m_requestList = new cActions<cRequestParameterALL>();

        /// <summary>
        /// One placeholder per queued action; SetParams treats the batch as ready only while this
        /// count equals the action count.
        /// </summary>
        private static List<cResult>  m_resultsList                 = new List<cResult>();

        /// <summary>
        /// Pairs a response object with its response text; SetParams creates one with empty texts
        /// for each queued action.
        /// </summary>
        private struct cResult
        {
            public cResponse<cDummy> Response;
            public string            ResponsText;
        }
        
        /// <summary>
        /// Writes the message if a log sink is set; messages flagged as errors also become
        /// m_lastError, but only when no error is recorded yet, so the first error of a batch wins.
        /// </summary>
        private static void WriteLog(string msg, bool isError)
        {
            if (m_logWriter != null)
                m_logWriter.Write(msg);

            if (isError && m_lastError == string.Empty)
                m_lastError = msg;
        }

        /// <summary>
        /// The exception is written only in timing-debug mode, but its message is still recorded as
        /// the last error whenever none is set yet.
        /// </summary>
        private static void WriteLog(Exception e)
        {
            if (m_logWriter != null && m_debug_time)
                m_logWriter.Write(e, true, true);

            if (m_lastError == string.Empty)
                m_lastError = e.Message;
        }

        /// <summary>
        /// Forwards to the log sink only when timing debug is on.
        /// </summary>
        private static void ResetLogTimer(bool isFirstReset)
        {
            if (m_logWriter != null && m_debug_time)
                m_logWriter.ResetTimer(isFirstReset);
        }

        /// <summary>
        /// Unlike ResetLogTimer, this is not gated by the timing-debug flag, only by a sink being
        /// present.
        /// </summary>
        private static void WriteLogTimer(bool sinceStart, string infoText, bool writeWithTime)
        {
            if (m_logWriter != null)
                m_logWriter.LogTimer(sinceStart, infoText, writeWithTime);
        }

        /// <summary>
        /// Parses the string and returns the document's first child node, which for the GLC
        /// constant is the GLC element itself; malformed XML makes LoadXml throw an XmlException
        /// that is not caught here.
        /// </summary>
        private static XmlNode XMLToNode(string XML)
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.LoadXml(XML);
            return xdoc.FirstChild;
        }

        /// <summary>
        /// Sends the raw request bytes to DrmDllHandler.Work and returns the reply text; the bytes
        /// are decoded here only to log their length. Any exception inside the try is logged and
        /// turned into an empty string, so callers see a failed call as an empty reply.
        /// </summary>
        private static string CallDRM2(byte[] inputXml, bool adjustNameSpace)
        {
            // This check sits outside the try, so an empty array throws to the caller instead of
            // being logged here.
            if (inputXml != null && inputXml.Length == 0)
                throw new System.ArgumentNullException("Error: DRM Handler empty parameter passed to CallDRM2()");

            try
            {
                string str = string.Empty;
                string inputStr = System.Text.Encoding.UTF8.GetString(inputXml);
                
                WriteLog("Info: DRM Handler Xml Request: " + inputStr.Length + " characters", false);

                str = DrmDllHandler.Work(inputXml);

                // A null reply is normalized to empty so the length can be logged below.
                if (string.IsNullOrEmpty(str))
                {
                    str = string.Empty;
                }
                else
                {
                    // Removes this exact default-namespace attribute so that the later
                    // deserializers, which expect no namespace, can read the elements; any other
                    // namespace spelling is left untouched.
                    if (adjustNameSpace)
                        str = str.Replace("xmlns=\"http://www.vendor.example\"", "");
                }

                // An empty reply is logged as an error, which also makes it the last error if none
                // was recorded yet.
                WriteLog("Info: DRM Handler Xml Response: " + str.Length + " characters", string.IsNullOrEmpty(str));

                return str;
            }
            catch (Exception e)
            {
                WriteLog("Exception: DRM Handler processing request: " + e.Message, true);
                WriteLog(e);
            }
            return string.Empty; 
        }

        /// <summary>
        /// Resets drmParams and then fills its parallel lists (Validities, ActionVerbs,
        /// ResultTexts, ErrorNumbers) with one entry per response, in response order. Returns false
        /// with -1000 when there are no responses and -1001 when the response count differs from
        /// the action-response count. Only the first nonzero result code is reported and marked
        /// invalid: results 0, 5, 7 give errorNo 5 and validities true, false, true.
        /// </summary>
        private static bool CheckForResponseError(cResponses<cDummy> response, cActionResponses<cDummy> actions, DrmParams drmParams, 
                                                  ref int errorNo, ref string errorStr)
        {
            errorNo  = 0;
            errorStr = string.Empty;
            drmParams.Reset();

            if (response.Responses.Count == 0)
            {
                errorNo     = -1000;
                errorStr    = "Error processing Drm request: No items returned";
                return false;
            }

            if (response.Responses.Count != actions.ActionResponses.Count)
            {
                errorNo     = -1001;
                errorStr    = "Error processing Drm request: Inconsistent response";
                return false;
            }

            // Index i ties the ith response to the ith action response, which is why the two
            // counts were compared first.
            for (int i = 0; i < response.Responses.Count; i++)
            {
                drmParams.Validities.Add(true);
                drmParams.ActionVerbs.Add(actions.ActionResponses[i].Type);

                drmParams.ResultTexts.Add(response.Responses[i].ResultText);
                drmParams.ErrorNumbers.Add(System.Convert.ToInt32(response.Responses[i].Result));

                // The errorNo == 0 test stops later failing entries from replacing the first error
                // or being marked invalid here.
                if (drmParams.ErrorNumbers[i] != 0 && errorNo == 0)
                {
                    drmParams.Validities[i] = false;
                    errorNo = drmParams.ErrorNumbers[i];
                    errorStr = ConvertHelper.ConvertWin32UTF8(response.Responses[i].ResultText);
                }
            }

            // True only when every result code was zero.
            return errorNo == 0 ? true : false;
        }

        /// <summary>
        /// For each action verb recorded by CheckForResponseError, the whole response is
        /// deserialized again with the result type for that verb and the element at the same index
        /// i is read, so the ith verb must match the ith action response. A failure in one action
        /// is caught, marks that action invalid, stores the message in LastError of drmParams and
        /// logs it, and then the loop moves on to the next action. Returns true only when every
        /// validity is true, including those set earlier by CheckForResponseError.
        /// </summary>
        private static bool ExtractResponseValues(DrmParams drmParams, string sResponseStr)
        {
            // count advances in step with i, so the catch block marks the action that failed.
            int count = 0;
            string actionVerb = string.Empty;

            for (int i = 0; i < m_drmParams.ActionVerbs.Count; i++)
            {
                try
                {
                    actionVerb = m_drmParams.ActionVerbs[i];

                    // Verbs are matched case-sensitively; anything unlisted falls through to the
                    // default branch and fails.
                    switch (actionVerb)
                    {
                        case "GetUserDef":

                            cRequestResultGetUserDef getUserDef = Deserializer<cActionResponses<cRequestResultGetUserDef>>.
                                                deserialize(sResponseStr).ActionResponses[i].RequestResult;

                            // An empty or null password is replaced by the literal text EMPTY, so
                            // Password is never empty after a GetUserDef action.
                            if (getUserDef.User.Password == null || getUserDef.User.Password == string.Empty)
                                getUserDef.User.Password = "EMPTY";

                            drmParams.Password      = getUserDef.User.Password; 
                            drmParams.UserID        = getUserDef.User.UserID == null ? string.Empty : getUserDef.User.UserID;
                            drmParams.WinUserSID    = getUserDef.User.WinUserSID == null ? string.Empty : getUserDef.User.WinUserSID;
                            drmParams.PostalCode    = getUserDef.User.PostalCode == null ? string.Empty : getUserDef.User.PostalCode;
                            // The customer number is taken directly from the user ID.
                            drmParams.CustomerNumber = drmParams.UserID;

                            // GetUserDef counts as valid only when a Windows user SID came back;
                            // otherwise the thrown exception is handled by the catch below.
                            drmParams.Validities[i] = drmParams.WinUserSID != string.Empty ? true : false;
                            if (!drmParams.Validities[i])
                                throw new Exception("GetUserDef handling failed.");

                            break;

                        case "GetSerial":

                            cRequestResultGetSerial getSerial = Deserializer<cActionResponses<cRequestResultGetSerial>>.
                                              deserialize(sResponseStr).ActionResponses[i].RequestResult;
                            drmParams.Serial        = getSerial.Serial == null ? string.Empty : getSerial.Serial;
                            drmParams.Payload       = getSerial.PayLoad == null ? string.Empty : getSerial.PayLoad;
                            // True only when the text is "true" or "ok" in any letter case; for
                            // example "OK" gives true, while "false", empty or null give false.
                            drmParams.SerialValid   = !(string.IsNullOrEmpty(getSerial.SerialValid) ||
                                                        (getSerial.SerialValid.ToLower() != "true" && getSerial.SerialValid.ToLower() != "ok")) ? true : false;


                            // GetSerial counts as valid whether or not the serial itself is valid;
                            // SerialValid carries that separately.
                            drmParams.Validities[i] = true;
                            if (!drmParams.Validities[i])
                                throw new Exception("GetSerial handling failed.");

                            break;

                        case "CheckUpdate":

                            cRequestResultCheckUpdate checkUpdate = Deserializer<cActionResponses<cRequestResultCheckUpdate>>.
                                                 deserialize(sResponseStr).ActionResponses[i].RequestResult;

                            // Module infos from this action are appended to the list, which is
                            // created on first use, so several CheckUpdate actions add to the same
                            // list.
                            if (checkUpdate.CheckUpdate.ModuleUpdateInfo != null && checkUpdate.CheckUpdate.ModuleUpdateInfo.Length > 0)
                            {
                                if (drmParams.ModuleUpdateInfos == null)
                                    drmParams.ModuleUpdateInfos = new List<ModuleUpdateInfo>();
 
                                foreach (ModuleUpdateInfo info in checkUpdate.CheckUpdate.ModuleUpdateInfo)
                                {
                                    ModuleUpdateInfo moduleInfoCopy = info.GetCopy();
                                    
                                    // Only modules that list at least one file are kept, and it is
                                    // their copies from GetCopy that are stored.
                                    if (info.Files != null && info.Files.Length > 0)                                
                                    {
                                        drmParams.ModuleUpdateInfos.Add(moduleInfoCopy);
                                    }
                                }
                            }

                            drmParams.Validities[i] = true;
                            if (!drmParams.Validities[i])
                                throw new Exception("CheckUpdate handling failed.");

                            break;

                        case "GetGUID":

                            cRequestResultGetGUID getGuid = Deserializer<cActionResponses<cRequestResultGetGUID>>.
                                              deserialize(sResponseStr).ActionResponses[i].RequestResult;

                            try
                            {
                                // The Guid constructor throws on null or badly formatted text; the
                                // catch below marks the action invalid, sets DrmGuid to
                                // Guid.Empty, logs without recording an error and rethrows, so the
                                // outer catch records the message.
                                drmParams.DrmGuid = new Guid(getGuid.GetGUID);
                                
                                drmParams.Validities[i] = true;
                            }
                            catch (Exception)
                            {
                                drmParams.Validities[i] = false;
                                drmParams.DrmGuid = Guid.Empty;
                                WriteLog("Exception: DRM Handler GetGUID handling failed.", false);
                                throw;
                            }

                            break;

                        case "ExportRegistration":

                            cRequestResultExportRegistration exportRegistration = Deserializer<cActionResponses<cRequestResultExportRegistration>>.
                                                             deserialize(sResponseStr).ActionResponses[i].RequestResult;

                            // The export text is copied as is; the validity stays as
                            // CheckForResponseError left it.
                            drmParams.ExportRegistration = exportRegistration.ExportRegistration;
                            break;

                        case "ImportRegistration":

                            cRequestResultImportRegistration importRegistration = Deserializer<cActionResponses<cRequestResultImportRegistration>>.
                                                             deserialize(sResponseStr).ActionResponses[i].RequestResult;
                            // Valid only when the text equals "true" in any letter case; a null
                            // value throws a NullReferenceException, which the outer catch turns
                            // into an invalid entry.
                            drmParams.Validities[i] = (importRegistration.ImportRegistration.ToLower() == "true" ) ? true : false;
                            break;
                        
                        case "CheckActivation":

                            cRequestResultCheckActivation checkActivation = Deserializer<cActionResponses<cRequestResultCheckActivation>>.
                                                          deserialize(sResponseStr).ActionResponses[i].RequestResult;
                            // Same rule as ImportRegistration: only "true" in any letter case
                            // counts as valid.
                            drmParams.Validities[i] = (checkActivation.CheckActivation.ToLower() == "true") ? true : false;
                            break;

                        case "GetActivation":

                            cRequestResultGetActivation getActivation = Deserializer<cActionResponses<cRequestResultGetActivation>>.
                                                          deserialize(sResponseStr).ActionResponses[i].RequestResult;
                            // Valid when the ShowWBC value is not empty.
                            drmParams.Validities[i] = !String.IsNullOrEmpty(getActivation.ShowWBC);
                            break;

                        case "GetGLC":

                            // The whole raw response is stored as GLCStr, not just the GLC part.
                            drmParams.GLCStr = sResponseStr;

                            cGLC glc = Deserializer<cActionResponses<cRequestResultGetGlc>>.deserialize(sResponseStr).ActionResponses[i].RequestResult.GLC;
                            drmParams.GLC = glc;
                            // Valid only when a GLC with a nonempty GUID string was returned.
                            drmParams.Validities[i] = (glc != null && glc.GUID != null && !string.IsNullOrEmpty(glc.GUID.GUID));

                            break;
                        
                        case "DoCreateActivationRequest":

                            cRequestResultActivationRequest activationRequest = Deserializer<cActionResponses<cRequestResultActivationRequest>>.
                                                     deserialize(sResponseStr).ActionResponses[i].RequestResult;
                            // The created activation request is stored as ActivationKey, and the
                            // action is valid only when that key is not empty.
                            drmParams.ActivationKey = activationRequest.DoCreateActivationRequest;
                            drmParams.Validities[i] = !string.IsNullOrEmpty(drmParams.ActivationKey);
                            break;

                        case "DoInsertActivationKey":

                            // nothing in return here
                            drmParams.Validities[i] = true;
                            break;

                        default:
                            
                            // An unknown verb is marked invalid and the exception is logged by the
                            // catch below.
                            drmParams.Validities[i] = false;
                            throw new Exception(string.Format("DRM Handler Invalid action verb passed [\"{0}\"].", actionVerb));
                    }                            
                }
                catch(Exception e)
                {
                    // Any exception raised for one action fails only that action, because the loop
                    // continues with the next one.
                    drmParams.Validities[count]    = false;
                    drmParams.LastError            = e.Message;
                    WriteLog("Exception: DRM Handler extracting values from drm response: " + e.Message, true);
                    WriteLog(e);
                    
                }
                count++;
            }

            // The first false entry, whether set here or by CheckForResponseError, makes the whole
            // extraction fail.
            for (int i = 0; i < drmParams.Validities.Count; i++)
            {
                if (!drmParams.Validities[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the module infos from a container XML, or null when the container holds none or
        /// when deserialization fails; exceptions are swallowed without logging.
        /// </summary>
        public static List<ModuleUpdateInfo> DeserializeUpdateModules(string xml)
        {
            List<ModuleUpdateInfo> updateModules = null;
            ModuleUpdateInfoContainer moduleUpdateInfoContainer;

            try
            {
                moduleUpdateInfoContainer = Deserializer<ModuleUpdateInfoContainer>.deserialize(xml);

                // A missing ModuleUpdateInfo array throws a NullReferenceException here, which the
                // catch below also turns into a null result.
                if (moduleUpdateInfoContainer.ModuleUpdateInfo.Length > 0)
                {
                    updateModules = new List<ModuleUpdateInfo>();
                    foreach (ModuleUpdateInfo entry in moduleUpdateInfoContainer.ModuleUpdateInfo)
                        updateModules.Add(entry);

                    return updateModules;
                }
            }
            catch (System.Exception)
            {
            }

            // Reached on an empty array and on every exception.
            return null;
        }

        /// <summary>
        /// Counterpart of DeserializeUpdateModules; a null or empty list and a serializer failure
        /// both give an empty string, so callers cannot tell them apart.
        /// </summary>
        public static string SerializeUpdateModules(List<ModuleUpdateInfo> updateModuleList)
        {
            string doc = string.Empty;

            if (updateModuleList != null && updateModuleList.Count > 0)
            {
                // The container is a struct, so it can be used without construction once its field
                // is assigned below.
                ModuleUpdateInfoContainer moduleUpdateInfoContainer;

                ModuleUpdateInfo[] moduleUpdateInfoArr = updateModuleList.ToArray();
                moduleUpdateInfoContainer.ModuleUpdateInfo = moduleUpdateInfoArr;

                try
                {
                    doc = Serializer<ModuleUpdateInfoContainer>.serialize(moduleUpdateInfoContainer);
                }
                catch
                { }
            }
            // Empty unless serialization succeeded.
            return doc;
        }
        #endregion

        /// <summary>
        /// Stores process-wide flags; the signature flag takes effect on the next PerformRequest
        /// and the timing flag on the next log call.
        /// </summary>
        public static void SetInternalValues(bool debug, bool debugTime, bool ignoreSignature, bool is64Bit)
        {
            m_debug           = debug;
            m_debug_time      = debugTime;
            m_ignoreSignature = ignoreSignature;
            m_is64Bit         = is64Bit;
        }

        /// <summary>
        /// Validates that ProgKey is set and that ConfigFile exists, then appends one action built
        /// from cmdParams and the arguments to the batch, with booleans written as "True" or
        /// "False" text. Pass firstEntry true to start a new batch and false to add more actions to
        /// it. Returns the ready flag, and a failed call leaves the flag false, so Request then
        /// refuses the whole batch.
        /// </summary>
        public static bool SetParams(string actionVerb, string serial, string activationKey, CmdLineParameters cmdParams, bool silent, bool getFileList, bool firstEntry)
        {
            // Null cmdParams or an empty ProgKey makes the batch unavailable.
            m_dataAvailable = cmdParams != null && !string.IsNullOrEmpty(cmdParams.ProgKey) ? true : false;
                
            if (!m_dataAvailable)
            {
                WriteLog("Error: DRM Handler setting request params: At least one parameter is empty", true);
            }
            else
            {
                // The config file must exist on disk at the moment SetParams is called.
                m_dataAvailable = !string.IsNullOrEmpty(cmdParams.ConfigFile) && File.Exists(cmdParams.ConfigFile) ? true : false;
                if (!m_dataAvailable)
                {
                    // Logged with isError false, so it does not set m_lastError; Request's own
                    // "Not enough data available" error then becomes the reported message.
                    WriteLog(string.Format("Error: DRM Handler setting request params: Config file {0} doesn't exist.", cmdParams.ConfigFile), false);
                }
                else
                {
                    // Clearing happens only after validation, so a failed first call leaves the
                    // previous batch in place, flagged as unavailable.
                    if (firstEntry)
                    {
                        m_lastError = string.Empty;

                        if (m_requestList.Actions == null)
                            m_requestList.Actions   = new List<cActionElement<cRequestParameterALL>>();
                        else
                            m_requestList.Actions.Clear();

                        m_resultsList.Clear();
                        m_drmParams.Reset();
                    }

                    // A new element per call, so the values of earlier actions are not shared.
                    cActionElement<cRequestParameterALL> actionElement                   = new cActionElement<cRequestParameterALL>();
                    cResult                              rslt;
                    
                    actionElement.Action.Type                       = actionVerb;
                    actionElement.Action.ProgKey                    = cmdParams.ProgKey;
                    actionElement.Action.ConfigFile                 = cmdParams.ConfigFile;
                    actionElement.Action.Serial                     = serial;
                    actionElement.Action.ActivationKey              = activationKey;
                    // Booleans go into the request as the text "True" or "False".
                    actionElement.Action.Silent                     = silent == true ? "True" : "False";
                    actionElement.Action.ProductLineID              = cmdParams.ProductlineID;
                    actionElement.Action.DrmParam                   = cmdParams.DrmParam;
                    actionElement.Action.GetFileList                = getFileList == true ? "True" : "False";
                    // This overload always sends an empty GLC element as Data.
                    actionElement.Action.Data                       = XMLToNode(XML_NODE_GLC);
                    actionElement.Action.ImportRegistrationData     = cmdParams.ImportRegistration;
                    actionElement.Action.ImportRegistrationSignature= cmdParams.ImportRegistrationSignature;
                    actionElement.Action.SerialExtension            = cmdParams.SerialExtension;                
                    actionElement.Action.ClientValue                = cmdParams.ClientValue;                

                    // The module name is set only when one is given.
                    if (!string.IsNullOrEmpty(cmdParams.UpdateModulename))
                        actionElement.Action.RequestParameter.Module = cmdParams.UpdateModulename;
                        

                    m_requestList.Actions.Add(actionElement);

                    rslt                    = new cResult();
                    
                    rslt.Response           = new cResponse<cDummy>();
                    rslt.Response.ResultText = string.Empty;
                    rslt.ResponsText        = string.Empty;
                    
                    m_resultsList.Add(rslt);

                    // Ready only when at least one action is queued and every action has its
                    // placeholder result.
                    m_dataAvailable = (m_requestList.Actions.Count > 0 && m_resultsList.Count == m_requestList.Actions.Count) ? true : false;
                }
            }
            
            return m_dataAvailable;
        }
        
        /// <summary>
        /// Builds one action from name/value pairs. Keys are matched in any letter case, unknown
        /// keys are ignored, and a field whose key is absent keeps its default. Unlike the typed
        /// overload, this one does not check that ProgKey is set or that the config file exists; it
        /// only requires a non-empty list.
        /// </summary>
        public static bool SetParams(SortedList<string, string> paramList, bool firstEntry)
        {
            // A null or empty list makes the batch unavailable without changing the queued
            // actions.
            m_dataAvailable = paramList == null || paramList.Count == 0 ? false : true;

            if (m_dataAvailable)
            {
                // Same batch reset as in the typed overload; pass true only for the first action
                // of a batch.
                if (firstEntry)
                {
                    m_lastError = string.Empty;                   

                    if (m_requestList.Actions == null)
                        m_requestList.Actions = new List<cActionElement<cRequestParameterALL>>();
                    else
                        m_requestList.Actions.Clear();

                    m_resultsList.Clear();
                    m_drmParams.Reset();
                }

                cActionElement<cRequestParameterALL> actionElement  = new cActionElement<cRequestParameterALL>();
                cResult                              rslt;

                foreach (KeyValuePair<string, string> item in paramList)
                {
                    // Keys are lowered, so "ActionVerb" and "actionverb" both set the action type.
                    switch (item.Key.ToLower())
                    {
                        case "actionverb":
                            actionElement.Action.Type = item.Value;
                            break;

                        case "progkey":
                            actionElement.Action.ProgKey = item.Value;
                            break;

                        case "configfile":
                            actionElement.Action.ConfigFile = item.Value;
                            break;

                        case "productlineid":
                            actionElement.Action.ProductLineID = item.Value;
                            break;
                        
                        case "silent":
                            actionElement.Action.Silent = item.Value;
                            break;

                        case "serial":
                            actionElement.Action.Serial = item.Value;
                            break;

                        case "activationkey":
                            actionElement.Action.ActivationKey = item.Value;
                            break;

                        case "drmparam":
                            actionElement.Action.DrmParam = item.Value;
                            break;

                        case "getfilelist":
                            actionElement.Action.GetFileList = item.Value;
                            break;

                        // The value must be well-formed XML; otherwise XMLToNode throws out of
                        // this method after the action list may already have been cleared.
                        case "data":
                            actionElement.Action.Data = XMLToNode(item.Value);
                            break;

                        case "importregistration":
                            actionElement.Action.ImportRegistrationData = item.Value;
                            break;

                        case "importregistrationsignature":
                            actionElement.Action.ImportRegistrationSignature = item.Value;
                            break;

                        case "updatemodulename":
                            actionElement.Action.RequestParameter.Module = item.Value;
                            break;

                        case "serialextension":
                            actionElement.Action.SerialExtension = item.Value;
                            break;

                        case "clientvalue":
                            actionElement.Action.ClientValue = item.Value;
                            break;
                    }
                }

                // The element is queued even if none of the keys matched.
                m_requestList.Actions.Add(actionElement);

                rslt                     = new cResult();
                rslt.Response            = new cResponse<cDummy>();
                rslt.Response.ResultText = string.Empty;
                rslt.ResponsText         = string.Empty;

                m_resultsList.Add(rslt);

                // Ready only when at least one action is queued and every action has its
                // placeholder result.
                m_dataAvailable = (m_requestList.Actions.Count > 0 && m_resultsList.Count == m_requestList.Actions.Count) ? true : false;
            }

            return m_dataAvailable;
        }

        /// <summary>
        /// Sends the queued batch and reports the outcome in three levels: the return value is true
        /// only when every result code was zero and all values were extracted; drmRequestSuccess
        /// turns true as soon as the result codes pass, even if extraction then fails; and on any
        /// failure errorInfo receives the first recorded error. drmErrorNo carries the DRM result
        /// code when one was reported.
        /// </summary>
        public static bool Request(ref bool drmRequestSuccess, ref int drmErrorNo, ref string errorInfo)
        {
            drmRequestSuccess = false;

            // Refused when the last SetParams call failed or nothing was queued.
            if (!m_dataAvailable)
            {
                WriteLog("Error: DRM Handler processing request: Not enough data available.", true);
                errorInfo = m_lastError;
                return false;
            }
            
            byte[] inputData;
            string inputStr         = string.Empty;
            string outputStr        = string.Empty;
            drmErrorNo              = 0;
            string drmErrorInfo     = string.Empty;

            try
            {
                // The batch is serialized with an empty namespace argument.
                inputStr = Serializer<cActions<cRequestParameterALL>>.serializeToXml(m_requestList, string.Empty);

                // workaround, seams that this serializer isn't able to remove the <Actions> tags
                inputStr = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + inputStr;
                // Every opening and closing Actions tag is removed from the serialized text, so
                // the action elements sit directly under the root element.
                inputStr = inputStr.Replace("<Actions>", string.Empty);
                inputStr = inputStr.Replace("</Actions>", string.Empty);
                    
                // Convert it to a byte buffer and send the call to the DRM library
                inputData = ConvertHelper.StringToUTF8ByteArray(inputStr);
                // The namespace is stripped from the reply so the deserializers below can read it.
                outputStr = CallDRM2(inputData, true);

                // The same reply text is read twice, once as generic responses and once as action
                // responses, so that result codes and action types can be matched by index.
                cResponses<cDummy> Responses = Deserializer<cResponses<cDummy>>.deserialize(outputStr);
                if (Responses.Responses.Count > 0)
                {
                    cActionResponses<cDummy> actions = Deserializer<cActionResponses<cDummy>>.deserialize(outputStr);

                    // Fills the per-action lists in m_drmParams, and reports the first nonzero
                    // code through drmErrorNo.
                    bool ret = CheckForResponseError(Responses, actions, m_drmParams, ref drmErrorNo, ref drmErrorInfo);
                    if (ret)
                    {
                        WriteLog(string.Format("Success: DRM Handler processing request: {0} items returned", actions.ActionResponses.Count), false);
                        // Set before extraction, so PerformRequest can tell result-code failures
                        // from extraction failures.
                        drmRequestSuccess = true;
                        
                        // Extraction reads the per-verb values into m_drmParams, using the verbs
                        // recorded by CheckForResponseError.
                        if (ExtractResponseValues(m_drmParams, outputStr))
                        {
                            // now we have the validities in m_drmParams
                            WriteLog(string.Format("Success: DRM Handler extracting values from response"), false);
                            return true;
                        }
                        
                        // something went wrong in processing drm return values
                        WriteLog(string.Format("Error: DRM Handler extracting values from response"), false);
                    }
                    else
                    {
                        WriteLog(string.Format("Error: DRM Handler processing request: {0} [{1}]", drmErrorInfo, drmErrorNo), true);
                    }
                }
                else
                {
                    // maybe the drm call failed due to wrong params, try to get an error description
                    cResponse<cDummy> response = Deserializer<cResponse<cDummy>>.deserialize(outputStr);
                    // When the reply holds no response list, it is read as a single response, and
                    // its code is reported only when it has a nonempty text and a nonzero result.
                    if ((!string.IsNullOrEmpty(response.ResultText)) && response.Result != 0)
                    {                    
                        drmErrorInfo = response.ResultText;
                        drmErrorNo   = response.Result;
                        WriteLog(string.Format("Error [{0}]: DRM Handler processing request: {1}", drmErrorNo, drmErrorInfo), true);
                    }
                    else
                    {
                        WriteLog(string.Format("Error: DRM Handler processing request: No items returned"), true);
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message is logged here, so it becomes the last error if none was
                // recorded yet.
                WriteLog("Exception: DRM Handler processing request: " + e.Message, true);
            }

            // Every failure path ends here with the first recorded error.
            errorInfo = m_lastError;
            return false;
        }

        /// <summary>
        /// Looks for the library file in dllPath, or in the application base directory when dllPath
        /// is empty, and checks its signature with CertficateHelper.TestFile against the expected
        /// signer name. It passes only when both the signature check and the root trust check
        /// succeed; a missing file fails. When signature checking is disabled, it returns true
        /// without looking at the file.
        /// </summary>
        private static bool CheckDrmSignature(string dllPath)
        {
            bool checkOK      = false;
            bool dllAvailable = false;
            
            // The file check runs only while the ignore flag is off.
            if (!m_ignoreSignature)
            {
                string cn           = string.Empty;
                string sDllPath     = string.Empty;

                if (string.IsNullOrEmpty(dllPath))
                {
                    // An empty path means the library is expected next to the application.
                    sDllPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bdrmf.dll");
                }
                else
                {
                    sDllPath = Path.Combine(dllPath, "bdrmf.dll");
                }

                dllAvailable = File.Exists(sDllPath);
                if (dllAvailable)
                {
                    bool rootTrusted  = false;
                    
                    // cn receives the signer's common name, which is used only for logging.
                    checkOK = CertficateHelper.TestFile(sDllPath, "Example Vendor Ltd", ref cn, ref rootTrusted);

                    if (!checkOK || !rootTrusted)
                    {
                        WriteLog(string.Format("Error: DRM Handler Check signature: CN=\"{0}\" Signature=\"{1}\"  Cert=\"{2}\"", cn, checkOK, rootTrusted), true);
                    }
                    else
                    {
                        WriteLog(string.Format("Info: DRM Handler Check signature: CN '{0}' Signature [{1}]  Cert [{2}]", cn, checkOK, rootTrusted), false);
                    }

                    // A valid signature with an untrusted root still fails.
                    if (checkOK)
                    	return rootTrusted;
                     
                    return false;
                }
                WriteLog(string.Format("Error: DRM Handler Check signature: File \"{0}\" not found", sDllPath), true);
                return false;
            }            
            
            WriteLog(string.Format("Info: DRM HandlerCheck signature ignored"), false);
            // Always true here, because this line is reached only when the ignore flag is set.
            return m_ignoreSignature;            
        }

        /// <summary>
        /// Looks for the library in the application base directory.
        /// </summary>
        public static bool PerformRequest(string drmInfo, ref int drmErrorNo, ref string errorInfo)
        {
            return PerformRequest(string.Empty, drmInfo, ref drmErrorNo, ref errorInfo);
        }

        /// <summary>
        /// Runs the queued batch only after the library signature check passes. dllPath must not be
        /// null because it is trimmed. drmInfo only labels the log lines. Returns true only when
        /// Request succeeded at both levels; in every other case errorInfo receives the first
        /// recorded error.
        /// </summary>
        public static bool PerformRequest(string dllPath, string drmInfo, ref int drmErrorNo, ref string errorInfo)
        {
            errorInfo = string.Empty;
            drmErrorNo = 0;
            
            bool success = false;
            
            // A failed signature check skips the request entirely and leaves drmErrorNo at 0.
            if (CheckDrmSignature(dllPath.Trim()))
            {
                bool ret = Request(ref success, ref drmErrorNo, ref errorInfo);

                if (!ret || !success)
                {
                    // When the result codes failed, the recorded error is logged as the reason.
                    if (!success)
                    {
                        WriteLog(string.Format("Error: {0}  Reason: \"{1}\"", drmInfo, m_lastError), true);
                    }
                    else
                    {
                        // Result codes were zero but extraction failed, so a generic reason is
                        // logged.
                        WriteLog(string.Format("Error: {0}  Reason: \"{1}\"", drmInfo, "At least one call returned false."), true);
                    }
                }
                else
                {
                    WriteLog(string.Format("Success: {0}  result: {1}", drmInfo, success), false);
                    return true;
                }
            }

            // Reached after a signature failure or any request failure.
            errorInfo = m_lastError;
            return false;
        }

        /// <summary>
        /// Starts a new batch with a single GetGLC action, discarding anything queued before, runs
        /// it with the library taken from the application base directory, and returns the parsed
        /// GLC plus the raw response text from the shared DrmParams. Returns false when any step
        /// fails or no GLC came back.
        /// </summary>
        public static bool GetGlc(string configFile, ref cGLC glc, ref string glcStr, ref int drmErrorNo, ref string error)
        {
            glc          = null;
            glcStr       = string.Empty;
            error        = string.Empty;
            drmErrorNo   = 0;
            bool success = false;

            string progKey = string.Empty;
            string drmInfo = "DrmHandler.PerformRequest(): GetGLC";

            SortedList<string, string> paramList = new SortedList<string, string>();
            paramList.Add("ActionVerb",   "GetGLC");
            paramList.Add("ProgKey",       "<PROG_KEY>");
            paramList.Add("ConfigFile",    configFile);

            // firstEntry true clears the previous batch, results and last error.
            success = SetParams(paramList, true);

            if (success)
            {
                success = PerformRequest(drmInfo, ref drmErrorNo, ref error);
                if (success)
                {
                    // GLCStr holds the entire response XML, as stored by ExtractResponseValues.
                    glcStr = DrmParams.GLCStr;
                    glc = DrmParams.GLC;
                    return glc == null ? false : true;
                }
            }
            return false;
        }

        /// <summary>
        /// Assigning null turns off log output; errors are still recorded in LastError.
        /// </summary>
        public static LogWriter LogWriter
        {
            get   { return m_logWriter; }
            set   { m_logWriter = value; }
        }

        /// <summary>
        /// Settable, so callers can clear or replace the recorded error between calls.
        /// </summary>
        public static string LastError
        {
            get   { return m_lastError; }
            set   { m_lastError = value; }
        }

        /// <summary>
        /// Returns the shared instance itself; it is reset when the next batch starts, so a caller
        /// holding it sees later requests' values.
        /// </summary>
        public static DrmParams DrmParams
        {
            get { return m_drmParams; }
        }
    }
}
