// Stand-in for the VELSAFEN.Net members only the bank scrapers use (outside banking library, not
// on NuGet): the HKUPD segment name, the library's short date (yyyyMMdd) and the standing order
// cycles by FinTS time unit.
using System;
using System.Globalization;

namespace VELSAFEN.Net
{
    public partial class BACSegment
    {
        /// <summary>The type of a user parameter (account) segment a scraper builds.</summary>
        public const string HKUPD = "HKUPD";
    }

    /// <summary>A date as FinTS writes it: yyyyMMdd.</summary>
    public partial class ShortDate
    {
        private readonly DateTime date;

        public ShortDate(DateTime date) { this.date = date.Date; }

        public DateTime Date { get { return date; } }

        public static ShortDate Parse(string yyyyMMdd)
        {
            return new ShortDate(DateTime.ParseExact(yyyyMMdd.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture));
        }

        public static ShortDate CreateFromString(string yyyyMMdd)
        {
            return Parse(yyyyMMdd);
        }

        public override string ToString()
        {
            return date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A standing order's execution cycle: time unit (M monthly, W weekly), interval and day.</summary>
    public partial class PeriodicCycleParameters
    {
        public string TIMEUNIT;
        public int MONTHSBETWEEN;
        public int EXECUTIONDAY;

        public static PeriodicCycleParameters FindPeriodicByTimeUnit(string timeUnit)
        {
            if (timeUnit == "M")
                return new PeriodicCycleParameters { TIMEUNIT = "M", MONTHSBETWEEN = 1, EXECUTIONDAY = 1 };
            if (timeUnit == "W")
                return new PeriodicCycleParameters { TIMEUNIT = "W", MONTHSBETWEEN = 1, EXECUTIONDAY = 1 };
            throw new BACException("Unknown time unit: " + timeUnit);
        }
    }
}
