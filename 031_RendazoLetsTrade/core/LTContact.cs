using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Rendazo.LetsTrade
{
    /// <summary>
    /// Access of one user to one bank (or service) with its accounts; kept in the contact store.
    /// </summary>
    public partial class LTContact
    {
        private List<LTAccount> accounts = new List<LTAccount>();

        public LTContact()
        {
        }

        public LTContactType ContactType { get; set; }
        public string ContactID { get; set; }
        public LTAccessType AccessType { get; set; }
        public string BankCode { get; set; }
        public string UserID { get; set; }

        public List<LTAccount> Accounts
        {
            get { return accounts; }
            set { accounts = value; }
        }

        public virtual void OnDelete()
        {
        }

        public virtual void OnSave()
        {
        }

        /// <summary>
        /// Called after the contact was read from the store: the accounts get their contact back.
        /// </summary>
        public virtual void OnLoad()
        {
            foreach (LTAccount account in Accounts)
                account.Contact = this;
        }

        public virtual void ResetSecurity()
        {
        }

        public virtual bool IsBankTransactionAvailable(LTTransactionDefinition tDef)
        {
            foreach (LTAccount account in Accounts)
                if (account.IsTransactionAvailable(tDef))
                    return true;
            return false;
        }

        public virtual string GetRealBankCode()
        {
            return BankCode;
        }

        /// <summary>
        /// The contact as XML, the way the contact store keeps it.
        /// </summary>
        public virtual XmlNode GetXML()
        {
            XmlSerializer serializer = new XmlSerializer(GetType());
            XmlDocument doc = new XmlDocument();
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, this);
                doc.LoadXml(writer.ToString());
            }
            return doc.DocumentElement;
        }
    }

    /// <summary>
    /// One account of a contact.
    /// </summary>
    public partial class LTAccount
    {
        public string BankCode { get; set; }
        public string Kontonummer { get; set; }
        public LTAccountType AccountType { get; set; }

        [XmlIgnore]
        public LTContact Contact { get; set; }

        public virtual bool IsTransactionAvailable(LTTransactionDefinition tDef)
        {
            return false;
        }

        public virtual Hashtable GetTransactionParameters(LTTransactionDefinition tDef)
        {
            return new Hashtable();
        }

        public virtual LTAccountsListInfo GetAccountsListInfo()
        {
            LTAccountsListInfo info = new LTAccountsListInfo();
            info.BLZ = BankCode;
            info.HauptBLZ = BankCode;
            info.Kontonummer = Kontonummer;
            info.Kontotyp = AccountType;
            return info;
        }

        public virtual string GetRealBankCode()
        {
            return BankCode;
        }
    }

    public partial class LTTransactionDefinition
    {
        public LTTransactionDefinition()
        {
        }

        public LTTransactionDefinition(LTTransactionType type)
        {
            Type = type;
        }

        public LTTransactionType Type { get; set; }
    }

    public partial class LTAccountsListInfo
    {
        public string Benutzerkennung;
        public string BLZ;
        public string HauptBLZ;
        public string Inhaber;
        public string Inhaber2;
        public string Kontonummer;
        public string KundenID;
        public string Laenderkennzeichen;
        public string Medium;
        public string Produktbezeichnung;
        public string Waehrung;
        public int OnlineZeitraum;
        public string Zugangsart;
        public LTAccountType Kontotyp;
    }
}
