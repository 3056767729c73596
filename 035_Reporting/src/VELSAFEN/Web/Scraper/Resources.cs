namespace VELSAFEN.Web.Scraper
{
    /// <summary>
    /// The scrapers' acknowledgement resources: segment types (BACWebScraper.Acknowledgement
    /// takes them as given), return codes and texts.
    /// </summary>
    internal static class Resources
    {
        public const string Ackn_NoErrorsOccured = "HIRMS";
        public const string Ackn_NoDataFound = "HIRMS";
        public const string Resps_SuccessfulApplicationWithInformation = "Auftrag ausgeführt.";
        public const string EN0100 = "3010";
    }
}
