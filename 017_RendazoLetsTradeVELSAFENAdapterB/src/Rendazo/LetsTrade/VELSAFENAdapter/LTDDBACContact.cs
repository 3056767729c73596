using System;
using System.Xml.Serialization;
using VELSAFEN.Net;

namespace Rendazo.LetsTrade.VELSAFENAdapter
{
    /// <summary>
    /// Contact of a bank reached through VELSAFEN.Net: the library's contact and the security of the
    /// current session.
    /// </summary>
    public class LTDDBACContact : LTContact
    {
        public class LTTransactionContact
        {
            public BACContact Contact;
            public IBACSecurity Security;
        }

        private LTTransactionContact transactionContact = new LTTransactionContact();

        public LTDDBACContact()
        {
            ContactType = LTContactType.VELSAFEN;
            transactionContact.Contact = new BACContact();
        }

        [XmlIgnore]
        public LTTransactionContact TransactionContact { get { return transactionContact; } }

        [XmlIgnore]
        public VELSAFENSecurityParameter SecurityParameter { get; set; }

        /// <summary>The user id at the bank: the contact's UserID, by which the store finds the contact again.</summary>
        public string Benutzerkennung { get { return UserID; } set { UserID = value; } }
        public string KundenID { get; set; }
        public string CountryCode { get; set; }

        /// <summary>The bank's address, the HBCI version and the security media (TAN medium and method) of the
        /// library's contact, kept with the contact for the next load.</summary>
        public string URL { get { return transactionContact.Contact.CommunicationsAddress; } set { transactionContact.Contact.CommunicationsAddress = value; } }
        public int HBCIVersion { get { return transactionContact.Contact.HBCIVersion; } set { transactionContact.Contact.HBCIVersion = value; } }
        public string SecurityMediaID { get { return transactionContact.Contact.SecurityMediaID; } set { transactionContact.Contact.SecurityMediaID = value; } }
        public string SecurityMediaDetailID { get { return transactionContact.Contact.SecurityMediaDetailID; } set { transactionContact.Contact.SecurityMediaDetailID = value; } }

        public override void OnLoad()
        {
            transactionContact.Contact.BankCode = BankCode;
            transactionContact.Contact.UserID = Benutzerkennung;
            transactionContact.Contact.CustomerID = KundenID;
            // The bank parameters are not stored with the contact: they come again from the bank.
            if (transactionContact.Contact.BankData.Count == 0)
                transactionContact.Contact.UpdateBankData();
            foreach (LTAccount acc in Accounts)
            {
                acc.Contact = this;
                LTDDBACAccount account = acc as LTDDBACAccount;
                if (account != null && account.Account == null)
                {
                    BACAccount bacAccount = new BACAccount(transactionContact.Contact);
                    bacAccount.AccountNumber = account.Kontonummer;
                    bacAccount.BankCode = account.BankCode;
                    bacAccount.Currency = account.Waehrung;
                    bacAccount.IBAN = account.IBAN;
                    bacAccount.BIC = account.BIC;
                    bacAccount.NameEins = account.Owner;
                    account.Account = bacAccount;
                    transactionContact.Contact.Accounts.Add(bacAccount);
                }
            }
        }

        public override void ResetSecurity()
        {
            if (transactionContact.Security != null)
                transactionContact.Security.Dispose();
            transactionContact.Security = null;
        }
    }

    /// <summary>
    /// Account of a VELSAFEN.Net contact; it offers the orders the bank's parameters name.
    /// </summary>
    public class LTDDBACAccount : LTAccount
    {
        private BACAccount account;

        /// <summary>
        /// The library's account; its IBAN, BIC and owner are kept with the contact for the next load.
        /// </summary>
        [XmlIgnore]
        public BACAccount Account
        {
            get { return account; }
            set
            {
                account = value;
                if (value != null)
                {
                    IBAN = value.IBAN;
                    BIC = value.BIC;
                    Owner = value.NameEins;
                }
            }
        }

        public string IBAN { get; set; }
        public string BIC { get; set; }
        public string Owner { get; set; }

        public string Waehrung { get; set; }
        public string Unterkontomerkmal { get; set; }
        public string CountryCode { get; set; }

        /// <summary>
        /// The bank's orders that the engine runs through this adapter's transactions (PIN change, message to the
        /// bank, EU and Euro STP transfer, payee accounts, scheduled transfers and their lists, portfolio,
        /// reclassification, TAN list, standing orders with their lists, changes and deletions, changes and
        /// deletions of scheduled transfers; balance, turnovers, statement, national, SEPA, batch and foreign
        /// transfers, debits, top-up, TAN list enable, block and display); the engine refuses the others.
        /// </summary>
        private static readonly string[] EngineOrders = { "HKPAE", "HKKDM", "HKESU", "HKSTP", "HKCUB", "HKTUB", "HKCSB", "HKWPD", "HKUMB", "HKTUE", "HKTAZ",
            "HKDAE", "HKDAB", "HKDAN", "HKDAL", "HKCDE", "HKCDB", "HKCDN", "HKCDL", "HKTUA", "HKTUL", "HKCSE", "HKCSA", "HKCSL",
            "HKSAL", "HKKAZ", "HKEKA", "HKUEB", "HKCCS", "HKCCM", "HKSUB", "HKAUB", "HKAOM", "HKCUM", "HKLAS", "HKSLA", "HKPPD", "HKTLF", "HKTSP", "HKTLA" };

        public override bool IsTransactionAvailable(LTTransactionDefinition tDef)
        {
            // The engine's name of the securities portfolio; the bank offers it as its portfolio order.
            if (tDef.Type == LTTransactionType.AccountPortfolioSet)
                return new BusinessTransactions.VELSAFENPortfList().GetParameter(this) != null;
            return Account != null && Array.IndexOf(EngineOrders, "HK" + tDef.Type) >= 0 && Account.FindOptimalBPDSegment("HK" + tDef.Type) != null;
        }
    }

    /// <summary>
    /// Builds the PIN a bank expects from the PIN the user entered and further parameters, e.g. a
    /// format ";%PIN%;Identifier;" whose parameter names are replaced by their values.
    /// </summary>
    public class VELSAFENSecurityParameter
    {
        private readonly string format;
        private readonly string separator;
        private readonly System.Collections.Generic.List<string[]> parameters = new System.Collections.Generic.List<string[]>();

        public VELSAFENSecurityParameter(string format, string separator)
        {
            this.format = format ?? "";
            this.separator = separator ?? "";
        }

        public void AddParameter(string name, string value)
        {
            parameters.Add(new[] { name ?? "", value ?? "" });
        }

        public string Get(string pin)
        {
            string result = format.Replace("%PIN%", pin);
            foreach (string[] p in parameters)
                result = p[0] == "" ? result + separator + p[1] : result.Replace(p[0], p[1]);
            return result;
        }
    }

    public class TanProvidedEventArgs : EventArgs
    {
        public string Tan { get; set; }
    }

    public class SecurityParameterEventArgs : EventArgs
    {
        public string Pin { get; set; }
    }

    public class InsertChipcardArgs : EventArgs
    {
        public string BankCode { get; set; }
        public string AccountNumber { get; set; }
        public bool Cancelled { get; set; }
    }
}
