/*
 * Gathers the data for a new external-API contact and turns it into a contact holding one payment
 * account. PopulateNewContact sets BLZ and appends a bank-contact entry whose parameter list comes
 * from the provider registered for that code. AccountSetup2 reads the first such entry, so
 * PopulateNewContact must run before it.
 */
using System;
using System.Collections.Generic;
using Rendazo.LetsTrade.Types;  

namespace Rendazo.LetsTrade.ExternalAPIAdapter
{
    #region LTExternalAPINewContact
    /// <summary>
    /// LTExternalAPINewContact
    /// </summary>
    public class LTExternalAPINewContact : LTNewContact
    {
        private String _Kontonummer = null;
        #region  Properties 
        public String Kontonummer
        {
            get { return _Kontonummer; }
            set { _Kontonummer = value; }
        }
        #endregion
        #region  Constructors 
        public LTExternalAPINewContact()
        {
            BankContactInformation = new List<LTBankContactInformation>();
        }
        #endregion
        /// <summary>
        /// Uses the BLZ already set on the object.
        /// </summary>
        public override bool PopulateNewContact()
        {
            return PopulateNewContact(BLZ);
        }

        public override bool PopulateNewContact(string sBLZ)
        {
            LTBankContactInformation bInfo = new LTBankContactInformation();
            bInfo.AccessType = LTAccessType.letsTradeExternalAPI;

            ExternalAPIInfo Info = new ExternalAPIInfo();
            this.BLZ = sBLZ;


            // A code with no registered provider makes FindByBLZ return null, and this line then
            // throws NullReferenceException. Each call gets a fresh provider, so the list is not
            // shared with earlier contacts.
            bInfo.Parameter = Info.FindByBLZ(sBLZ).Parameter;

            this.BankContactInformation.Add(bInfo);
            return true;
        }

        /// <summary>
        /// Builds the contact from the first bank-contact entry and the stored BLZ. ResultText is
        /// always empty.
        /// </summary>
        public override LTContact AccountSetup2(LTAccessType aType, string Kontonummer, string Kontoname, out string ResultText)
        {
            ResultText = "";

            LTExternalAPIContact lc = new LTExternalAPIContact();
            lc.AccessType = LTAccessType.letsTradeExternalAPI;
            lc.BankCode = this.BLZ;
            lc.Params = this.BankContactInformation[0].Parameter;

            ExternalAPIInfo Info = new ExternalAPIInfo();
            lc.TargetName = Info.FindByBLZ(this.BLZ).TargetName;

            // The ID is built as access type, bank code and user ID. For example, BLZ "01005000"
            // and NCUserID "u1" give "letsTradeExternalAPI_01005000_u1".
            lc.ContactID = lc.AccessType.ToString() + "_" + lc.BankCode + "_" + this.NCUserID;


            LTExternalAPIAccount la = new LTExternalAPIAccount();
            la.BankCode = this.BLZ;
            la.Kontonummer = this.Kontonummer;
            la.AccountType = LTAccountType.Payment;
            la.Contact = lc;
            // The account and the contact reference each other: the account's Contact points to
            // lc, and lc's list holds the account.
            lc.Accounts.Add(la);

            return lc;

        }
    }
    #endregion
}
