namespace VELSAFEN.Web.Scraper
{
    /// <summary>
    /// The scrapers' acknowledgement resources: segment type suffixes (BACWebScraper.Acknowledgement
    /// puts "HI" in front), return codes and texts.
    /// </summary>
    internal static class Resources
    {
        public const string Ackn_NoErrorsOccured = "RMS";
        public const string Ackn_NoDataFound = "RMS";
        public const string Resps_SuccessfulApplicationWithInformation = "Auftrag ausgeführt.";
        public const string EN0100 = "3010";
    }
}
