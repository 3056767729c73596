// Stand-in for VELSAFEN.Net's contact and account model (outside banking library, not on NuGet):
// the bank access of a user with its bank data (BPD), user data (UPD) and accounts.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace VELSAFEN.Net
{
    public partial class BACContact
    {
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();

        public BACContact()
        {
            Country = "DE";
            CountryCode = 280;
            BankData = new BACSegments();
            Accounts = new BACAccounts();
            AccountData = new BACAccountData(this);
        }

        public string UserID { get; set; }
        public string BankCode { get; set; }
        public string Country { get; set; }
        public int CountryCode { get; set; }
        public BACSegments BankData { get; set; }
        public BACAccountData AccountData { get; private set; }
        public BACAccounts Accounts { get; private set; }

        /// <summary>Named values of the contact (e.g. "TAN", "TAN.response"); null when unset.</summary>
        public string this[string name]
        {
            get { string v; return properties.TryGetValue(name, out v) ? v : null; }
            set { properties[name] = value; }
        }

        public void AddCustomAccount(BACAccount account)
        {
            Accounts.Add(account);
        }

        public void SetTwoStepTransactionStatusSegment(BACStatusSegment statusSegment)
        {
            AccountData.TwoStepTransactionStatusSegment = statusSegment;
        }

        /// <summary>The account an order names (account number and, where given, bank code);
        /// an order that names none runs on the first account.</summary>
        public BACAccount GetExecutingAccount(BACSegment order)
        {
            string number = Convert.ToString(order[BACDataElements.AccountNumber, 1]);
            string bankCode = Convert.ToString(order[BACDataElements.BankCode, 1]);
            if (string.IsNullOrEmpty(number))
                return Accounts.Count > 0 ? Accounts[0] : null;
            return Accounts.Find(a => BACAccount.AreEqualAccountNumbers(a.AccountNumber, number)
                && (string.IsNullOrEmpty(bankCode) || a.BankCode == bankCode));
        }
    }

    public partial class BACAccountData
    {
        private readonly BACContact contact;
        public BACAccountData(BACContact contact) { this.contact = contact; }

        /// <summary>The HIUPA segment of the user data.</summary>
        public BACSegment UserData { get; set; }
        public BACStatusSegment TwoStepTransactionStatusSegment { get; set; }

        /// <summary>Drops the user data and the accounts it described.</summary>
        public void Clear()
        {
            UserData = null;
            contact.Accounts.Clear();
        }
    }

    public partial class BACAccounts : List<BACAccount> { }

    public partial class BACAccount
    {
        public BACAccount(BACContact contact, BACSegment upd)
        {
            Contact = contact;
            UPD = upd;
            AccountNumber = Convert.ToString(upd[BACDataElements.AccountNumber, 1]);
            SubAccountNumber = Convert.ToString(upd[BACDataElements.SubAccountNumber, 1]);
            BankCode = (string)upd[BACDataElements.BankCode, 1] ?? contact.BankCode;
            CountryCode = (string)upd[BACDataElements.CountryCode, 1] ?? contact.CountryCode.ToString(CultureInfo.InvariantCulture);
            Currency = (string)upd[BACDataElements.Currency, 1] ?? "EUR";
            AcctName = (string)upd[BACDataElements.ProductName, 1];
            IBAN = (string)upd[BACDataElements.IBAN, 1];
        }

        public BACContact Contact { get; private set; }
        /// <summary>The HIUPD segment the account was made from.</summary>
        public BACSegment UPD { get; private set; }
        public string AccountNumber { get; set; }
        public string SubAccountNumber { get; set; }
        public string BankCode { get; set; }
        public string CountryCode { get; set; }
        public string Currency { get; set; }
        public string AcctName { get; set; }
        public string IBAN { get; set; }

        /// <summary>The contact's bank parameter segment for an order type (HKxxx -> HIxxxS),
        /// highest version first; null when the bank offers no such order.</summary>
        public BACSegment FindOptimalBPDSegment(string orderType)
        {
            if (orderType == null || orderType.Length < 3)
                return null;
            return Contact.BankData.FindBest("HI" + orderType.Substring(2) + "S");
        }

        /// <summary>Account numbers are equal when they are equal without leading zeros.</summary>
        public static bool AreEqualAccountNumbers(string a, string b)
        {
            if (a == null || b == null)
                return a == b;
            return a.Trim().TrimStart('0') == b.Trim().TrimStart('0');
        }
    }
}
