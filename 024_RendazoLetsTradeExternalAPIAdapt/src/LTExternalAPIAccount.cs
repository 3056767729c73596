/*
 * Account belonging to an external payment API contact. It allows only balance and account-list
 * transactions, adds a fixed storage period for account lists, and describes itself to the
 * accounts list with fixed payment-service values. It also maps two symbolic bank codes to numeric
 * ones.
 */
using System;
using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.Datentresor;
using System.Collections;

namespace Rendazo.LetsTrade.ExternalAPIAdapter
{
    public class LTExternalAPIAccount : LTAccount
    {
        private String _Currency;
        private String _RegionCode;

        #region  Properties 
        public String Currency
        {
            get { return _Currency; }
            set { _Currency = value; }
        }

        public String RegionCode
        {
            get { return _RegionCode; }
            set { _RegionCode = value; }
        }
        #endregion

        /// <summary>
        /// Only Balances and Accounts are offered; every other transaction type reports
        /// unavailable.
        /// </summary>
        public override bool IsTransactionAvailable(LTTransactionDefinition tDef)
        {

            switch (tDef.Type)
            {
                case LTTransactionType.Balances:
                case LTTransactionType.Accounts:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only Accounts gets a parameter: Speicherzeitraum "720", the same period
        /// GetAccountsListInfo reports as OnlineZeitraum. Other types get an empty table.
        /// </summary>
        public override Hashtable GetTransactionParameters(LTTransactionDefinition tDef)
        {
            Hashtable paramHash = new Hashtable();

            switch (tDef.Type)
            {
                case LTTransactionType.Accounts:
                    paramHash.Add("Speicherzeitraum", "720");
                    break;
                default:
                    break;
            }
            return paramHash;
        }

        public override LTAccountsListInfo GetAccountsListInfo()
        {
            LTAccountsListInfo ali = new LTAccountsListInfo();

            // The account number also serves as user ID and customer ID, since these accounts have
            // no separate login or customer number.
            ali.Benutzerkennung = Kontonummer;
            ali.BLZ = BankCode;
            ali.HauptBLZ = BankCode;
            ali.Inhaber = "";
            ali.Inhaber2 = "";
            ali.Kontonummer = Kontonummer;
            ali.KundenID = Kontonummer;
            ali.Laenderkennzeichen = _RegionCode;
            ali.Medium = "";
            ali.Produktbezeichnung = "Zahlungsservice";


            // Currency, online period, access type and account type are fixed here rather than
            // read from the account's properties.
            ali.Waehrung = "EUR";
            ali.OnlineZeitraum = 720;
            ali.Zugangsart = "PayPalAPI";
            ali.Kontotyp = LTAccountType.Payment;


            return ali;
        }

        /// <summary>
        /// "ADAC" and "AMEX" map to fixed numeric bank codes; any other code, including null, is
        /// returned unchanged.
        /// </summary>
        public override string GetRealBankCode()
        {
            if (BankCode == "ADAC")
                return "10050000";
            else if (BankCode == "AMEX")
                return "51230500";
            else
                return BankCode;
        }

        public LTExternalAPIAccount()
        {
        }
    }
}
