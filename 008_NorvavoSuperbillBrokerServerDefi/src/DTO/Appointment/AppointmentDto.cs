/*
 * Defines the read shape of an appointment: the main record plus nested lists of its reasons and
 * resources, an optional recurrence rule and the linked patient. The detail types repeat
 * AppointmentID and PracticeID, so each row can be matched to its parent appointment. Nullable
 * ints and bools mark values that may be absent. Non-nullable ones default to zero, false or
 * DateTime.MinValue when never set. None of the classes contain logic.
 */
using System;
using System.Collections.Generic;
using Norvavo.Superbill.BrokerServer.Definition.DTO.Patient;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    public class AppointmentDto
    {
        public int PracticeID { get; set; }
        public int AppointmentID { get; set; }
        /// <summary>
        /// PatientID and PatientCaseID are nullable, so an appointment can carry no patient or case
        /// id. The Patient reference may be null as well.
        /// </summary>
        public int? PatientID { get; set; }
        public int? PatientCaseID { get; set; }
        public string PatientCaseName { get; set; }
        public int ServiceLocationID { get; set; }
        public string ServiceLocationName { get; set; }
        public int PlaceOfServiceCode { get; set; }
        public int? InsurancePolicyAuthorizationID { get; set; }
        public string Subject { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string AppointmentType { get; set; }
        public string Notes { get; set; }
        public string AppointmentConfirmationStatusCode { get; set; }
        public bool AllDay { get; set; }
        public string AppointmentTypeDescription { get; set; }
        public string PatientPrefix { get; set; }
        public string PatientFirstName { get; set; }
        public string PatientMiddleName { get; set; }
        public string PatientLastName { get; set; }
        public string PatientSuffix { get; set; }
        public string AuthorizationNumber { get; set; }
        public string UniqueID { get; set; }
        public string TicketNumber { get; set; }
        public bool? IsRecurring { get; set; }
        public bool? Recurrence { get; set; }
        public bool? HasDefaultEncounterTemplate { get; set; }
        public string CreatedUser { get; set; }
        public string ModifiedUser { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        /// <summary>
        /// This class never creates the two lists, so they stay null until assigned. Readers should
        /// check for null before iterating.
        /// </summary>
        public IList<AppointmentDetailReasonDto> AppointmentDetailReasons { get; set; }
        public IList<AppointmentDetailResourceDto> AppointmentDetailResources { get; set; }
        /// <summary>
        /// Stays null unless set. IsRecurring and Recurrence are separate nullable flags, and
        /// nothing here keeps them in step with this object.
        /// </summary>
        public AppointmentRecurrenceDto AppointmentRecurrence { get; set; }
        public PatientDto Patient { get; set; }
        
    }

    /// <summary>
    /// One reason linked to an appointment. AppointmentToAppointmentReasonID identifies the link
    /// row and AppointmentReasonID the reason. PrimaryAppointment is nullable, so a missing flag
    /// reads as null rather than false.
    /// </summary>
    public class AppointmentDetailReasonDto
    {
        public int PracticeID { get; set; }
        public int AppointmentToAppointmentReasonID { get; set; }
        public int AppointmentID { get; set; }
        public int AppointmentReasonID { get; set; }
        public bool? PrimaryAppointment { get; set; }
        public string Name { get; set; }
        public int? DefaultDurationMinutes { get; set; }
        public int? DefaultColorCode { get; set; }
    }

    /// <summary>
    /// One resource linked to an appointment through AppointmentToResourceID. The Doctor fields are
    /// separate strings carried alongside Name, and none of them is required.
    /// </summary>
    public class AppointmentDetailResourceDto
    {
        public int PracticeID { get; set; }
        public int AppointmentToResourceID { get; set; }
        public int AppointmentID { get; set; }
        public int AppointmentResourceTypeID { get; set; }
        public int ResourceID { get; set; }
        public string Name { get; set; }
        public int? DefaultEncounterTemplateID { get; set; }
        public string DoctorFirstName { get; set; }
        public string DoctorLastName { get; set; }
        public string DoctorMiddleName { get; set; }
        public string DoctorNPI { get; set; }
    }

    /// <summary>
    /// Recurrence rule in string form. Every field except AppointmentID is a string or nullable, so
    /// any unused part of the rule can be left null. AppointmentRecurrenceInfo holds the same rule
    /// with single-character codes instead.
    /// </summary>
    public class AppointmentRecurrenceDto
    {
        public int AppointmentID { get; set; }
        public string Type { get; set; }
        public string DailyType { get; set; }
        public int? DailyNumDays { get; set; }
        public int? WeeklyNumWeeks { get; set; }
        public bool? WeeklyOnSunday { get; set; }
        public bool? WeeklyOnMonday { get; set; }
        public bool? WeeklyOnTuesday { get; set; }
        public bool? WeeklyOnWednesday { get; set; }
        public bool? WeeklyOnThursday { get; set; }
        public bool? WeeklyOnFriday { get; set; }
        public bool? WeeklyOnSaturday { get; set; }
        public string MonthlyType { get; set; }
        public int? MonthlyNumMonths { get; set; }
        public int? MonthlyDayOfMonth { get; set; }
        public string MonthlyWeekTypeOfMonth { get; set; }
        public string MonthlyTypeOfDay { get; set; }
        public string YearlyType { get; set; }
        public string YearlyDayTypeOfMonth { get; set; }
        public string YearlyTypeOfDay { get; set; }
        public int? YearlyMonth { get; set; }
        public int? YearlyDayOfMonth { get; set; }
        public string RangeType { get; set; }
        public int? RangeEndOccurrences { get; set; }
        public DateTime? RangeEndDate { get; set; }
        public DateTime? StartDate { get; set; }
    }
}
