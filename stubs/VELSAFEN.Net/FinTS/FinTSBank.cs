// Stand-in for VELSAFEN.Net's FinTS side (outside banking library, not on NuGet): contact
// authentication and synchronisation, and the order base, against a simulated bank whose users,
// accounts, turnovers, payees and securities come from a data file (path in the environment
// variable VELSAFEN_FINTS_BANK). Orders are checked against the user's PIN and the bank's BPD and
// kept in the bank's journal, where the list orders find them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace VELSAFEN.Net
{
    public partial interface IBACSecurity : IDisposable
    {
        int GetContactCapacity();
        IEnumerable<Security.Contact> Contacts();
    }

    /// <summary>PIN/TAN security of one contact: the PIN the user entered.</summary>
    public partial class BACSecurity : IBACSecurity
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public string getParameter(string id) { string v; return values.TryGetValue(id, out v) ? v : null; }
        public void setParameter(string id, string value) { values[id] = value; }
        public int GetContactCapacity() { return 0; }
        public IEnumerable<Security.Contact> Contacts() { return new Security.Contact[0]; }
        public void Dispose() { values.Clear(); }
    }

    public partial class BACSyncResult
    {
        public bool Success { get; set; }
        public string ErrorText { get; set; } = "";
        public string WarningText { get; set; } = "";
    }

    public partial class BACContact
    {
        public string Name { get; set; } = "";
        public string CustomerID { get; set; }
        public string UserIDName { get; set; }
        public string CustomerIDName { get; set; }
        public string CommunicationsAddress { get; set; }
        public string SecurityMediaID { get; set; }
        public string SecurityMediaDetailID { get; set; }
        public int HBCIVersion { get; set; }
        public List<string> AvailableSepaDescriptors { get; } = new List<string> { "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03", "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02" };

        /// <summary>Asks the PIN through the dialog data provider; null when the user cancels.</summary>
        public IBACSecurity AuthenticateUI()
        {
            List<BACSecurityField> fields = new List<BACSecurityField> { new BACSecurityField("PIN", "PIN", "PIN für " + UserID, 1, 20) };
            if (BACBanking.DialogDataProvider.QuerySecurityQuestion(IntPtr.Zero, this, fields) != BACDialogResults.OK)
                return null;
            BACSecurity security = new BACSecurity();
            security.setParameter("PIN", fields[0].Value.GetPlainString());
            return security;
        }

        /// <summary>Fetches the bank parameters and the user's accounts from the bank.</summary>
        public BACSyncResult Synchronize(IBACSecurity security)
        {
            BACSyncResult result = new BACSyncResult();
            XElement user;
            result.ErrorText = FinTSBank.Login(this, security, out user);
            if (user == null)
                return result;
            Accounts.Clear();
            foreach (XElement a in user.Elements("Account"))
            {
                BACAccount account = new BACAccount(this);
                account.AccountNumber = (string)a.Attribute("Number");
                account.SubAccountNumber = (string)a.Attribute("Sub") ?? "";
                account.BankCode = BankCode;
                account.CountryCode = "280";
                account.Currency = (string)a.Attribute("Currency") ?? "EUR";
                account.AcctName = (string)a.Attribute("Name");
                account.NameEins = (string)a.Attribute("Owner");
                account.IBAN = (string)a.Attribute("IBAN");
                account.BIC = (string)a.Attribute("BIC");
                account.CustomerID = CustomerID;
                Accounts.Add(account);
            }
            result.Success = true;
            return result;
        }

        /// <summary>Fetches the bank parameters (BPD) in an anonymous dialog, which needs no PIN.</summary>
        public BACSyncResult UpdateBankData()
        {
            string error = FinTSBank.AnonymousLogin(this);
            return new BACSyncResult { Success = error == "", ErrorText = error };
        }
    }

    public partial class BACAccount
    {
        public BACAccount() { }
        public BACAccount(BACContact contact) { Contact = contact; }

        public string NameEins { get; set; }
        public string BIC { get; set; }
        public string CustomerID { get; set; }
    }

    /// <summary>
    /// Base of the FinTS orders: Execute sends the order's segment to the bank of the account's
    /// contact and keeps the reply in LastMessage.
    /// </summary>
    public abstract partial class BACTransactionBase
    {
        protected BACTransactionBase(BACAccount account, string hbciCode)
        {
            Account = account;
            HBCICode = hbciCode;
        }

        public BACAccount Account { get; private set; }
        public string HBCICode { get; private set; }
        public BACMessage LastMessage { get; private set; }

        /// <summary>Puts the order's fields into the segment sent to the bank.</summary>
        protected virtual void Fill(BACSegment order) { }

        /// <summary>Reads the bank's answer to this order.</summary>
        protected virtual void Read(BACTransaction reply) { }

        /// <summary>The bank's check of the filled order against its data: "" when it takes it, else its
        /// return code and message ("9xxx text").</summary>
        protected virtual string Check(BACSegment order) { return ""; }

        public bool Execute(IBACSecurity security)
        {
            BACSegment order = new BACSegment(HBCICode, 1);
            order[BACDataElements.AccountNumber, 1] = Account.AccountNumber;
            order[BACDataElements.BankCode, 1] = Account.BankCode;
            Fill(order);
            LastMessage = new BACMessage();
            BACTransaction reply = LastMessage.AddTransaction(order);
            FinTSBank.Execute(Account, security, reply, Check);
            LastMessage.RenumberSegments();
            bool ok = LastMessage.Evaluate().GetStatusCode() < 9000;
            if (ok)
                Read(reply);
            return ok;
        }
    }

    /// <summary>Parameters of an order: the bank's BPD segment (HIxxxS).</summary>
    public abstract partial class BACOrderParameter
    {
        protected BACOrderParameter(BACSegment segment) { Segment = segment; }
        public BACSegment Segment { get; private set; }
    }

    /// <summary>The simulated bank: its data file and the journal of the orders it accepted.</summary>
    public static partial class FinTSBank
    {
        private static XDocument data;
        private static readonly List<BACSegment> journal = new List<BACSegment>();

        public static XDocument Data
        {
            get
            {
                if (data == null)
                    data = XDocument.Load(Environment.GetEnvironmentVariable("VELSAFEN_FINTS_BANK") ?? "FinTSBank.xml");
                return data;
            }
        }

        /// <summary>The orders the bank accepted, oldest first.</summary>
        public static IList<BACSegment> Journal { get { return journal; } }

        internal static string Login(BACContact contact, IBACSecurity security, out XElement user)
        {
            user = null;
            XElement bank = BankOf(contact.BankCode);
            if (bank == null)
                return "9010 Kreditinstitut " + contact.BankCode + " nicht erreichbar.";
            XElement u = bank.Elements("User").FirstOrDefault(x => (string)x.Attribute("ID") == contact.UserID);
            if (u == null || security == null || security.getParameter("PIN") != (string)u.Attribute("PIN"))
                return "9931 Anmeldename oder PIN ist falsch.";
            user = u;
            return AnonymousLogin(contact);
        }

        /// <summary>A dialog without user and PIN, as FinTS allows for fetching the bank parameters. Every dialog
        /// hands the bank parameters (BPD) to the client, which keeps them in the contact.</summary>
        internal static string AnonymousLogin(BACContact contact)
        {
            XElement bank = BankOf(contact.BankCode);
            if (bank == null)
                return "9010 Kreditinstitut " + contact.BankCode + " nicht erreichbar.";
            contact.BankData = new BACSegments();
            foreach (XElement order in bank.Element("Bpd").Elements("Order"))
            {
                BACSegment s = new BACSegment("HI" + ((string)order.Attribute("Code")).Substring(2) + "S", (int?)order.Attribute("Version") ?? 1);
                foreach (XAttribute a in order.Attributes().Where(a => a.Name != "Code" && a.Name != "Version"))
                    s[a.Name.LocalName, 1] = a.Value;
                // The entries of a list parameter (child elements, e.g. the providers of a top-up) go to groups 1, 2, ...
                foreach (var entry in order.Elements().Select((e, i) => new { e, i }))
                    foreach (XAttribute a in entry.e.Attributes())
                        s[a.Name.LocalName, entry.i + 1] = a.Value;
                contact.BankData.Add(s);
            }
            return "";
        }

        /// <summary>The data-file entry of an account the contact holds at its bank.</summary>
        internal static XElement AccountOf(BACAccount account)
        {
            XElement bank = BankOf(account.BankCode);
            return bank == null ? null : bank.Descendants("Account").FirstOrDefault(a => BACAccount.AreEqualAccountNumbers((string)a.Attribute("Number"), account.AccountNumber));
        }

        internal static void Execute(BACAccount account, IBACSecurity security, BACTransaction reply, Func<BACSegment, string> check)
        {
            XElement user;
            string error = account.Contact == null ? "9010 Kein Kontakt." : Login(account.Contact, security, out user);
            if (error == "" && account.FindOptimalBPDSegment(reply.OrderSegment.Type) == null)
                error = "9400 Geschäftsvorfall " + reply.OrderSegment.Type + " wird nicht unterstützt.";
            if (error == "")
                error = check(reply.OrderSegment);
            BACSegment ack = new BACSegment("HIRMS", 2);
            ack["Rueckmeldung", BACDataElementsTypes.ReturnCode] = error == "" ? "0020" : error.Substring(0, 4);
            ack["Rueckmeldung", BACDataElementsTypes.ReturnTextKeyOptional] = error == "" ? "Auftrag ausgeführt." : error.Substring(5);
            reply.Acknowledgement = ack;
            if (error == "")
                journal.Add(reply.OrderSegment);
        }

        internal static decimal Decimal(XAttribute a)
        {
            return a == null ? 0m : decimal.Parse(a.Value, CultureInfo.InvariantCulture);
        }
    }
}
namespace VELSAFEN.Net.Security
{
    /// <summary>A contact slot on a chip card.</summary>
    public partial class Contact
    {
        public string SecurityMediaID { get; set; }
        public string BankCode { get; set; }
        public bool IsEmpty() { return string.IsNullOrEmpty(BankCode); }
        public void Activate() { }
    }
}
namespace VELSAFEN.Net
{
    public static partial class FinTSBank
    {
        /// <summary>Writes the common fields of a payment order into its segment.</summary>
        internal static void Put(BACSegment order, BACAmount amount, string payeeAccount, string payeeBank, string payeeName, string purpose, DateTime date)
        {
            Put(order, 1, amount.Value, amount.Currency, payeeAccount, payeeBank, payeeName, purpose, date);
        }

        /// <summary>Writes one payment (group 1, 2, ...) of an order into its segment, dated when a date is given.</summary>
        internal static void Put(BACSegment order, int group, decimal amount, string currency, string payeeAccount, string payeeBank, string payeeName, string purpose, DateTime? date)
        {
            order["Betrag", group] = amount;
            order["Waehrung", group] = currency;
            order["Empfaengerkonto", group] = payeeAccount;
            order["Empfaengerbank", group] = payeeBank;
            order["Empfaengername", group] = payeeName;
            order["Verwendungszweck", group] = purpose;
            if (date.HasValue)
                order["Datum", group] = date.Value;
        }

        /// <summary>Gives an order the bank takes its id (a prefix and the journal's count) and returns it.</summary>
        internal static string NewOrderID(BACTransaction reply, string prefix)
        {
            string id = prefix + Journal.Count.ToString("D6");
            reply.OrderSegment["Auftragsidentifikation", 1] = id;
            return id;
        }

        /// <summary>Orders of one type that the bank holds for an account: the journal's, then the data file's
        /// (Order elements of the account), dated within the period.</summary>
        internal static List<BACSegment> Orders(BACAccount account, string type, DateTime from, DateTime to)
        {
            List<BACSegment> list = JournalOf(account).Where(s => s.Type == type).ToList();
            XElement acct = AccountOf(account);
            if (acct != null)
                foreach (XElement o in acct.Elements("Order").Where(o => (string)o.Attribute("Type") == type))
                {
                    BACSegment s = new BACSegment(type, 1);
                    foreach (XAttribute a in o.Attributes().Where(a => a.Name != "Type"))
                        s[a.Name.LocalName, 1] = a.Name == "Datum" ? (object)DateTime.Parse(a.Value, CultureInfo.InvariantCulture) : a.Name == "Betrag" ? (object)Decimal(a) : a.Value;
                    list.Add(s);
                }
            return list.Where(s => !(s["Datum", 1] is DateTime) || ((DateTime)s["Datum", 1] >= from.Date && (DateTime)s["Datum", 1] <= to)).ToList();
        }

        /// <summary>The orders the bank accepted for an account, oldest first.</summary>
        private static IEnumerable<BACSegment> JournalOf(BACAccount account)
        {
            return journal.Where(s => BACAccount.AreEqualAccountNumbers(Convert.ToString(s[BACDataElements.AccountNumber, 1]), account.AccountNumber));
        }

        internal static void ChangePIN(BACAccount account, string pin)
        {
            XElement user = UserOf(account);
            if (user != null && !string.IsNullOrEmpty(pin))
                user.SetAttributeValue("PIN", pin);
        }
    }
}
namespace VELSAFEN.Net
{
    public partial class BACSegment
    {
        /// <summary>Text element of the group found by FindDEGPos, by name and index.</summary>
        public string GetGDString(int degPos, string element, int index)
        {
            if (degPos < 0)
                throw new BACException("Data element group not found: " + element, null);
            return Convert.ToString(this[element, index], CultureInfo.InvariantCulture);
        }

        /// <summary>True when the group is missing or the element is not set.</summary>
        public bool IsGDNull(int degPos, string element, int index)
        {
            return degPos < 0 || this[element, index] == null;
        }
    }

    public partial class BACSegments
    {
        /// <summary>The bank parameter segment of a type with the highest version; null if none.</summary>
        public BACSegment FindBest(string type)
        {
            BACSegment best = null;
            foreach (BACSegment s in this)
                if (s.Type == type && (best == null || s.Version > best.Version))
                    best = s;
            return best;
        }
    }
}
