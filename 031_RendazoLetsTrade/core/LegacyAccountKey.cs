namespace Rendazo.LetsTrade
{
    /// <summary>
    /// Identifies an account the way the clients name it (bank code, account number, access, contact) and carries
    /// the PIN and transaction of the current request.
    /// </summary>
    public partial class LegacyAccountKey
    {
        public LegacyAccountKey()
        {
        }

        public LegacyAccountKey(string blz, string kontonummer, LTAccessType accessType, string kontaktID, string unterkontomerkmal,
            string kontoname, string bezeichnung, string currency)
        {
            BLZ = blz;
            Kontonummer = kontonummer;
            AccessType = accessType;
            KontaktID = kontaktID;
            Unterkontomerkmal = unterkontomerkmal;
            Kontoname = kontoname;
            Bezeichnung = bezeichnung;
            Currency = currency;
        }

        public LTAccessType AccessType { get; set; }
        public string Bezeichnung { get; set; }
        public string BLZ { get; set; }
        public string Currency { get; set; }
        public string Kontoname { get; set; }
        public string Kontonummer { get; set; }
        public string Unterkontomerkmal { get; set; }
        public string KontaktID { get; set; }
        public string PIN { get; set; }
        public string TransactionID { get; set; }
    }
}
