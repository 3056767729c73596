using System;
using System.Collections.Generic;

namespace Rendazo.LetsTrade.EPaymentAdapter
{
    /// <summary>
    /// New-contact logic for a payment service: one EUR payment account per login.
    /// </summary>
    public class LTEPaymentNewContact : LTNewContact
    {
        public String Kontonummer { get; set; }

        public LTEPaymentNewContact()
        {
            BankContactInformation = new List<LTBankContactInformation>();
        }

        public override bool PopulateNewContact()
        {
            return PopulateNewContact(BLZ);
        }

        public override bool PopulateNewContact(string sBLZ)
        {
            LTEPayment service = new EPaymentInfo().FindByBLZ(sBLZ);
            if (service == null)
                return false;
            this.BLZ = sBLZ;
            LTBankContactInformation bInfo = new LTBankContactInformation();
            bInfo.Parameter = service.Parameter;
            this.BankContactInformation.Add(bInfo);
            return true;
        }

        public override LTContact AccountSetup2(LTAccessType aType, string Kontonummer, string Kontoname, out string ResultText)
        {
            ResultText = "";

            LTEPaymentContact lc = new LTEPaymentContact();
            lc.AccessType = aType;
            lc.BankCode = this.BLZ;
            lc.Params = this.BankContactInformation[0].Parameter;
            lc.ContactID = lc.AccessType.ToString() + "_" + lc.BankCode + "_" + this.NCUserID;

            LTEPaymentAccount la = new LTEPaymentAccount();
            la.BankCode = this.BLZ;
            la.Kontonummer = String.IsNullOrEmpty(this.Kontonummer) ? this.NCUserID : this.Kontonummer;
            la.Currency = "EUR";
            la.Contact = lc;
            lc.Accounts.Add(la);

            return lc;
        }
    }

    /// <summary>
    /// Contact of a payment service: its login fields and its payment account.
    /// </summary>
    public class LTEPaymentContact : LTContact
    {
        public List<LTBankContactParam> Params { get; set; } = new List<LTBankContactParam>();

        public LTEPaymentContact()
        {
            ContactType = LTContactType.PayService;
        }

        public override void OnLoad()
        {
            foreach (LTAccount acc in Accounts)
                acc.Contact = this;
        }
    }

    /// <summary>
    /// Payment account of a payment service; the currency keys its vault entry.
    /// </summary>
    public class LTEPaymentAccount : LTAccount
    {
        public String Currency { get; set; }

        public LTEPaymentAccount()
        {
            AccountType = LTAccountType.EPayment;
        }
    }
}
