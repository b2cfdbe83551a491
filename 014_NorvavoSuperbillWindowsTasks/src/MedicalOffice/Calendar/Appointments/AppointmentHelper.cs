/*
 * Validates recurrence rows for calendar appointments, moves an appointment's start onto the first
 * date its pattern allows, computes a series end date from an occurrence count, and builds an
 * English summary sentence. Each public entry point first runs GetRecurrenceErrors and, if any
 * error comes back, returns its fallback input instead of computing: the original start, the
 * original end, or an empty string. Otherwise it switches on the row's one-letter Type code and
 * hands off to a daily, weekly, monthly or yearly helper. The monthly and yearly helpers share
 * GetDayOfMonthByType to resolve rules such as the last weekday of a month. The working methods
 * are static and read DataRow columns directly, so the column names and code letters form the
 * contract with callers.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments
{
    /// <summary>
    /// Helper class that has identifiers used in the application when dealing with
    /// recurrences, as well as helper methods for manipulating recurrence data and calculations.
    /// </summary>
    public class AppointmentHelper
    {
        /// <summary>
        /// Recurrence type codes stored in the row's Type column. The same letters recur in other
        /// groups below (D is also a day kind, a monthly type, a yearly type and a range type), so
        /// a code only has meaning together with the column it was read from.
        /// </summary>
        public const string TypeDaily = "D";
        public const string TypeWeekly = "W";
        public const string TypeMonthly = "M";
        public const string TypeYearly = "Y";

        /// <summary>
        /// Ordinal codes for the week-of-month columns. The first four must stay numeric digits
        /// because GetDayOfWeekByTypeDay, GetDayOfWeekByTypeWeekday and
        /// GetDayOfWeekByTypeWeekendDay parse any code other than OrdinalLast with Convert.ToInt32
        /// and use the number as a count.
        /// </summary>
        public const string OrdinalFirst = "1";
        public const string OrdinalSecond = "2";
        public const string OrdinalThird = "3";
        public const string OrdinalForth = "4";
        public const string OrdinalLast = "L";
        /// <summary>
        /// Display words returned by GetOrdinalString for the codes above; they are spliced into
        /// summaries such as "the second Tuesday of every month".
        /// </summary>
        public const string OrdinalFirstString = "first";
        public const string OrdinalSecondString = "second";
        public const string OrdinalThirdString = "third";
        public const string OrdinalForthString = "forth";
        public const string OrdinalLastString = "last";

        /// <summary>
        /// Day codes for the type-of-day columns: three group codes (any day, any weekday, any
        /// weekend day) plus the seven weekdays, with Thursday as R and Saturday as A. The ten
        /// codes must stay distinct because GetDayString and GetDayOfMonthByType use them as switch
        /// case labels, and C# rejects duplicate labels.
        /// </summary>
        public const string DayDay = "D";
        public const string DayWeekday = "K";
        public const string DayWeekendDay = "E";
        public const string DaySunday = "S";
        public const string DayMonday = "M";
        public const string DayTuesday = "T";
        public const string DayWednesday = "W";
        public const string DayThursday = "R";
        public const string DayFriday = "F";
        public const string DaySaturday = "A";
        /// <summary>
        /// Words used by GetDayString for monthly and yearly summaries; GetWeeklyString takes its
        /// day names from DayOfWeek instead.
        /// </summary>
        public const string DayDayString = "day";
        public const string DayWeekdayString = "weekday";
        public const string DayWeekendDayString = "weekend day";
        public const string DaySundayString = "Sunday";
        public const string DayMondayString = "Monday";
        public const string DayTuesdayString = "Tuesday";
        public const string DayWednesdayString = "Wednesday";
        public const string DayThursdayString = "Thursday";
        public const string DayFridayString = "Friday";
        public const string DaySaturdayString = "Saturday";

        /// <summary>
        /// Daily sub-types from the DailyType column: every N days, with N in DailyNumDays, or
        /// every Monday to Friday.
        /// </summary>
        public const string DailyTypeEveryXDays = "X";
        public const string DailyTypeEveryWeekday = "W";

        /// <summary>
        /// Monthly sub-types: a fixed day number from MonthlyDayOfMonth, or an ordinal plus a day
        /// kind from MonthlyWeekTypeOfMonth and MonthlyTypeOfDay.
        /// </summary>
        public const string MonthlyTypeDayXOfMonth = "D";
        public const string MonthlyTypeDayTypeOfMonth = "T";

        /// <summary>
        /// Yearly sub-types: a month plus a day number, or a month plus an ordinal and a day kind;
        /// both read the month from YearlyMonth.
        /// </summary>
        public const string YearlyDayOfYear = "D";
        public const string YearlyTypeOfDay = "T";

        /// <summary>
        /// Range types: open-ended, stop after RangeEndOccurrences occurrences, or stop at
        /// RangeEndDate. Only the occurrence form makes GetEndDateFromOccurrences compute a new
        /// end.
        /// </summary>
        public const string RangeNoEndDate = "N";
        public const string RangeEndAfterOccurrences = "O";
        public const string RangeEndByDate = "D";

        // Max values to avoid overflow errors
        private const int _MaxWeeklyNumWeeks = 999;
        /// <summary>
        /// Upper bounds checked by GetRecurrenceErrors and quoted in its messages; the daily bound
        /// of 365 and the day-of-month bound of 31 are written inline there instead.
        /// </summary>
        private const int _MaxMonthlyNumMonths = 99;
        private const int _MaxRangeEndOccurrences = 999;



        /// <summary>
        /// Values match DateTime month numbers 1 to 12, so casting the integer YearlyMonth column
        /// to this enum and calling ToString gives the English month name for summaries, e.g. 3
        /// becomes March.
        /// </summary>
        public enum Month
        {
            January = 1,
            February = 2,
            March = 3,
            April = 4,
            May = 5,
            June = 6,
            July = 7,
            August = 8,
            September = 9,
            October = 10,
            November = 11,
            December = 12
        }

        private System.Globalization.CultureInfo _cultureInfo = new System.Globalization.CultureInfo("en-US");

        public AppointmentHelper()
        {
        }
        #region Public Methods

        /// <summary>
        /// Returns the first effective date of an appointment based on the recurrence pattern.
        /// </summary>
        /// <param name="startDate">Start date of the appointment.</param>
        /// <param name="recurrence">Recurrence row.</param>
        /// <returns>The first effective date of an appointment based on the recurrence pattern,
        /// if the start date does not have a valid recurrences then the appointment start is returned.</returns>
        public static DateTime GetStartDateFromRecurrence(DateTime startDate, DataRow recurrence)
        {
            // Validation runs first because the helpers below cast columns without checking for
            // DBNull; on any error the caller's start comes back unchanged, time of day included.
            if (GetRecurrenceErrors(recurrence, startDate).Count > 0)
            {
                return startDate;
            }

            // Drops the time of day so the helpers compare and return whole dates. For example, a
            // 9:30 start on a Saturday with an every-weekday rule comes back as midnight on the
            // following Monday. A Type code outside the four cases also leaves this midnight value
            // as the result.
            DateTime effectiveStart = new DateTime(startDate.Year, startDate.Month, startDate.Day);
            string type = (string)recurrence["Type"];
            switch (type)
            {
                case TypeDaily:
                    effectiveStart = GetDailyStart(recurrence, effectiveStart);
                    break;
                case TypeWeekly:
                    effectiveStart = GetWeeklyStart(recurrence, effectiveStart);
                    break;
                case TypeMonthly:
                    effectiveStart = GetMonthlyStart(recurrence, effectiveStart);
                    break;
                case TypeYearly:
                    effectiveStart = GetYearlyStart(recurrence, effectiveStart);
                    break;
            }
            return effectiveStart;
        }

        /// <summary>
        /// Creates the calculated recurrence end date based on the number of occurrence specified and recurrence parameters.
        /// </summary>
        /// <param name="startDate">Appointment start date.</param>
        /// <param name="currentEndDate">The original end date if the recurrence range is not set for EndAfterOcurrences or Invalid recurrence.</param>
        /// <param name="recurrence">Recurrence row.</param>
        /// <returns>The calculated recurrence end date based on the number of occurrence specified and recurrence parameters,
        /// or the end date if the recurrence range is not set for EndAfterOcurrences or Invalid recurrence.</returns>
        public static DateTime GetEndDateFromOccurrences(DateTime startDate, DateTime currentEndDate, DataRow recurrence)
        {
            // The end is only computed for valid rows whose range is stop-after-N; a null count or
            // any other range type returns currentEndDate untouched.
            if (GetRecurrenceErrors(recurrence, startDate).Count > 0 || recurrence["RangeEndOccurrences"] == DBNull.Value
                || (string)recurrence["RangeType"] != RangeEndAfterOccurrences)
            {
                return currentEndDate;
            }
            DateTime effectiveStart = startDate;
            // The count includes the first occurrence, so the helpers either step occurrences - 1
            // intervals from the start or count a matching start day as one hit; validation has
            // already bounded the count to 1 through the maximum.
            int occurrences = (int)recurrence["RangeEndOccurrences"];

            string type = (string)recurrence["Type"];
            // Starting from the given start means an unrecognised Type code returns the start
            // itself as the end.
            DateTime effectiveEnd = startDate;
            switch (type)
            {
                case TypeDaily:
                    effectiveEnd = GetDailyEnd(recurrence, occurrences, effectiveStart);
                    break;
                case TypeWeekly:
                    effectiveEnd = GetWeeklyEnd(recurrence, occurrences, effectiveStart);
                    break;
                case TypeMonthly:
                    effectiveEnd = GetMonthlyEnd(recurrence, occurrences, effectiveStart);
                    break;
                case TypeYearly:
                    effectiveEnd = GetYearlyEnd(recurrence, occurrences, effectiveStart);
                    break;
            }
            return effectiveEnd;
        }

        /// <summary>
        /// Generates a summary string for a recurring appointment.
        /// </summary>
        /// <param name="appointment">Appointment row.</param>
        /// <param name="recurrence">Recurrence row.</param>
        /// <returns>A string that describes a recurring appointment.</returns>
        public static string CreateRecurrenceString(DataRow appointment, DataRow recurrence)
        {
            // An invalid row yields an empty summary instead of a partial sentence.
            if (GetRecurrenceErrors(recurrence, (DateTime)appointment["StartDate"]).Count > 0)
            {
                return "";
            }
            string repeatString;
            DateTime start = (DateTime)appointment["StartDate"];
            DateTime end = (DateTime)appointment["EndDate"];
            // With no end date the range text comes from GetEffectiveDateRange. Any other range
            // type quotes RangeEndDate, giving "<start date> until <end date> from 9:00 AM to
            // 10:00 AM", with the short times taken from the appointment's start and end.
            if ((string)recurrence["RangeType"] == RangeNoEndDate)
            {
                repeatString = GetEffectiveDateRange(start, end);
            }
            else
            {
                repeatString = start.ToShortDateString() + " until " + ((DateTime)recurrence["RangeEndDate"]).ToShortDateString();
                repeatString =  string.Format(EffectiveRangeFormat, repeatString, start, end);
            }

            string type = (string)recurrence["Type"];
            string typeString = "";
            switch (type)
            {
                case TypeDaily:
                    typeString = GetDailyString(recurrence);
                    break;
                case TypeWeekly:
                    typeString = GetWeeklyString(recurrence);
                    break;
                case TypeMonthly:
                    typeString = GetMonthlyString(recurrence);
                    break;
                case TypeYearly:
                    typeString = GetYearlyString(recurrence);
                    break;
            }

            // For a weekly row the result reads like "Occurs every 2 weeks on Monday and Wednesday
            // effective ... ."; a Type code outside the four cases leaves the pattern wording
            // empty.
            return string.Format(OccursFormat, typeString, repeatString);
        }

        /// <summary>
        /// Builds a key for one occurrence from the appointment ID and the start's short date text
        /// in the current culture, e.g. ID 42 gives "42-" followed by that date. The time is not
        /// part of the key, so two starts of the same appointment on the same calendar day produce
        /// the same key.
        /// </summary>
        public static string CreateUniqueKey(int appointmentID, DateTime start)
        {
            return appointmentID.ToString() + "-" + start.ToShortDateString();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Produces the range text for open-ended series: one date with start and end times when
        /// both fall on the same day, otherwise a from/to pair that repeats each date with its
        /// short time.
        /// </summary>
        private static string GetEffectiveDateRange(DateTime start, DateTime end)
        {
            string effectiveDateRange = "";
            if (start.Date == end.Date)
            {
                // Example: a same-day appointment from 9:00 to 10:00 reads "<date> from 9:00 AM to
                // 10:00 AM", with times in the current culture's short-time format.
                effectiveDateRange = string.Format(EffectiveRangeFormat, start.ToShortDateString(), start, end);
            }
            else
            {
                effectiveDateRange = string.Format("from {0} {1:t} to {2} {3:t}", start.ToShortDateString(), start, end.ToShortDateString(), end);
            }

            return effectiveDateRange.ToString();
        }

        /// <summary>
        /// Perform validation of the recurrence and return a list of errors/invalid fields.
        /// </summary>
        /// <param name="recurrence">Recurrence row.</param>
        /// <returns>List of strings specifying the errors/invalid fields.</returns>
        public static List<string> GetRecurrenceErrors(DataRow recurrence, DateTime start)
        {
            // Errors accumulate instead of stopping at the first, so the caller sees every
            // problem; each public method treats a non-empty list as invalid. Columns are only
            // read when the branch needs them, and a Type or RangeType code outside the known
            // cases adds nothing.
            List<string> errors = new List<string>();

            switch ((string)recurrence["Type"])
            {
                case TypeDaily:
                    // Only the every-N-days form needs a count; the every-weekday form and any
                    // other DailyType code have nothing to check.
                    if ((string)recurrence["DailyType"] == DailyTypeEveryXDays)
                    {
                        if (recurrence["DailyNumDays"] == DBNull.Value)
                        {
                            errors.Add(_ValidationError_DailyEveryXDays);
                        }
                        else if ((int)recurrence["DailyNumDays"] < 1 || (int)recurrence["DailyNumDays"] > 365)
                        {
                            // Flag an error if # days is <1 or >365
                            errors.Add(_ValidationError_DailyEveryXDaysOutOfRange);
                        }
                    }
                    break;
                case TypeWeekly:
                    // Missing and out-of-range counts exclude each other, but the day-selection
                    // check below runs either way, so one row can report two weekly errors.
                    if (recurrence["WeeklyNumWeeks"] == DBNull.Value)
                    {
                        errors.Add(_ValidationError_WeeklyEveryXDays);
                    }
                    else if ((int)recurrence["WeeklyNumWeeks"] < 1 || (int)recurrence["WeeklyNumWeeks"] > _MaxWeeklyNumWeeks)
                    {
                        // Flag an error if # weeks is <1 or greater than Max
                        errors.Add(_ValidationError_WeeklyEveryXDaysOutOfRange);
                    }

                    // Index order follows DayOfWeek numbering, Sunday = 0 through Saturday = 6.
                    // GetWeeklyEnd and GetWeeklyStart rebuild the same layout and index it by
                    // (int)DayOfWeek, so the three orders must stay aligned.
                    bool[] days = new bool[7];
                    days[0] = (bool)recurrence["WeeklyOnSunday"];
                    days[1] = (bool)recurrence["WeeklyOnMonday"];
                    days[2] = (bool)recurrence["WeeklyOnTuesday"];
                    days[3] = (bool)recurrence["WeeklyOnWednesday"];
                    days[4] = (bool)recurrence["WeeklyOnThursday"];
                    days[5] = (bool)recurrence["WeeklyOnFriday"];
                    days[6] = (bool)recurrence["WeeklyOnSaturday"];
                    // At least one day must be selected: GetWeeklyStart looks for a selected day
                    // within a week, and GetWeeklyEnd only stops counting when it finds selected
                    // days.
                    if (!days[0] && !days[1] && !days[2] && !days[3] && !days[4] && !days[5] && !days[6])
                    {
                        errors.Add(_ValidationError_WeeklyDays);
                    }
                    break;
                case TypeMonthly:
                    if (recurrence["MonthlyNumMonths"] == DBNull.Value)
                    {
                        errors.Add(_ValidationError_MonthlyEveryXMonths);
                    }
                    else if ((int)recurrence["MonthlyNumMonths"] < 1 || (int)recurrence["MonthlyNumMonths"] > _MaxMonthlyNumMonths)
                    {
                        // Flag an error if # months is <1 or greater than Max
                        errors.Add(_ValidationError_MonthlyEveryXDaysOutOfRange);
                    }

                    // The day-number form needs MonthlyDayOfMonth in 1 to 31; 31 is accepted even
                    // for shorter months because GetMonthlyStart clamps it to the month's last day
                    // when building the date.
                    if ((string)recurrence["MonthlyType"] == MonthlyTypeDayXOfMonth)
                    {
                        if (recurrence["MonthlyDayOfMonth"] == DBNull.Value)
                        {
                            errors.Add(_ValidationError_MonthlyDayOfMonth);
                        }
                        else if ((int)recurrence["MonthlyDayOfMonth"] < 1 || (int)recurrence["MonthlyDayOfMonth"] > 31)
                        {
                            // Flag an error if day # is <1 or >31 
                            errors.Add(_ValidationError_MonthlyDayOfMonthOutOfRange);
                        }
                    }
                    else if ((string)recurrence["MonthlyType"] == MonthlyTypeDayTypeOfMonth)
                    {
                        // The type-of-day form only checks that both codes are present; their
                        // values are not compared against the known codes.
                        if (recurrence["MonthlyWeekTypeOfMonth"] == DBNull.Value || recurrence["MonthlyTypeOfDay"] == DBNull.Value)
                        {
                            errors.Add(_ValidationError_MonthlyTypeOfMonth);
                        }
                    }
                    break;
                case TypeYearly:
                    int yearlyMonth = -1;       // -1 Will indicate not set
                    if (recurrence["YearlyMonth"] == DBNull.Value)
                    {
                        errors.Add(_ValidationError_YearlyMonth);
                    }
                    else
                    {
                        yearlyMonth = (int)recurrence["YearlyMonth"];
                    }

                    // The fixed-day form needs YearlyDayOfMonth; the 1 to 31 check and the
                    // month-length check are separate, so a value such as 40 adds both errors.
                    if ((string)recurrence["YearlyType"] == YearlyDayOfYear)
                    {
                        if (recurrence["YearlyDayOfMonth"] == DBNull.Value)
                        {
                            errors.Add(_ValidationError_YearlyDayOfMonth);
                        }
                        else
                        {
                            if ((int)recurrence["YearlyDayOfMonth"] < 1 || (int)recurrence["YearlyDayOfMonth"] > 31)
                            {
                                // Flag an error if day # is <1 or >31 
                                errors.Add(_ValidationError_YearlyDayOfMonthDayOutOfRange);
                            }

                            // If the user selected Febraury as the month then a day > 28 could be entered
                            // so we need to validate that it is a valid date.
                            if (yearlyMonth > 0 && System.DateTime.DaysInMonth(start.Year, yearlyMonth) < (int)recurrence["YearlyDayOfMonth"])
                            {
                                // The check uses start.Year only, e.g. month 2 with day 29 passes
                                // when the start year is a leap year and fails otherwise. The
                                // yearlyMonth > 0 test skips it when the month was missing.
                                errors.Add(_ValidationError_YearlyDayOfMonthInvalid);
                            }
                        }
                    }
                    else if ((string)recurrence["YearlyType"] == YearlyTypeOfDay)
                    {
                        // Like the monthly form, the yearly type-of-day form only requires both
                        // codes to be present.
                        if (recurrence["YearlyDayTypeOfMonth"] == DBNull.Value || recurrence["YearlyTypeOfDay"] == DBNull.Value)
                        {
                            errors.Add(_ValidationError_YearlyTypeOfMonth);
                        }
                    }
                    break;
            }

            // Range checks: a stop-after-N count must lie between 1 and the maximum, a
            // stop-by-date range needs its date, and an open-ended range needs nothing.
            switch ((string)recurrence["RangeType"])
            {
                case RangeEndAfterOccurrences:
                    if (recurrence["RangeEndOccurrences"] == DBNull.Value)
                    {
                        errors.Add(_ValidationError_RangeOccurrences);
                    }
                    else if ((int)recurrence["RangeEndOccurrences"] < 1 || (int)recurrence["RangeEndOccurrences"] > _MaxRangeEndOccurrences)
                    {
                        errors.Add(_ValidationError_RangeOccurrencesOutOfRange);
                    }
                    break;
                case RangeEndByDate:
                    if (recurrence["RangeEndDate"] == DBNull.Value)
                    {
                        errors.Add(_ValidationError_RangeEndDate);
                    }
                    break;
            }

            // A present end date must fall strictly after the start, time of day included; the >=
            // test rejects an end equal to the start.
            if (((string)recurrence["RangeType"]).Equals(RangeEndByDate) && recurrence["RangeEndDate"] != DBNull.Value)
            {
                if (start >= Convert.ToDateTime(recurrence["RangeEndDate"]))
                {
                    errors.Add(_ValidationError_EndDate);
                }
            }

            return errors;
        }

        /// <summary>
        /// Maps an ordinal code to its word for summaries; an unrecognised code puts "unknown" in
        /// the sentence instead of throwing.
        /// </summary>
        private static string GetOrdinalString(string ordinal)
        {
            switch (ordinal)
            {
                case OrdinalFirst:
                    return OrdinalFirstString;
                case OrdinalSecond:
                    return OrdinalSecondString;
                case OrdinalThird:
                    return OrdinalThirdString;
                case OrdinalForth:
                    return OrdinalForthString;
                case OrdinalLast:
                    return OrdinalLastString;
            }
            return "unknown";
        }

        /// <summary>
        /// Maps any of the ten day codes to its display word, with "unknown" for anything else; the
        /// match is case-sensitive, unlike the ToUpper switches in the type helpers.
        /// </summary>
        private static string GetDayString(string day)
        {
            switch (day)
            {
                case DayDay:
                    return DayDayString;
                case DayWeekday:
                    return DayWeekdayString;
                case DayWeekendDay:
                    return DayWeekendDayString;
                case DaySunday:
                    return DaySundayString;
                case DayMonday:
                    return DayMondayString;
                case DayTuesday:
                    return DayTuesdayString;
                case DayWednesday:
                    return DayWednesdayString;
                case DayThursday:
                    return DayThursdayString;
                case DayFriday:
                    return DayFridayString;
                case DaySaturday:
                    return DaySaturdayString;
            }
            return "unknown";
        }

        /// <summary>
        /// Chooses the daily wording from DailyType; upper-casing lets a lower-case code match, and
        /// an unrecognised code yields an empty description.
        /// </summary>
        private static string GetDailyString(DataRow recurrence)
        {
            string returnValue = "";
            string type = (string)recurrence["DailyType"];
            switch (type.ToUpper())
            {
                case DailyTypeEveryXDays:
                    returnValue = GetDailyRecurrenceEveryXDaysString(recurrence);
                    break;
                case DailyTypeEveryWeekday:
                    returnValue = "every weekday";
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// A count of 1 reads "every day"; 3 reads "every 3 days".
        /// </summary>
        private static string GetDailyRecurrenceEveryXDaysString(DataRow recurrence)
        {
            int days = (int)recurrence["DailyNumDays"];
            if (days == 1)
            {
                return "every day";
            }
            return "every " + days.ToString() + " days";
        }

        /// <summary>
        /// A one-week interval reads "every " followed directly by the days, e.g. "every Monday"; a
        /// longer one adds "N weeks on ", e.g. "every 2 weeks on Monday and Wednesday".
        /// </summary>
        private static string GetWeeklyString(DataRow recurrence)
        {
            string weekdaysOnString = "";
            int weeks = (int)recurrence["WeeklyNumWeeks"];
            if (weeks == 1)
            {
                weekdaysOnString += "every ";
            }
            else
            {
                weekdaysOnString += "every " + weeks.ToString() + " weeks on ";
            }
            // Day names come from DayOfWeek.ToString, so they are the English identifiers in
            // Sunday-to-Saturday order whatever the culture.
            List<string> daysList = new List<string>();
            if ((bool)recurrence["WeeklyOnSunday"])
            {
                daysList.Add(System.DayOfWeek.Sunday.ToString());
            }
            if ((bool)recurrence["WeeklyOnMonday"])
            {
                daysList.Add(System.DayOfWeek.Monday.ToString());
            }
            if ((bool)recurrence["WeeklyOnTuesday"])
            {
                daysList.Add(System.DayOfWeek.Tuesday.ToString());
            }
            if ((bool)recurrence["WeeklyOnWednesday"])
            {
                daysList.Add(System.DayOfWeek.Wednesday.ToString());
            }
            if ((bool)recurrence["WeeklyOnThursday"])
            {
                daysList.Add(System.DayOfWeek.Thursday.ToString());
            }
            if ((bool)recurrence["WeeklyOnFriday"])
            {
                daysList.Add(System.DayOfWeek.Friday.ToString());
            }
            if ((bool)recurrence["WeeklyOnSaturday"])
            {
                daysList.Add(System.DayOfWeek.Saturday.ToString());
            }
            // Joins one day alone, two with "and", and three or more as a comma list with "and"
            // before the last, e.g. Monday, Wednesday and Friday become "Monday, Wednesday, and
            // Friday"; an empty list adds nothing.
            if (daysList.Count == 1)
            {
                weekdaysOnString += daysList[0];
            }
            else if (daysList.Count == 2)
            {
                weekdaysOnString += daysList[0] + " and " + daysList[1];
            }
            else
            {
                for (int i = 0; i < daysList.Count; i++)
                {
                    if (i != daysList.Count - 1)
                    {
                        weekdaysOnString += daysList[i] + ", ";
                    }
                    else
                    {
                        weekdaysOnString += "and " + daysList[i];
                    }
                }
            }
            return weekdaysOnString;
        }

        /// <summary>
        /// Chooses the monthly wording from MonthlyType after upper-casing; an unknown code gives
        /// an empty description.
        /// </summary>
        private static string GetMonthlyString(DataRow recurrence)
        {
            string returnValue = "";
            string monthlyType = (string)recurrence["MonthlyType"];
            switch (monthlyType.ToUpper())
            {
                case MonthlyTypeDayXOfMonth:
                    returnValue = GetMonthlyRecurrenceDayOfMonthString(recurrence);
                    break;
                case MonthlyTypeDayTypeOfMonth:
                    returnValue = GetMonthlyRecurrenceTypeOfDayString(recurrence);
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Reads "day 15 of every month" for an interval of 1, or "day 15 of every 3 months" for an
        /// interval of 3.
        /// </summary>
        private static string GetMonthlyRecurrenceDayOfMonthString(DataRow recurrence)
        {
            int numMonths = (int)recurrence["MonthlyNumMonths"];
            int day = (int)recurrence["MonthlyDayOfMonth"];
            if (numMonths == 1)
            {
                return "day " + day + " of every month";
            }
            else
            {
                return "day " + day + " of every " + numMonths.ToString() + " months";
            }
        }

        /// <summary>
        /// Convert.ToString turns the code columns into text, e.g. ordinal 2 with day T and an
        /// interval of 1 reads "the second Tuesday of every month".
        /// </summary>
        private static string GetMonthlyRecurrenceTypeOfDayString(DataRow recurrence)
        {
            int numMonths = (int)recurrence["MonthlyNumMonths"];
            string ordinal = Convert.ToString(recurrence["MonthlyWeekTypeOfMonth"]);
            string day = Convert.ToString(recurrence["MonthlyTypeOfDay"]);
            if (numMonths == 1)
            {
                return "the " + GetOrdinalString(ordinal) + " " + GetDayString(day) + " of every month";
            }
            else
            {
                return "the " + GetOrdinalString(ordinal) + " " + GetDayString(day) + " of every " + numMonths.ToString() + " months";
            }
        }

        /// <summary>
        /// Chooses the yearly wording from YearlyType after upper-casing; an unknown code gives an
        /// empty description.
        /// </summary>
        private static string GetYearlyString(DataRow recurrence)
        {
            string returnValue = "";
            string yearlyType = (string)recurrence["YearlyType"];
            switch (yearlyType.ToUpper())
            {
                case YearlyDayOfYear:
                    returnValue = GetYearlyRecurrenceDayOfMonthString(recurrence);
                    break;
                case YearlyTypeOfDay:
                    returnValue = GetYearlyRecurrenceTypeOfDayString(recurrence);
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Month 3 with day 15 reads "every March 15".
        /// </summary>
        private static string GetYearlyRecurrenceDayOfMonthString(DataRow recurrence)
        {
            Month month = (Month)recurrence["YearlyMonth"];
            int day = (int)recurrence["YearlyDayOfMonth"];

            return "every " + month.ToString() + " " + day.ToString();
        }

        /// <summary>
        /// Casts the code columns directly, e.g. ordinal L, day K and month 11 read "the last
        /// weekday of November".
        /// </summary>
        private static string GetYearlyRecurrenceTypeOfDayString(DataRow recurrence)
        {
            string ordinal = (string)recurrence["YearlyDayTypeOfMonth"];
            string day = (string)recurrence["YearlyTypeOfDay"];
            Month month = (Month)recurrence["YearlyMonth"];

            return "the " + GetOrdinalString(ordinal) + " " + GetDayString(day) + " of " + month.ToString();

        }

        /// <summary>
        /// Dispatches on DailyType; an unrecognised code returns the start itself as the end.
        /// </summary>
        private static DateTime GetDailyEnd(DataRow recurrence, int occurrences, DateTime start)
        {
            DateTime end = start;
            string dailyType = (string)recurrence["DailyType"];
            switch (dailyType.ToUpper())
            {
                case DailyTypeEveryXDays:
                    end = GetDailyRecurrenceEveryXDaysEnd(recurrence, occurrences, start);
                    break;
                case DailyTypeEveryWeekday:
                    end = GetDailyRecurrenceEveryWeekdayEnd(recurrence, occurrences, start);
                    break;
            }
            return end;
        }

        /// <summary>
        /// The first occurrence is the start, so N occurrences span N - 1 intervals, e.g. every 3
        /// days for 4 occurrences ends 9 days after the start.
        /// </summary>
        private static DateTime GetDailyRecurrenceEveryXDaysEnd(DataRow recurrence, int occurrences, DateTime start)
        {
            int numDays = (int)recurrence["DailyNumDays"];
            return start.AddDays(numDays * (occurrences - 1));
        }

        private static DateTime GetDailyRecurrenceEveryWeekdayEnd(DataRow recurrence, int occurrences, DateTime start)
        {
            // Every weekday is 5 occurrences per week, so we will add the weeks if the # of occurrences is
            // greater than 5.

            int weeksToAdd = occurrences / 5;
            int remainingOccurrences = occurrences % 5;

            // Full weeks are added and one day subtracted, so the loop below steps forward onto
            // the first day it tests. Example: a Monday start with 7 occurrences gives 1 week and
            // 2 left over; the date moves to the next Sunday, then steps to Monday and Tuesday,
            // ending on the second Tuesday.
            start = start.AddDays(7 * weeksToAdd).AddDays(-1);

            // Weekend days are stepped over without counting, so the loop stops on the weekday
            // that completes the remainder.
            while (remainingOccurrences > 0)
            {
                start = start.AddDays(1);
                if (start.DayOfWeek != System.DayOfWeek.Sunday && start.DayOfWeek != System.DayOfWeek.Saturday)
                {
                    remainingOccurrences--;
                }
            }
            return start;
        }

        /// <summary>
        /// Walks day by day, counting selected weekdays until the requested number is reached, and
        /// returns the date of the last one. Example: a Wednesday start, every 2 weeks on Monday
        /// and Wednesday, 3 occurrences: the start counts 1 and the walk reaches Sunday; one week
        /// is skipped; then Monday counts 2 and Wednesday counts 3, so the end is the Wednesday two
        /// weeks after the start.
        /// </summary>
        private static DateTime GetWeeklyEnd(DataRow recurrence, int occurrences, DateTime start)
        {
            int numWeeks = (int)recurrence["WeeklyNumWeeks"];
            bool[] days = new bool[7];
            days[0] = (bool)recurrence["WeeklyOnSunday"];
            days[1] = (bool)recurrence["WeeklyOnMonday"];
            days[2] = (bool)recurrence["WeeklyOnTuesday"];
            days[3] = (bool)recurrence["WeeklyOnWednesday"];
            days[4] = (bool)recurrence["WeeklyOnThursday"];
            days[5] = (bool)recurrence["WeeklyOnFriday"];
            days[6] = (bool)recurrence["WeeklyOnSaturday"];

            // Find the applicable dates/occurrences for remainder of the week to figure out the weekly end
            int lastOccurrence = 0;
            // The first pass covers only the start's own week, from its weekday to Saturday, so
            // selected days earlier in that week are not counted. The date advances after each day
            // except the one that reaches the count, so it stops on the final occurrence or, once
            // the week is used up, on the following Sunday.
            for (int i = (int)start.DayOfWeek; i < 7 && lastOccurrence < occurrences; i++)
            {
                if (days[i])
                {
                    lastOccurrence++;
                }
                if (lastOccurrence < occurrences)
                {
                    start = start.AddDays(1);
                }
            }

            // Find the next occurrence that matches the weekly pattern specified by recurrence
            if (lastOccurrence < occurrences)
            {
                // The walk already sits on the Sunday after the used-up week, so only numWeeks - 1
                // further weeks are skipped; with an interval of 1 nothing is skipped.
                start = start.AddDays(7 * (numWeeks - 1));
                while (lastOccurrence < occurrences)
                {
                    // Weeks 2-x, look for a date that matches the recurrence
                    for (int i = 0; i < 7 && lastOccurrence < occurrences; i++)
                    {
                        if (days[i])
                        {
                            lastOccurrence++;
                        }
                        if (lastOccurrence < occurrences)
                        {
                            start = start.AddDays(1);
                        }
                    }

                    // A full Sunday-to-Saturday pass leaves the date on the next Sunday, so the
                    // same numWeeks - 1 skip lands on the start of the next active week.
                    if (lastOccurrence < occurrences)
                    {
                        start = start.AddDays(7 * (numWeeks - 1));
                    }
                }
            }
            return start;
        }

        /// <summary>
        /// Adds MonthlyNumMonths months occurrences - 1 times, e.g. every 2 months for 4
        /// occurrences moves 6 months past the start.
        /// </summary>
        private static DateTime GetMonthlyEnd(DataRow recurrence, int occurrences, DateTime start)
        {
            DateTime end = start;
            string monthlyType = (string)recurrence["MonthlyType"];
            int months = (int)recurrence["MonthlyNumMonths"];
            switch (monthlyType.ToUpper())
            {
                case MonthlyTypeDayXOfMonth:
                    {
                        // AddMonths keeps the day number but moves it back to the last day when
                        // the target month is shorter, e.g. the 31st becomes the 30th.
                        end = start.AddMonths(months * (occurrences - 1));
                        break;
                    }
                case MonthlyTypeDayTypeOfMonth:
                    {
                        // The shifted date only selects the target month; GetDayOfMonthByType then
                        // replaces its day using the ordinal and day-kind rule, and for a
                        // recognised day code the result has no time of day.
                        end = start.AddMonths(months * (occurrences - 1));
                        end = GetDayOfMonthByType(end,
                            (string)recurrence["MonthlyWeekTypeOfMonth"],
                            (string)recurrence["MonthlyTypeOfDay"]);
                        break;
                    }
            }
            return end;
        }

        /// <summary>
        /// Moves occurrences - 1 years on from the start and keeps the start's month, e.g. 5
        /// occurrences end 4 years later.
        /// </summary>
        private static DateTime GetYearlyEnd(DataRow recurrence, int occurrences, DateTime start)
        {
            DateTime end = start;
            string yearlyType = (string)recurrence["YearlyType"];
            switch (yearlyType.ToUpper())
            {
                case YearlyDayOfYear:
                    {
                        // AddYears turns February 29 into February 28 when the target year is not
                        // a leap year.
                        end = start.AddYears(occurrences - 1);
                        break;
                    }
                case YearlyTypeOfDay:
                    {
                        // As in the monthly case, the added years only pick the year and month;
                        // the day is recomputed by rule because, for instance, the third Monday
                        // falls on a different date each year.
                        end = start.AddYears(occurrences - 1);
                        end = GetDayOfMonthByType(end,
                            (string)recurrence["YearlyDayTypeOfMonth"],
                            (string)recurrence["YearlyTypeOfDay"]);
                        break;
                    }
            }
            return end;
        }

        /// <summary>
        /// Only the every-weekday form can move the start: a Saturday moves 2 days and a Sunday 1
        /// day, both onto the next Monday; every-N-days series start on the given date.
        /// </summary>
        private static DateTime GetDailyStart(DataRow recurrence, DateTime startDate)
        {
            DateTime effectiveStart = startDate;
            string dailyType = (string)recurrence["DailyType"];
            switch (dailyType.ToUpper())
            {
                case DailyTypeEveryWeekday:
                    // If only weekdays are booked then choose the next date that
                    // is not a weekend day
                    if (effectiveStart.DayOfWeek == System.DayOfWeek.Saturday)
                    {
                        effectiveStart = effectiveStart.AddDays(2);
                    }
                    else if (effectiveStart.DayOfWeek == System.DayOfWeek.Sunday)
                    {
                        effectiveStart = effectiveStart.AddDays(1);
                    }
                    break;
            }
            return effectiveStart;
        }

        /// <summary>
        /// Steps forward up to seven days until the date's weekday is selected, so the start
        /// becomes the first selected day on or after the given date; with no day selected it ends
        /// a week later.
        /// </summary>
        private static DateTime GetWeeklyStart(DataRow recurrence, DateTime startDate)
        {
            DateTime effectiveStart = startDate;
            bool[] days = new bool[7];
            days[0] = (bool)recurrence["WeeklyOnSunday"];
            days[1] = (bool)recurrence["WeeklyOnMonday"];
            days[2] = (bool)recurrence["WeeklyOnTuesday"];
            days[3] = (bool)recurrence["WeeklyOnWednesday"];
            days[4] = (bool)recurrence["WeeklyOnThursday"];
            days[5] = (bool)recurrence["WeeklyOnFriday"];
            days[6] = (bool)recurrence["WeeklyOnSaturday"];

            for (int i = 0; i < 7; i++)
            {
                // days is indexed by (int)DayOfWeek, matching the Sunday-first array layout.
                if (days[(int)effectiveStart.DayOfWeek])
                {
                    break;
                }
                effectiveStart = effectiveStart.AddDays(1);
            }
            return effectiveStart;
        }

        /// <summary>
        /// Moves the start onto the first date on or after it that fits the monthly rule; the hour,
        /// minute and second copied below are zero because GetStartDateFromRecurrence passes a date
        /// with the time removed.
        /// </summary>
        private static DateTime GetMonthlyStart(DataRow recurrence, DateTime startDate)
        {
            DateTime effectiveStart = startDate;
            string monthlyType = (string)recurrence["MonthlyType"];
            switch (monthlyType.ToUpper())
            {
                case MonthlyTypeDayXOfMonth:
                    {
                        int dayOfMonth = (int)recurrence["MonthlyDayOfMonth"];
                        // If the chosen day has already passed this month, the series starts next
                        // month. When the date is built in the current month, a dayOfMonth larger
                        // than the month's length is moved back to the month's last day, since
                        // validation allows days up to 31.
                        if (effectiveStart.Day > dayOfMonth)
                        {
                            // Example: a start on the 20th with day 15 builds the 15th of this
                            // month, then moves to the 15th of next month; since the day is below
                            // the start's day, it always exists in the current month.
                            effectiveStart = new DateTime(effectiveStart.Year, effectiveStart.Month, dayOfMonth, effectiveStart.Hour, effectiveStart.Minute, effectiveStart.Second);
                            effectiveStart = effectiveStart.AddMonths(1);
                        }
                        else
                        {
                            // Example: a start on the 10th with day 31 in a 30-day month gives the
                            // 30th of that same month.
                            effectiveStart = new DateTime(effectiveStart.Year, effectiveStart.Month, Math.Min(dayOfMonth, DateTime.DaysInMonth(effectiveStart.Year, effectiveStart.Month)), effectiveStart.Hour, effectiveStart.Minute, effectiveStart.Second);
                        }
                        break;
                    }
                case MonthlyTypeDayTypeOfMonth:
                    {
                        string monthlyTypeOfMonth = (string)recurrence["MonthlyWeekTypeOfMonth"];
                        string monthlyDay = (string)recurrence["MonthlyTypeOfDay"];

                        // Resolves the rule in the start's month; if that date has passed, the
                        // rule is recomputed in the next month, since a day such as the second
                        // Tuesday falls on a different date there. An equal date leaves the start
                        // as it is.
                        DateTime dt = GetDayOfMonthByType(effectiveStart, monthlyTypeOfMonth, monthlyDay);
                        if (dt < effectiveStart)
                        {
                            // AddMonths here only picks the next month; the day it lands on is
                            // replaced by the recomputation.
                            effectiveStart = dt.AddMonths(1);
                            effectiveStart = GetDayOfMonthByType(effectiveStart, monthlyTypeOfMonth, monthlyDay);
                        }
                        else if (dt > effectiveStart)
                        {
                            effectiveStart = dt;
                        }
                        break;
                    }
                default:
                    break;
            }
            return effectiveStart;
        }

        /// <summary>
        /// Moves the start onto the first date on or after it that matches the yearly rule, with
        /// the month taken from YearlyMonth.
        /// </summary>
        private static DateTime GetYearlyStart(DataRow recurrence, DateTime startDate)
        {
            DateTime effectiveStart = startDate;
            DateTime startDateOfYear = effectiveStart;
            string yearlyType = (string)recurrence["YearlyType"];
            int yearlyMonth = (int)recurrence["YearlyMonth"];
            switch (yearlyType.ToUpper())
            {
                case YearlyDayOfYear:
                    {
                        int yearlyDay = (int)recurrence["YearlyDayOfMonth"];
                        // Builds the rule's date in the start's year; validation has checked that
                        // this day exists in that month and year. Comparing against the last
                        // second of that day keeps a start on the same day in this year.
                        startDateOfYear = new DateTime(effectiveStart.Year, yearlyMonth, yearlyDay);
                        startDateOfYear = startDateOfYear.AddDays(1).AddSeconds(-1);	// End of that day for comparison
                        if (effectiveStart > startDateOfYear)
                        {
                            effectiveStart = new DateTime(effectiveStart.Year, yearlyMonth, yearlyDay, effectiveStart.Hour, effectiveStart.Minute, effectiveStart.Second);
                            // Example: a start in July with a rule for March 15 becomes March 15
                            // of the next year.
                            effectiveStart = effectiveStart.AddYears(1);
                        }
                        else
                        {
                            effectiveStart = new DateTime(effectiveStart.Year, yearlyMonth, yearlyDay, effectiveStart.Hour, effectiveStart.Minute, effectiveStart.Second);
                        }
                        break;
                    }
                case YearlyTypeOfDay:
                    {
                        string yearlyTypeOfMonth = (string)recurrence["YearlyDayTypeOfMonth"];
                        string yearlyDay = (string)recurrence["YearlyTypeOfDay"];
                        // Resolves the rule in the rule's month of the start's year; if that date
                        // is already past, next year's month is resolved again, and an equal date
                        // keeps the start.
                        startDateOfYear = new DateTime(effectiveStart.Year, yearlyMonth, 1);
                        startDateOfYear = GetDayOfMonthByType(startDateOfYear, yearlyTypeOfMonth, yearlyDay);

                        if (startDateOfYear < effectiveStart)
                        {
                            // AddYears only selects next year's month; the day is then recomputed
                            // by rule.
                            effectiveStart = startDateOfYear.AddYears(1);
                            effectiveStart = GetDayOfMonthByType(effectiveStart, yearlyTypeOfMonth, yearlyDay);
                        }
                        else if (startDateOfYear > effectiveStart)
                        {
                            effectiveStart = startDateOfYear;
                        }
                        break;
                    }
                default:
                    break;
            }
            return effectiveStart;
        }

        /// <summary>
        /// Dispatches on the day kind: one named weekday, any day, any weekday or any weekend day.
        /// The helpers use only the year and month of the input, so any day in the target month
        /// works; an unrecognised day code returns the input unchanged.
        /// </summary>
        private static DateTime GetDayOfMonthByType(DateTime month, string typeOfMonth, string typeOfDay)
        {
            DateTime typeOfDate = month;
            switch (typeOfDay)
            {
                case DaySunday:
                case DayMonday:
                case DayTuesday:
                case DayWednesday:
                case DayThursday:
                case DayFriday:
                case DaySaturday:
                    typeOfDate = GetDayOfWeekByTypeDayOfWeek(month, typeOfMonth, typeOfDay);
                    break;
                case DayDay:
                    typeOfDate = GetDayOfWeekByTypeDay(month, typeOfMonth);
                    break;
                case DayWeekday:
                    typeOfDate = GetDayOfWeekByTypeWeekday(month, typeOfMonth);
                    break;
                case DayWeekendDay:
                    typeOfDate = GetDayOfWeekByTypeWeekendDay(month, typeOfMonth);
                    break;
            }
            return typeOfDate;
        }

        /// <summary>
        /// Finds the first date in the month on the requested weekday, then adds 0, 7, 14 or 21
        /// days for first to fourth, and an unknown ordinal keeps the first. For last it tries the
        /// fifth occurrence and falls back to the fourth, e.g. if the first Monday is the 2nd, the
        /// fifth is the 30th and is used when the month has at least 30 days.
        /// </summary>
        private static DateTime GetDayOfWeekByTypeDayOfWeek(DateTime month, string typeOfMonth, string typeOfDay)
        {
            DayOfWeek dotw = DayOfWeek.Sunday;
            DateTime dt;
            switch (typeOfDay)
            {
                case DaySunday:
                    dotw = DayOfWeek.Sunday;
                    break;
                case DayMonday:
                    dotw = DayOfWeek.Monday;
                    break;
                case DayTuesday:
                    dotw = DayOfWeek.Tuesday;
                    break;
                case DayWednesday:
                    dotw = DayOfWeek.Wednesday;
                    break;
                case DayThursday:
                    dotw = DayOfWeek.Thursday;
                    break;
                case DayFriday:
                    dotw = DayOfWeek.Friday;
                    break;
                case DaySaturday:
                    dotw = DayOfWeek.Saturday;
                    break;
            }

            dt = new DateTime(month.Year, month.Month, 1);
            // At most six steps are needed, since the first seven days of any month cover every
            // weekday.
            while (dt.DayOfWeek != dotw)
            {
                dt = dt.AddDays(1);
            }

            switch (typeOfMonth)
            {
                case OrdinalFirst:
                    break;
                case OrdinalSecond:
                    dt = dt.AddDays(7);
                    break;
                case OrdinalThird:
                    dt = dt.AddDays(14);
                    break;
                case OrdinalForth:
                    dt = dt.AddDays(21);
                    break;
                case OrdinalLast:
                    // Use the fifth occurrence if it is still in the same month,
                    // otherwise the fourth occurrence is the last one
                    if (dt.AddDays(28).Month == dt.Month)
                    {
                        dt = dt.AddDays(28);
                    }
                    else
                    {
                        dt = dt.AddDays(21);
                    }
                    break;
            }
            return dt;
        }

        /// <summary>
        /// For the any-day kind the ordinal is the day number itself: L gives the month's last day
        /// and 2 gives the 2nd.
        /// </summary>
        private static DateTime GetDayOfWeekByTypeDay(DateTime month, string typeOfMonth)
        {
            if (typeOfMonth == OrdinalLast)
            {
                return new DateTime(month.Year, month.Month, DateTime.DaysInMonth(month.Year, month.Month));
            }
            else
            {
                int day = Convert.ToInt32(typeOfMonth);
                return new DateTime(month.Year, month.Month, day);
            }
        }

        /// <summary>
        /// Counts weekdays forward from the 1st until the ordinal is reached, e.g. in a month
        /// starting on a Saturday the first weekday is Monday the 3rd. For last it walks back from
        /// the month's last day past any Saturday or Sunday.
        /// </summary>
        private static DateTime GetDayOfWeekByTypeWeekday(DateTime month, string typeOfMonth)
        {
            // Firts weekday of month
            DateTime dt = new DateTime(month.Year, month.Month, 1);
            if (typeOfMonth == OrdinalLast)
            {
                dt = new DateTime(month.Year, month.Month, DateTime.DaysInMonth(month.Year, month.Month));
                while (dt.DayOfWeek == System.DayOfWeek.Saturday || dt.DayOfWeek == System.DayOfWeek.Sunday)
                {
                    dt = dt.AddDays(-1);
                }
            }
            else
            {
                int ordinal = Convert.ToInt32(typeOfMonth);
                int occurrences = 0;
                while (occurrences < ordinal)
                {
                    if (dt.DayOfWeek != System.DayOfWeek.Saturday && dt.DayOfWeek != System.DayOfWeek.Sunday)
                    {
                        occurrences++;
                    }
                    // The date advances only while the count is short, so the loop stops on the
                    // matching day and not the day after it.
                    if (occurrences < ordinal)
                    {
                        dt = dt.AddDays(1);
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Same counting as the weekday version, with Saturday and Sunday as the counted days, e.g.
        /// in a month starting on a Wednesday the second weekend day is Sunday the 5th. For last it
        /// walks back from the month's end past Monday to Friday.
        /// </summary>
        private static DateTime GetDayOfWeekByTypeWeekendDay(DateTime month, string typeOfMonth)
        {
            DateTime dt = new DateTime(month.Year, month.Month, 1);
            if (typeOfMonth == OrdinalLast)
            {
                dt = new DateTime(month.Year, month.Month, DateTime.DaysInMonth(month.Year, month.Month));
                while (dt.DayOfWeek == System.DayOfWeek.Monday
                    || dt.DayOfWeek == System.DayOfWeek.Tuesday
                    || dt.DayOfWeek == System.DayOfWeek.Wednesday
                    || dt.DayOfWeek == System.DayOfWeek.Thursday
                    || dt.DayOfWeek == System.DayOfWeek.Friday
                    )
                {
                    dt = dt.AddDays(-1);
                }
            }
            else
            {
                int ordinal = Convert.ToInt32(typeOfMonth);
                int occurrences = 0;
                while (occurrences < ordinal)
                {
                    if (dt.DayOfWeek == System.DayOfWeek.Saturday || dt.DayOfWeek == System.DayOfWeek.Sunday)
                    {
                        occurrences++;
                    }
                    if (occurrences < ordinal)
                    {
                        dt = dt.AddDays(1);
                    }
                }
            }
            return dt;
        }
        #endregion

        #region Validation Error Messages
        /// <summary>
        /// Text of the entries GetRecurrenceErrors adds; each failed check adds exactly one of
        /// these strings.
        /// </summary>
        private const string _ValidationError_DailyEveryXDays = "When choosing daily recurrences you need to enter the number of days for the recurrence.";
        private const string _ValidationError_DailyEveryXDaysOutOfRange = "Number of days in the daily recurrence has to be between 1 and 365.";
        private const string _ValidationError_WeeklyEveryXDays = "When choosing weekly recurrences you need to enter the number of weeks for the recurrence.";
        /// <summary>
        /// These messages are static readonly, not const, because joining a string with an int
        /// constant is not a constant expression in C#; the text is built once at type
        /// initialization, so changing a maximum changes the message too.
        /// </summary>
        private static readonly string _ValidationError_WeeklyEveryXDaysOutOfRange = "Number of days in the weekly recurrence has to be between 1 and " + _MaxWeeklyNumWeeks + ".";
        private const string _ValidationError_WeeklyDays = "When choosing weekly recurrences you need to select at least one day for the recurrence.";
        private const string _ValidationError_MonthlyEveryXMonths = "When choosing monthly recurrences you need to enter the number of months for the recurrence.";
        private static readonly string _ValidationError_MonthlyEveryXDaysOutOfRange = "Number of months in the monthly recurrence has to be between 1 and " + _MaxMonthlyNumMonths + ".";
        private const string _ValidationError_MonthlyDayOfMonth = "When choosing monthly recurrences you need to enter the day of the month for the recurrence.";
        private const string _ValidationError_MonthlyDayOfMonthOutOfRange = "Day of month when choosing monthly recurrences has to be between 1 and 31.";
        private const string _ValidationError_MonthlyTypeOfMonth = "When choosing monthly recurrences you need to enter the type of day for the recurrence.";
        private const string _ValidationError_YearlyMonth = "When choosing yearly recurrences you need select a month for the recurrence.";
        private const string _ValidationError_YearlyDayOfMonth = "When choosing yearly recurrences you need select a day of month for the recurrence.";
        private const string _ValidationError_YearlyTypeOfMonth = "When choosing yearly recurrences you need to enter the type of day for the recurrence.";
        private const string _ValidationError_YearlyDayOfMonthDayOutOfRange = "Day of month when choosing yearly recurrences has to be between 1 and 31.";
        private const string _ValidationError_YearlyDayOfMonthInvalid = "Day of month when choosing yearly recurrences has to be a valid date.";
        private const string _ValidationError_RangeOccurrences = "You need to enter the number of occurrences.";
        private static readonly string _ValidationError_RangeOccurrencesOutOfRange = "Day of month when choosing yearly recurrences has to be between 1 and " + _MaxRangeEndOccurrences + ".";
        private const string _ValidationError_RangeEndDate = "You need to enter a valid range end date.";
        private const string _ValidationError_EndDate = "The recurrence end date has to be after the start date.";

        #endregion

        #region Display String Formats
        /// <summary>
        /// OccursFormat takes the pattern wording and the range text; EffectiveRangeFormat takes a
        /// date text plus the start and end, printed with the short-time specifier t in the current
        /// culture.
        /// </summary>
        private const string OccursFormat = "Occurs {0} effective {1}.";
        private const string EffectiveRangeFormat = "{0} from {1:t} to {2:t}";
        private const string EffectiveRangeFormatWithEndDateDifferent = "from {0} to {1}";
        #endregion
    }
}
