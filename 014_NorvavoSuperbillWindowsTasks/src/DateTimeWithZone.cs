using System;

namespace Norvavo.Superbill.Windows.Tasks
{
    /// <summary>
    /// DateTime and TimeZone represented together as a single immutable value type.
    /// </summary>
    public struct DateTimeWithZone
    {
        private readonly DateTime utcDateTime;
        private readonly TimeZoneInfo timeZone;

        /// <summary>
        /// Initializes a new instance that corresponds to the specified local date/time and time zone.
        /// </summary>
        /// <param name="dateTime">The local date and time, whose <see cref="P:System.DateTime.Kind"/> is
        ///   <see cref="F:System.DateTimeKind.Unspecified"/>.</param>
        /// <param name="timeZone">The time zone that the new instance represents.</param>
        /// <exception cref="T:System.ArgumentException">The <paramref name="dateTime"/> is invalid.</exception>
        public DateTimeWithZone(DateTime dateTime, TimeZoneInfo timeZone)
        {
            // Kind is forced to Unspecified so that ConvertTimeToUtc reads the value as time in
            // the given zone, even if it came in as Utc or Local.
            var unspecifiedKindTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
            // Throws ArgumentException if the local time falls in a daylight-saving gap. An
            // ambiguous time is taken as standard time.
            utcDateTime = TimeZoneInfo.ConvertTimeToUtc(unspecifiedKindTime, timeZone);
            this.timeZone = timeZone;
        }


        /// <summary>
        /// Recover UTC date/time corresponding to this instance.  It is never ambugious or invalid.
        /// </summary>
        public DateTime UniversalTime 
        {
            get { return utcDateTime; }
        }

        /// <summary>
        /// Recover the timezone in which this instance was represented.
        /// </summary>
        public TimeZoneInfo TimeZone
        {
            get { return timeZone; }
        }

        /// <summary>
        /// Recover the local date/time represented by this instance.
        /// </summary>
        public DateTime LocalTime
        {
            get
            {
                // The local time is rebuilt from the stored UTC each time, so it never comes out
                // ambiguous.
                return TimeZoneInfo.ConvertTime(utcDateTime, timeZone);
            }
        }
    }
}
