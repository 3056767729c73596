namespace App.Scraping {
    /// <summary>
    /// Holds text cells captured from a scraped row and turns them into typed values only when a
    /// property is read, so parse failures surface on read rather than on assignment.
    /// </summary>
    class ScrapedAccount {
        private System.DateTime timestamp;
        private string rawDate;
        private bool hasRawDate;
        public string DateText;
        public string Note;
        public string Reference;
        public string AmountText;
        public string SaldoText;
        /// <summary>
        /// Tries Utilities.ParseDate first; if DateText is null or that parse fails, DateTime.Parse
        /// with ZalmeRo.NumberCulture decides, and it throws on null or unparseable text.
        /// </summary>
        public System.DateTime Date { get {
            if (DateText != null) {
                System.Nullable<System.DateTime> parsed;
                parsed = VELSAFEN.Web.Scraper.Utilities.ParseDate(DateText);
                if (parsed.HasValue) {
                    return parsed.Value;
                }
            }
            return System.DateTime.Parse(DateText, VELSAFEN.Web.Scraper.ZalmeRo.NumberCulture);
        } }
        /// <summary>
        /// An empty value leaves all state unchanged; a parsed value sets timestamp and leaves
        /// RawDate untouched.
        /// </summary>
        public void set_Timestamp(string value) {
            if (value != "") {
                System.Nullable<System.DateTime> parsed;
                parsed = VELSAFEN.Web.Scraper.Utilities.ParseDate(value);
                if (parsed.HasValue) {
                    timestamp = parsed.Value;
                    return;
                } else {
                    // Takes characters 6–9, then 3–4, then 0–1, so text laid out as dd.mm.yyyy
                    // becomes yyyymmdd; input shorter than 10 characters makes Substring throw.
                    rawDate = value.Substring(6, 4) + value.Substring(3, 2) + value.Substring(0, 2);
                    hasRawDate = true;
                }
            }
        }
        /// <summary>
        /// Stays at default(DateTime) unless set_Timestamp parsed a value.
        /// </summary>
        public System.DateTime Timestamp { get {
            return timestamp;
        } }
        public string RawDate { get {
            return rawDate;
        } }
        public bool HasRawDate { get {
            return hasRawDate;
        } }
        public decimal Saldo {
            get {
                if (SaldoText != null) {
                    System.Nullable<decimal> parsed;
                    parsed = VELSAFEN.Web.Scraper.Utilities.ParseDecimal(SaldoText);
                    if (parsed.HasValue) {
                        return parsed.Value;
                    }
                }
                // Convert.ToDecimal uses the current culture here, and returns 0 when SaldoText is
                // null.
                return System.Convert.ToDecimal(SaldoText);
            }
        }
        public decimal Amount { get {
            if (AmountText != null) {
                System.Nullable<decimal> parsed;
                parsed = VELSAFEN.Web.Scraper.Utilities.ParseDecimal(AmountText);
                if (parsed.HasValue) {
                    return parsed.Value;
                }
            }
            // Same fallback as Saldo: null AmountText yields 0, unparseable text throws.
            return System.Convert.ToDecimal(AmountText);
        } }
        /// <summary>
        /// Fetched from the string table on every read.
        /// </summary>
        public string Label { get {
            return StringTable.StringTable.a3RKl4qgJG(39128);
        } }
    }
}
