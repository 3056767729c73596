using System;
using System.Collections.Generic;
using Rendazo.LetsTrade.LoyaltyProgramContracts;

namespace Rendazo.LetsTrade.BonusCardAdapter
{
    /// <summary>
    /// New-contact logic for a bonus programme: one point account per card.
    /// </summary>
    public class LTBonusCardNewContact : LTNewContact
    {
        public String Kontonummer { get; set; }

        public LTBonusCardNewContact()
        {
            BankContactInformation = new List<LTBankContactInformation>();
        }

        public override bool PopulateNewContact()
        {
            return PopulateNewContact(BLZ);
        }

        public override bool PopulateNewContact(string sBLZ)
        {
            LTBonuscard card = new BonuscardInfo().FindByBLZ(sBLZ);
            if (card == null)
                return false;
            this.BLZ = sBLZ;
            LTBankContactInformation bInfo = new LTBankContactInformation();
            bInfo.Parameter = card.Parameter;
            this.BankContactInformation.Add(bInfo);
            return true;
        }

        public override LTContact AccountSetup2(LTAccessType aType, string Kontonummer, string Kontoname, out string ResultText)
        {
            ResultText = "";

            LTBonusCardContact lc = new LTBonusCardContact();
            lc.AccessType = aType;
            lc.BankCode = this.BLZ;
            lc.Params = this.BankContactInformation[0].Parameter;
            lc.ContactID = lc.AccessType.ToString() + "_" + lc.BankCode + "_" + this.NCUserID;

            LTBonusCardAccount la = new LTBonusCardAccount();
            la.BankCode = this.BLZ;
            la.Kontonummer = String.IsNullOrEmpty(this.Kontonummer) ? this.NCUserID : this.Kontonummer;
            la.AccountType = LTAccountType.BonusCard;
            la.Contact = lc;
            lc.Accounts.Add(la);

            return lc;
        }
    }

    /// <summary>
    /// Contact of a bonus programme: the card's login fields and its point account.
    /// </summary>
    public class LTBonusCardContact : LTContact
    {
        public List<LTBankContactParam> Params { get; set; } = new List<LTBankContactParam>();

        public LTBonusCardContact()
        {
            ContactType = LTContactType.BonusCard;
        }

        public override void OnLoad()
        {
            foreach (LTAccount acc in Accounts)
                acc.Contact = this;
        }
    }
}
