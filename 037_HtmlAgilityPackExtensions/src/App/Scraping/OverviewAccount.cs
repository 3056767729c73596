namespace App.Scraping {
    /// <summary>
    /// One account row of the ZalmeRo account overview, as page text: account number, bank code
    /// (BIC/BLZ), IBAN, account type, owner, balance and credit line.
    /// </summary>
    class OverviewAccount {
        private string accountNumber;
        private string bankCode;
        private string iban;
        public string Kontoart;
        public string Kontoinhaber;
        public string Saldo;
        public string Kreditlinie;
        public string GetAccountNumber() { return accountNumber; }
        public void SetAccountNumber(string value) { accountNumber = value; }
        public string GetBankCode() { return bankCode; }
        public void SetBankCode(string value) { bankCode = value; }
        public string GetIban() { return iban; }
        public void SetIban(string value) { iban = value; }
    }
}
