/*
 * Defines the messages that create, update and delete an appointment's recurrence rule.
 * AppointmentRecurrenceInfo holds the rule itself, using single-character codes for the rule type
 * and for its daily, weekly, monthly, yearly and range parts. UpsertAppointmentRecurrence wraps
 * the rule with a CustomerId, and the response hands back the appointment id.
 * DeleteAppointmentRecurrence names the rule only by customer and appointment id. Every ToString
 * yields a flat "Name{Field=value,...}" string.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    public class AppointmentRecurrenceInfo
    {
        public int AppointmentID { get; set; }
        /// <summary>
        /// Type is a plain char, so an unset value is the null character rather than null. The
        /// other codes are nullable chars.
        /// </summary>
        public char Type { get; set; }
        /// <summary>
        /// The seven weekday flags are nullable, so each day can be true, false or unset.
        /// </summary>
        public int? WeeklyNumWeeks { get; set; }
        public bool? WeeklyOnSunday { get; set; }
        public bool? WeeklyOnMonday { get; set; }
        public bool? WeeklyOnTuesday { get; set; }
        public bool? WeeklyOnWednesday { get; set; }
        public bool? WeeklyOnThursday { get; set; }
        public bool? WeeklyOnFriday { get; set; }
        public bool? WeeklyOnSaturday { get; set; }
        public char? DailyType { get; set; }
        public int? DailyNumDays { get; set; }
        public char? MonthlyType { get; set; }
        public int? MonthlyNumMonths { get; set; }
        public int? MonthlyDayOfMonth { get; set; }
        public char? MonthlyWeekTypeOfMonth { get; set; }
        public char? MonthlyTypeOfDay { get; set; }
        public char? YearlyType { get; set; }
        public char? YearlyDayTypeOfMonth { get; set; }
        public char? YearlyTypeOfDay { get; set; }
        public int? YearlyDayOfMonth { get; set; }
        public int? YearlyMonth { get; set; }
        public char? RangeType { get; set; }
        public int? RangeEndOccurrences { get; set; }
        /// <summary>
        /// RangeEndOccurrences and RangeEndDate are separate nullable fields, and nothing in this
        /// class checks which one goes with RangeType.
        /// </summary>
        public DateTime? RangeEndDate { get; set; }
        /// <summary>
        /// ModifiedDate and ModifiedUserID are not nullable, so unset values become
        /// DateTime.MinValue and 0.
        /// </summary>
        public DateTime ModifiedDate { get; set; }
        public int ModifiedUserID { get; set; }
        public DateTime? StartDate { get; set; }

        public override string ToString()
        {
            // Null values print as empty text, and char codes print as the character itself. For
            // example, AppointmentID 5, Type 'X', WeeklyNumWeeks 2, WeeklyOnSunday null and
            // WeeklyOnMonday true start as
            // "AppointmentRecurrenceInfo{AppointmentID=5,Type=X,WeeklyNumWeeks=2,WeeklyOnSunday=,WeeklyOnMonday=True,".
            return "AppointmentRecurrenceInfo{" +
                   "AppointmentID=" + AppointmentID + "," +
                   "Type=" + Type + "," +
                   "WeeklyNumWeeks=" + WeeklyNumWeeks + "," +
                   "WeeklyOnSunday=" + WeeklyOnSunday + "," +
                   "WeeklyOnMonday=" + WeeklyOnMonday + "," +
                   "WeeklyOnTuesday=" + WeeklyOnTuesday + "," +
                   "WeeklyOnWednesday=" + WeeklyOnWednesday + "," +
                   "WeeklyOnThursday=" + WeeklyOnThursday + "," +
                   "WeeklyOnFriday=" + WeeklyOnFriday + "," +
                   "WeeklyOnSaturday=" + WeeklyOnSaturday + "," +
                   "DailyType=" + DailyType + "," +
                   "DailyNumDays=" + DailyNumDays + "," +
                   "MonthlyType=" + MonthlyType + "," +
                   "MonthlyNumMonths=" + MonthlyNumMonths + "," +
                   "MonthlyDayOfMonth=" + MonthlyDayOfMonth + "," +
                   "MonthlyWeekTypeOfMonth=" + MonthlyWeekTypeOfMonth + "," +
                   "MonthlyTypeOfDay=" + MonthlyTypeOfDay + "," +
                   "YearlyType=" + YearlyType + "," +
                   "YearlyDayTypeOfMonth=" + YearlyDayTypeOfMonth + "," +
                   "YearlyTypeOfDay=" + YearlyTypeOfDay + "," +
                   "YearlyDayOfMonth=" + YearlyDayOfMonth + "," +
                   "YearlyMonth=" + YearlyMonth + "," +
                   "RangeType=" + RangeType + "," +
                   "RangeEndOccurrences=" + RangeEndOccurrences + "," +
                   "RangeEndDate=" + RangeEndDate + "," +
                   "ModifiedDate=" + ModifiedDate + "," +
                   "ModifiedUserID=" + ModifiedUserID + "," +
                   "StartDate=" + StartDate + "}";
        }
    }

    public class UpsertAppointmentRecurrence
    {
        public int CustomerId { get; set; }
        public AppointmentRecurrenceInfo AppointmentRecurrenceInfo { get; set; }

        public override string ToString()
        {
            // A null AppointmentRecurrenceInfo prints as an empty value, as in
            // "UpsertAppointmentRecurrence{CustomerId=3,AppointmentRecurrenceInfo=}".
            return "UpsertAppointmentRecurrence{" +
                   "CustomerId=" + CustomerId + "," +
                   "AppointmentRecurrenceInfo=" + AppointmentRecurrenceInfo + "}";
        }
    }

    public class UpsertAppointmentRecurrenceResponse
    {
        public int AppointmentId { get; set; }

        public override string ToString()
        {
            return "UpsertAppointmentRecurrenceResponse{" +
                   "AppointmentId=" + AppointmentId + "}";
        }
    }

    public class DeleteAppointmentRecurrence
    {
        public int CustomerId { get; set; }
        public int AppointmentId { get; set; }

        public override string ToString()
        {
            return "DeleteAppointmentRecurrence{" +
                   "CustomerId=" + CustomerId + "," +
                   "AppointmentId=" + AppointmentId + "}";
        }
    }
}
