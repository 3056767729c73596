using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Rendazo.LetsTrade.LetsTradeDB;

namespace Rendazo.LetsTrade
{
    /// <summary>
    /// The contacts of the user, kept in the technical DB under LTContactFile/LTContacts.
    /// </summary>
    public partial class LTContactStore
    {
        private static LTContactStore instance;
        private List<LTContact> contacts = new List<LTContact>();

        public static LTContactStore Instance
        {
            get
            {
                if (instance == null)
                    Initialize();
                return instance;
            }
        }

        /// <summary>
        /// A new store with the contacts of the technical DB.
        /// </summary>
        public static void Initialize()
        {
            LTContactStore store = new LTContactStore();
            store.LoadContacts();
            instance = store;
        }

        /// <summary>
        /// (Re)reads the contacts from the technical DB.
        /// </summary>
        public void LoadContacts()
        {
            List<LTContact> loaded = new List<LTContact>();
            XmlNode list = LTTechDB.Instance.XML.SelectSingleNode("/LTContactFile/LTContacts/ArrayOfLTContact");
            if (list != null)
            {
                using (StringReader reader = new StringReader(list.OuterXml))
                    loaded = (List<LTContact>)CreateSerializer().Deserialize(reader);
                foreach (LTContact contact in loaded)
                    contact.OnLoad();
            }
            contacts = loaded;
        }

        public List<LTContact> Contacts
        {
            get { return contacts; }
        }

        public LTContact GetContact(string contactID)
        {
            return contacts.Find(c => c.ContactID == contactID);
        }

        /// <summary>
        /// The contact and account a client's account key names: by contact id when given, else by bank code and
        /// account number; a depot request only matches depot accounts.
        /// </summary>
        public void GetContactAndAccount(LegacyAccountKey key, bool onlyContact, bool isDepot, LTTransactionType transactionType,
            out LTContact contact, out LTAccount account)
        {
            contact = null;
            account = null;
            foreach (LTContact candidate in contacts)
            {
                if (!string.IsNullOrEmpty(key.KontaktID) && candidate.ContactID != key.KontaktID)
                    continue;
                if (candidate.BankCode != key.BLZ && candidate.GetRealBankCode() != key.BLZ)
                    continue;
                LTAccount match = candidate.Accounts.FirstOrDefault(a => a.Kontonummer == key.Kontonummer
                    && (!isDepot || a.AccountType == LTAccountType.Wertpapierdepot || a.AccountType == LTAccountType.Depot));
                if (match == null && !onlyContact)
                    continue;
                contact = candidate;
                account = match;
                return;
            }
        }

        /// <summary>
        /// The contact of a user's access to a bank: same bank code and access, and the same user id or the account.
        /// </summary>
        public LTContact GetContact(string userID, string bankCode, string kontonummer, LTAccessType accessType)
        {
            return contacts.Find(c => c.BankCode == bankCode && c.AccessType == accessType
                && ((!string.IsNullOrEmpty(userID) && c.UserID == userID) || c.Accounts.Exists(a => a.Kontonummer == kontonummer)));
        }

        public void SaveContact(LTContact contact)
        {
            AddContact(contact);
        }

        public void AddContact(LTContact contact)
        {
            contacts.RemoveAll(c => c.ContactID == contact.ContactID);
            contacts.Add(contact);
            contact.OnSave();
            Save();
        }

        public void DeleteContact(LTContact contact)
        {
            contact.OnDelete();
            contacts.Remove(contact);
            Save();
        }

        /// <summary>
        /// Writes the contacts back into the technical DB and saves it.
        /// </summary>
        public void Save()
        {
            XmlDocument db = LTTechDB.Instance.XML;
            XmlNode parent = db.SelectSingleNode("/LTContactFile/LTContacts");
            XmlDocument list = new XmlDocument();
            using (StringWriter writer = new StringWriter())
            {
                CreateSerializer().Serialize(writer, contacts);
                list.LoadXml(writer.ToString());
            }
            parent.RemoveAll();
            parent.AppendChild(db.ImportNode(list.DocumentElement, true));
            LTTechDB.Instance.XML = db;
        }

        /// <summary>
        /// The contact classes of the adapters loaded now are written with xsi:type.
        /// </summary>
        private static XmlSerializer CreateSerializer()
        {
            List<Type> types = new List<Type>();
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] found;
                try { found = assembly.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { found = e.Types.Where(t => t != null).ToArray(); }
                types.AddRange(found.Where(t => !t.IsAbstract && t != typeof(LTContact) && (typeof(LTContact).IsAssignableFrom(t) || typeof(LTAccount).IsAssignableFrom(t) && t != typeof(LTAccount))));
            }
            return new XmlSerializer(typeof(List<LTContact>), types.ToArray());
        }
    }
}
