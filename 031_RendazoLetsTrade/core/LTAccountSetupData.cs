using System;
using System.Collections.Generic;

namespace Rendazo.LetsTrade
{
    /// <summary>
    /// Kind of access the LetsTrade server names for a bank.
    /// </summary>
    public enum AccessType { BCS, BonusCardAccess, EPayment, ExternalAPIAccess }

    /// <summary>
    /// One way to access a bank, as the LetsTrade server describes it in account setup step 1.
    /// </summary>
    public partial class LTAccountAccessType
    {
        public enum LTParameterType { Integer, String, Text, PIN }

        public partial class LTFAQ
        {
            public string Header { get; set; }
            public string Text { get; set; }
        }

        public partial class LTAccountSetupField
        {
            private List<LTFAQ> fieldFAQ = new List<LTFAQ>();

            public string DefaultValue { get; set; }
            public string FieldExpression { get; set; }
            public List<LTFAQ> FieldFAQ { get { return fieldFAQ; } set { fieldFAQ = value; } }
            public string HelptextLong { get; set; }
            public string HelptextShort { get; set; }
            public string ID { get; set; }
            public int MaxLength { get; set; }
            public int MinLength { get; set; }
            public string Name { get; set; }
            public string OnNotMatch { get; set; }
            public bool Optional { get; set; }
            public LTParameterType Type { get; set; }
        }

        public partial class LTAccountSetupParameter
        {
            public string FieldRule { get; set; }
            public string ID { get; set; }
            public int MaxLength { get; set; }
            public int MinLength { get; set; }
            public string Name { get; set; }
            public bool Optional { get; set; }
            public LTParameterType Type { get; set; }
        }

        private List<LTAccountType> kontotypen = new List<LTAccountType>();
        private List<LTFAQ> accessTypeFAQ = new List<LTFAQ>();
        private List<LTAccountSetupField> accountSetupFields = new List<LTAccountSetupField>();
        private List<LTAccountSetupParameter> accountSetupParameters = new List<LTAccountSetupParameter>();

        public string Bezeichnung { get; set; }
        private LTAccessType schnittstelle;

        /// <summary>
        /// The interface; ExternalAPI (a payment service's own API) is an access of the kind ExternalAPIAccess.
        /// </summary>
        public LTAccessType Schnittstelle
        {
            get { return schnittstelle; }
            set
            {
                schnittstelle = value;
                if (value == LTAccessType.ExternalAPI)
                    AccessType = AccessType.ExternalAPIAccess;
            }
        }
        private string schnittstelleName;

        /// <summary>
        /// The access kind by the name the server sends; a name of LTAccessType or AccessType sets that one too.
        /// </summary>
        public string _Schnittstelle
        {
            get { return schnittstelleName; }
            set
            {
                schnittstelleName = value;
                LTAccessType schnittstelle;
                if (Enum.TryParse(value, out schnittstelle))
                    Schnittstelle = schnittstelle;
                AccessType accessType;
                if (Enum.TryParse(value, out accessType))
                    AccessType = accessType;
            }
        }
        public string Schnittstellenversion { get; set; }
        public int Priority { get; set; }
        public string URL { get; set; }
        public string PINBezeichnung { get; set; }
        public AccessType AccessType { get; set; }
        public bool ContactScraperAvailable { get; set; }
        public List<LTAccountType> Kontotypen { get { return kontotypen; } set { kontotypen = value; } }
        public List<LTFAQ> AccessTypeFAQ { get { return accessTypeFAQ; } set { accessTypeFAQ = value; } }
        public List<LTAccountSetupField> AccountSetupFields { get { return accountSetupFields; } set { accountSetupFields = value; } }
        public List<LTAccountSetupParameter> AccountSetupParameters { get { return accountSetupParameters; } set { accountSetupParameters = value; } }

        /// <summary>
        /// Value of a setup field by id (as entered, else its default); for a setup parameter its rule, where a
        /// rule "$F" stands for the value of field F. Null if there is none.
        /// </summary>
        public string this[string name]
        {
            get
            {
                LTAccountSetupField field = accountSetupFields.Find(f => f.ID == name);
                if (field != null)
                    return string.IsNullOrEmpty(field.Value) ? field.DefaultValue : field.Value;
                LTAccountSetupParameter parameter = accountSetupParameters.Find(p => p.ID == name);
                if (parameter == null)
                    return null;
                if (parameter.FieldRule != null && parameter.FieldRule.StartsWith("$") && parameter.FieldRule.Length > 1)
                    return accountSetupFields.Exists(f => f.ID == parameter.FieldRule.Substring(1)) ? this[parameter.FieldRule.Substring(1)] : null;
                return parameter.FieldRule;
            }
        }
    }

    /// <summary>
    /// What account setup collects: step 1 (the server's access types for a bank), then the contact that step 2 creates.
    /// </summary>
    public partial class LTAccountSetupData
    {
        public partial class NewContactData
        {
            public LTContactType ContactType { get; set; }
            public LTAccessType AccessType { get; set; }
            public string USEBLZ { get; set; }
            public string HBCIVersion { get; set; }
            public string UserID { get; set; }
            public string CustomerID { get; set; }
            public string Kontonummer { get; set; }
            public string Produktbezeichnung { get; set; }
            public string IP { get; set; }
            public string SecurityMediaID { get; set; }
            public string SecurityMediaDetailID { get; set; }
            [System.Xml.Serialization.XmlIgnore]
            public VELSAFEN.Net.BACContact aBACContact { get; set; }
        }

        private NewContactData newContact = new NewContactData();

        public LTAccountSetupData()
        {
        }

        public LTAccountSetupData(string BLZ, string Land, string Sprache, LTAccountType accountType)
        {
            BankCode = BLZ;
            Country = Land;
            Language = Sprache;
            AccountType = accountType;
            // The bank's name, BIC and FinTS versions from VELSAFEN.Net's bank list (none for a bank outside it).
            VELSAFEN.Net.BlzInfo blzInfo = new VELSAFEN.Net.BlzInfo();
            string bank = blzInfo.FindByBLZ(BLZ);
            Bankname = blzInfo.GetValue(bank, "//BANK/NAME");
            BIC = blzInfo.GetValue(bank, "//BANK/BIC");
            ALLVER = blzInfo.GetValue(bank, "//BANK/ALLVER");
        }

        public string BankCode { get; set; }
        public string Bankname { get; set; }
        public string Country { get; set; }
        public string Language { get; set; }
        public LTAccountType AccountType { get; set; }
        public LTContactType ContactType { get; set; }
        public string ErrorMessage;
        public List<LTAccountAccessType> AccountSetup1AccessTypes { get; set; }
        private bool accountSetup1DataAvailable;

        /// <summary>
        /// True when step 1 found the bank: set so, or access types were delivered.
        /// </summary>
        public bool AccountSetup1DataAvailable
        {
            get { return accountSetup1DataAvailable || (AccountSetup1AccessTypes != null && AccountSetup1AccessTypes.Count > 0); }
            set { accountSetup1DataAvailable = value; }
        }
        public NewContactData NewContact { get { return newContact; } set { newContact = value; } }

        /// <summary>
        /// Step 2 for the chosen access: takes it from the step 1 list and fills NewContact with its kind of
        /// contact and interface version. False (with ErrorMessage) when step 1 did not offer it.
        /// </summary>
        public bool AccountSetup2(LTAccessType accessType)
        {
            LTAccountAccessType chosen = AccountSetup1AccessTypes == null ? null
                : AccountSetup1AccessTypes.Find(a => a.Schnittstelle == accessType);
            if (chosen == null)
            {
                ErrorMessage = "Access type " + accessType + " is not offered for bank " + BankCode + ".";
                return false;
            }
            NewContact.AccessType = accessType;
            NewContact.HBCIVersion = chosen.Schnittstellenversion;
            switch (chosen.AccessType)
            {
                case Rendazo.LetsTrade.AccessType.BonusCardAccess:
                    NewContact.ContactType = LTContactType.BonusCard;
                    break;
                case Rendazo.LetsTrade.AccessType.EPayment:
                    NewContact.ContactType = LTContactType.PayService;
                    break;
                case Rendazo.LetsTrade.AccessType.ExternalAPIAccess:
                    NewContact.ContactType = LTContactType.ExternalAPI;
                    break;
                default:
                    NewContact.ContactType = LTContactType.VELSAFEN;
                    break;
            }
            ContactType = NewContact.ContactType;

            // What the user entered in the access type's fields, where the caller set nothing itself.
            if (string.IsNullOrEmpty(NewContact.UserID))
                NewContact.UserID = chosen["USR"];
            if (string.IsNullOrEmpty(NewContact.CustomerID))
                NewContact.CustomerID = chosen["ID"];
            if (string.IsNullOrEmpty(NewContact.USEBLZ))
                NewContact.USEBLZ = chosen["USEBLZ"];
            if (string.IsNullOrEmpty(NewContact.IP))
                NewContact.IP = chosen["URL"] ?? chosen.URL;
            if (NewContact.ContactType == LTContactType.VELSAFEN && NewContact.aBACContact == null)
            {
                NewContact.aBACContact = new VELSAFEN.Net.BACContact
                {
                    UserID = NewContact.UserID,
                    CustomerID = NewContact.CustomerID,
                    CountryCode = 280,
                    BankCode = string.IsNullOrEmpty(NewContact.USEBLZ) ? BankCode : NewContact.USEBLZ,
                    CommunicationsAddress = NewContact.IP
                };
            }
            return true;
        }
    }
}
