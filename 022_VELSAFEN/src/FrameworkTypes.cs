using System;
using System.Globalization;

namespace HbciErrors
{
    /// <summary>
    /// The business error (HBCI return code and text) that HtmlWebScraper and ZalmeRo throw; one of
    /// the names of TableErrors.RowTableException, which Connect and Execute turn into acknowledgements.
    /// </summary>
    internal class HbciException : TableErrors.RowTableException
    {
        public HbciException(string code, string text) : base(code, text) { }

        public HbciException(string code, string text, string detail) : base(code, text, detail) { }

        public string GetStatusCode() { return CurrentName(); }

        public string[,] GetResponse() { return Rows(); }
    }
}

namespace VELSAFEN.Web.Scraper
{
    /// <summary>
    /// The execution date of an HKDAE order (text yyyyMMdd): its day of month and weekday. A text
    /// that is no date cannot be checked and counts as unsupported.
    /// </summary>
    internal struct OrderDateSpec
    {
        private DateTime date;
        private bool valid;

        public static OrderDateSpec Parse(string text)
        {
            OrderDateSpec spec = new OrderDateSpec();
            spec.valid = DateTime.TryParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out spec.date);
            return spec;
        }

        public int Day { get { return date.Day; } }

        public DayOfWeek GetDayOfWeek() { return date.DayOfWeek; }

        public bool IsUnsupported() { return !valid; }
    }
}
