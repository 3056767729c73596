// Stand-in for VELSAFEN.Net's dialog interfaces (outside banking library, not on NuGet): IDialog is
// what the library calls on a scraper; IBACSecurity hands it the user's secrets; the dialog data
// provider is the library's PIN/TAN user interface, which the hosting program supplies.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace VELSAFEN.Net
{
    /// <summary>A bank access the library drives: open the dialog, run orders, close it.</summary>
    public partial interface IDialog
    {
        BACMessage Connect(BACContact contact, IBACSecurity security);
        BACMessage Execute(BACSegment segment);
        void Disconnect();
        IntPtr ParentHandle { get; set; }
        BACTransportItem TransportItem { get; set; }
        List<ParameterInfo> Parameters { get; }
        List<TransactionInfo> Transactions { get; }
    }

    /// <summary>The user's secrets (PIN and the parameters a dialog asks for), by parameter ID.</summary>
    public partial interface IBACSecurity
    {
        string getParameter(string id);
        void setParameter(string id, string value);
    }

    public enum ParameterType { Text, String, Numeric, NumberOnly, Integer, Alphanumeric, AlphaNumeric, Password, PIN }

    /// <summary>Describes a parameter a dialog needs from the user.</summary>
    public partial class ParameterInfo
    {
        public ParameterInfo() { Type = ParameterType.Text; }

        public string ID { get; set; }
        public string Name { get; set; }
        public string Info { get; set; }
        public ParameterType Type { get; set; }
        public int MinLength { get; set; }
        public int MaxLength { get; set; }
        public bool ShowCrypted { get; set; }
        public bool IsPassword { get; set; }
        public Regex Pattern { get; set; }
    }

    /// <summary>A business transaction a dialog supports, described by its BPD segment.</summary>
    public partial class TransactionInfo
    {
        public TransactionInfo(BACSegment segment)
        {
            Segment = segment;
            Type = segment.Type;
            Version = segment.Version;
        }

        public BACSegment Segment { get; private set; }
        public string Type { get; private set; }
        public int Version { get; private set; }
    }

    public enum BACDialogResults { OK, dlbsOK = OK, Cancel, Canceled = Cancel, Abort }

    public partial class BACChallengeResponseData
    {
        public string Challenge { get; set; }
        public DateTime ChallengeTimestamp { get; set; }
        /// <summary>The TAN the user entered.</summary>
        public string Response { get; set; }
    }

    public partial class BACConcreteTwoStepProcedure
    {
        public string Name { get; set; }
        public string ChallengeName { get; set; }
    }

    /// <summary>A secret the library keeps in memory; GetPlainString hands it out.</summary>
    public partial class BACSecureString
    {
        private readonly char[] chars;
        public BACSecureString(string value) { chars = (value ?? "").ToCharArray(); }
        public string GetPlainString() { return new string(chars); }
    }

    /// <summary>A field of a security question the user answers.</summary>
    public partial class BACSecurityField
    {
        public BACSecurityField(string id, string name, string prompt, int minLength, int maxLength)
        {
            ID = id; Name = name; Prompt = prompt; MinLength = minLength; MaxLength = maxLength;
            Value = new BACSecureString("");
        }

        public string ID { get; private set; }
        public string Name { get; private set; }
        public string Prompt { get; private set; }
        public int MinLength { get; private set; }
        public int MaxLength { get; private set; }
        public BACSecureString Value { get; set; }
    }

    /// <summary>
    /// The library's PIN/TAN user interface. The hosting program sets its own provider on
    /// BACBanking.DialogDataProvider; without one every question is cancelled.
    /// </summary>
    public partial class BACDialogDataProvider
    {
        public virtual BACDialogResults QueryTAN(IntPtr parent, BACContact contact, BACChallengeResponseData data, BACConcreteTwoStepProcedure procedure, BACSegment order)
        {
            return BACDialogResults.Cancel;
        }

        public virtual BACDialogResults QuerySecurityQuestion(IntPtr parent, BACContact contact, List<BACSecurityField> fields)
        {
            return BACDialogResults.Cancel;
        }
    }

    /// <summary>Library-wide settings.</summary>
    public static partial class BACBanking
    {
        /// <summary>HTTP timeout in milliseconds.</summary>
        public static int Timeout = 100000;
        public static BACDialogDataProvider DialogDataProvider = new BACDialogDataProvider();
    }

    public static partial class WebScraperPreferencesController
    {
        public const string SECURITYMETHOD_TELROTIA = "TELROTIA";
    }
}
