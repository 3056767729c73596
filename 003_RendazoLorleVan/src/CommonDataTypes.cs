/*
 * Enumerations and XmlSerializer-shaped structs that describe request and response documents
 * exchanged by actions. The generic envelopes cActions, cRequest, cResponse, cResponses and
 * cActionResponses fix the outer XML: a root element "Request" or "Response" and repeated "Action"
 * or "Actions" elements. The type argument supplies the per-action payload, such as one of the
 * cRequestParameter or cRequestResult structs. Because several envelopes share a root name, the
 * type chosen for deserialization decides how a given document is read.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Rendazo.LorleVan
{
    /// <summary>
    /// Explicit values keep each member's number fixed even if members are reordered.
    /// </summary>
    public enum WaitTarget : int
    {
        Nothing = 0,
        StartPage = 1,
        ErrorInfoPage = 2,
        UserInfoPage = 3,
        ErrorInfoNoPage = 4
    }

    /// <summary>
    /// AsyncWaitAndExecute raises Start, then Progress repeatedly, then Complete; a Start3 wait
    /// cancelled before its worker runs raises only Complete.
    /// </summary>
    public enum WaitEventType : int
    {
        Start = 0,
        Progress = 1,
        Complete = 2
    }

    /// <summary>
    /// Values are implicit, 0 to 4 in declaration order, so inserting a member renumbers those
    /// after it.
    /// </summary>
    public enum SerialSearchEnum : uint // searchorder needed for common requests GetGLC/GetVersion/DoSaveSerial
    {
        SerialSearchNone,
        SerialSearchGlc,
        SerialSearchConfig,
        SerialSearchGlcConfig,
        SerialSearchConfigGlc
    };

    public enum ForcedOfflineTypeEnum : uint
    {
        Ignore,
        ErrorOnly,
        Force
    };

    /// <summary>
    /// Values are implicit: NoAction is 0, HandleRegistration 12, and the lowercase menu-entry
    /// actions run from zip at 13 to registern at 25.
    /// </summary>
    public enum ActionTypeEnum : uint
    {
        NoAction,
        GetActivation,
        DoActivation,
        DoRegistration,
        DoUnlock,
        DoPremRegistration,
        CheckUpdate,
        CheckUpdateDRM,
        GetUser,
        DoUpgrade,
        ExportRegistration,
        ImportRegistration,
        HandleRegistration,
        // actions of a start from a menu entry (start page list of the config)
        zip,
        zipurl,
        exe,
        mw,
        standardapp,
        internetapp,
        update,
        webapp,
        docu,
        doc,
        registerp,
        registerpS,
        registern
    }

    public enum ScriptType
    {
        JavaScript,
        JScript,
        VBScript
    }

    /// <summary>
    /// Each non-zero value is a separate bit and all fit the byte base type; the enum has no Flags
    /// attribute, so ToString prints a combined value as a number.
    /// </summary>
    public enum DownloadStatus : byte
    {
        None =		0x00000000,
        NotStarted =0x00000001,
        Busy =		0x00000002,
        Failed =	0x00000004,
        Succeeded =	0x00000008
    }

    public struct cActionElement<RequestType>
    {
        [XmlElement("Action")]
        public cActionRequest<RequestType> Action;
    }

    /// <summary>
    /// All members are public fields serialized under their own names, and XmlSerializer omits
    /// strings left null. Data holds arbitrary XML under &lt;Data&gt;, while RequestParameter
    /// carries the action-specific payload.
    /// </summary>
    public struct cActionRequest<RequestType>
    {
        public string ProgKey;
        public string Serial;
        public string SerialExtension;
        public string ActivationKey;
        public string ClientValue;
        public string Type;
        public string ConfigFile;
        public string Silent;
        public string GetFileList;
        public string ProductLineID;
        public string DrmParam;
        public string ImportRegistrationData;
        public string ImportRegistrationSignature;
        public System.Xml.XmlNode Data;
        public RequestType RequestParameter;
    }


    public struct cActionResponse<RequestResultType>
    {
        public RequestResultType RequestResult;
        public string Type;
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlRootAttribute("Response")]
    public struct cActionResponses<RequestResultType>
    {
        /// <summary>
        /// XmlElement on the list drops the usual wrapper element, so each response appears as a
        /// repeated &lt;Action&gt; directly under &lt;Response&gt;.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Action")]
        public System.Collections.Generic.List<cActionResponse<RequestResultType>> ActionResponses;
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlRootAttribute("Request")]
    public struct cActions<RequestType>
    {
        /// <summary>
        /// Example layout:
        /// &lt;Request&gt;&lt;Actions&gt;&lt;Action&gt;…&lt;/Action&gt;&lt;/Actions&gt;&lt;Actions&gt;…&lt;/Actions&gt;&lt;/Request&gt;,
        /// with one &lt;Actions&gt; per list item, each wrapping a single &lt;Action&gt;.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Actions")]
        public System.Collections.Generic.List<cActionElement<RequestType>> Actions;
    }

    public struct cRequestParameterALL
    {
        public string Module;
    }

    public struct cRequestResultActivationRequest
    {
        public string DoCreateActivationRequest;
    }

    public struct cRequestResultCheckActivation
    {
        public string CheckActivation;
    }


    public struct cRequestResultCheckPremReg
    {
        public string CheckPremReg;
    }


    public struct cRequestResultCheckReg
    {
        public string CheckReg;
    }

    public struct cRequestResultCheckSerial
    {
        public string SerialValid;
        public string Serial;
        public string PayLoad;
    }


    public struct cRequestResultCheckUpdate
    {
        [System.Xml.Serialization.XmlElement("CheckUpdate")]
        public ResultCheckUpdate CheckUpdate;
    }


    public struct cRequestResultDoClientParameter
    {
        public string DoClientParameter;
    }


    public struct cRequestResultDoCreateNewGUID
    {
        public string GUID;
    }


    public struct cRequestResultDoPostUpgrade
    {
        public string DoUpgrade;
    }


    public struct cRequestResultDoSaveSerial
    {
        public string DoSaveSerial;
    }


    public struct cRequestResultExportRegistration
    {
        public string ExportRegistration;
    }


    public struct cRequestResultGetActivation
    {
        public string ShowWBC;
    }


    public struct cRequestResultGetClientParameter
    {
        public string GetClientParameter;
    }


    public struct cRequestResultGetGUID
    {
        public string GetGUID;
    }

    public struct cRequestResultGetGlc
    {
        public cGLC GLC;
    }

    public struct cRequestResultGetSerial
    {
        public string SerialValid;
        public string Serial;
        public string PayLoad;
    }

    public struct cRequestResultGetUserDef
    {
        public cRequestResultGetUserDef.UserItem User;
        public struct UserItem
        {
            public string PostalCode;
            public string UserID;
            public string WinUserSID;
            public string Password;
        }
    }


    public struct cRequestResultGetVersion
    {
        public string GetVersion;
    }


    public struct cRequestResultImportRegistration
    {
        public string ImportRegistration;
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlRootAttribute("Request")]
    public struct cRequest<RequestType>
    {
        /// <summary>
        /// Single-action form: the one request sits directly under &lt;Request&gt; as
        /// &lt;Action&gt;, without the &lt;Actions&gt; wrapper used by cActions.
        /// </summary>
        public cActionRequest<RequestType> Action;
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlRootAttribute("Response")]
    public struct cResponse<ActionType>
    {
        public int Result;
        public string ResultText;
        public ActionType Action;
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlRootAttribute("Response")]
    public struct cResponses<RequestType>
    {
        [System.Xml.Serialization.XmlElement("Action")]
        public System.Collections.Generic.List<cResponse<RequestType>> Responses;
    }


    public struct ModuleUpdateInfoContainer
    {
        /// <summary>
        /// With XmlElement the array items are written flat as repeated &lt;ModuleUpdateInfo&gt;
        /// elements; ResultCheckUpdate below has no attribute, so it writes the same array inside
        /// one &lt;ModuleUpdateInfo&gt; wrapper element instead.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ModuleUpdateInfo")]
        public ModuleUpdateInfo[] ModuleUpdateInfo;
    }


    public struct ResultCheckUpdate
    {
        public ModuleUpdateInfo[] ModuleUpdateInfo;
    }


    /// <summary>
    /// CRC32 and Size are kept as strings, so any numeric use requires parsing by the caller.
    /// </summary>
    [Serializable()]
    public struct UpdateFileInfo
    {
        public string FileName;
        public string CRC32;
        public string Size;
    }
}
