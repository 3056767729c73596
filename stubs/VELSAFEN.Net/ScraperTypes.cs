// Stand-in for the VELSAFEN.Net members only the bank scrapers use (outside banking library, not
// on NuGet): the HKUPD segment name, the library's short date (yyyyMMdd) and the standing order
// cycles by FinTS time unit (unit, interval and day).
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

        /// <summary>The cycle of a time unit as the order gives it: the unit, then optionally the interval and
        /// the execution day, separated by ':' (M:1:15 every month on the 15th, W:2:5 every other Friday);
        /// interval and day left out are 1.</summary>
        public static PeriodicCycleParameters FindPeriodicByTimeUnit(string timeUnit)
        {
            string[] parts = (timeUnit ?? "").Split(':');
            int interval = 1, day = 1;
            if ((parts[0] != "M" && parts[0] != "W") || parts.Length > 3
                || (parts.Length > 1 && !int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out interval))
                || (parts.Length > 2 && !int.TryParse(parts[2], NumberStyles.None, CultureInfo.InvariantCulture, out day)))
                throw new BACException("Unknown time unit: " + timeUnit);
            return new PeriodicCycleParameters { TIMEUNIT = parts[0], MONTHSBETWEEN = interval, EXECUTIONDAY = day };
        }
    }
}
