using System.Collections.Generic;

namespace Rendazo.LetsTrade
{
    /// <summary>
    /// One input of a bank access (user id, PIN, ...), as the setup wizard asks for it.
    /// </summary>
    public partial class LTBankContactParam
    {
        public string Name { get; set; }
        public string Alias { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
        public string DefaultValue { get; set; }
        public int MaxLength { get; set; }
        public bool Optional { get; set; }
    }

    /// <summary>
    /// The inputs a bank asks for one access type.
    /// </summary>
    public partial class LTBankContactInformation
    {
        private List<LTBankContactParam> parameter = new List<LTBankContactParam>();

        public LTAccessType AccessType { get; set; }
        public int HBCIVersion { get; set; }

        /// <summary>
        /// Takes the access kind and the inputs it asks for: bank code and user id always, the customer id for
        /// FinTS access (chip card, PIN/TAN), the PIN where there is no chip card.
        /// </summary>
        public void PopulateParams(LTAccessType accessType)
        {
            AccessType = accessType;
            parameter = new List<LTBankContactParam>();
            parameter.Add(new LTBankContactParam { Name = "BLZ", Alias = "BLZ", Type = "nu", MaxLength = 8 });
            parameter.Add(new LTBankContactParam { Name = "UserID", Alias = "UserID", Type = "an", MaxLength = 30 });
            if (accessType != LTAccessType.WK)
                parameter.Add(new LTBankContactParam { Name = "KundenID", Alias = "KundenID", Type = "an", MaxLength = 30, Optional = true });
            if (accessType != LTAccessType.Verfahren)
                parameter.Add(new LTBankContactParam { Name = "PIN", Alias = "PIN", Type = "an", MaxLength = 24 });
        }

        public List<LTBankContactParam> Parameter
        {
            get { return parameter; }
            set { parameter = value; }
        }
    }

    /// <summary>
    /// A contact being set up: the bank's inputs are filled in, then AccountSetup2 creates the contact.
    /// </summary>
    public abstract partial class LTNewContact
    {
        private List<LTBankContactInformation> bankContactInformation = new List<LTBankContactInformation>();

        public List<LTBankContactInformation> BankContactInformation
        {
            get { return bankContactInformation; }
            set { bankContactInformation = value; }
        }

        protected string m_BLZ;
        protected string m_Name;
        protected string m_Message;
        protected string m_UserID;
        protected string m_CustomerID;
        protected string m_HBCIVersion;

        public string BLZ { get { return m_BLZ; } set { m_BLZ = value; } }
        public string Name { get { return m_Name; } set { m_Name = value; } }
        public string Message { get { return m_Message; } set { m_Message = value; } }
        public string NCUserID { get { return m_UserID; } set { m_UserID = value; } }
        public string NCCustomerID { get { return m_CustomerID; } set { m_CustomerID = value; } }
        public string HBCIVersion { get { return m_HBCIVersion; } set { m_HBCIVersion = value; } }

        /// <summary>
        /// The new contact's data as text, for the log.
        /// </summary>
        public virtual string Dump()
        {
            string text = "BLZ:     " + BLZ + "\r\n";
            text += "UserID:  " + NCUserID + "\r\n";
            text += "KundeID: " + NCCustomerID + "\r\n";
            text += "HBCI:    " + HBCIVersion + "\r\n";
            foreach (LTBankContactInformation info in BankContactInformation)
                text += "Access:  " + info.AccessType + " (" + info.HBCIVersion + ")\r\n";
            return text;
        }

        public abstract bool PopulateNewContact();

        public virtual bool PopulateNewContact(string value)
        {
            return PopulateNewContact();
        }

        public abstract LTContact AccountSetup2(LTAccessType accessType, string Kontonummer, string Kontoname, out string ResultText);
    }
}
