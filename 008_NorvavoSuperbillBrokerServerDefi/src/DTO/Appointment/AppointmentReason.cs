/*
 * Defines the request and response messages for creating, updating and deleting an appointment
 * reason, plus the AppointmentReason record they carry. Requests hold a CustomerId next to the
 * payload. Responses wrap a ResponseStatus, and the creation response also returns the new id.
 * Each ToString builds a flat "Name{Field=value,...}" string and nests the ToString of child
 * objects, so a null child or nullable value prints as an empty string.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    public class UpsertAppointmentReason
    {
        public int CustomerId { get; set; }
        public AppointmentReason AppointmentReason { get; set; }

        public override string ToString()
        {
            // Example: CustomerId 7 with a null reason gives
            // "UpsertAppointmentReason{CustomerId=7,AppointmentReason=}".
            return "UpsertAppointmentReason{" +
                   "CustomerId=" + CustomerId + "," +
                   "AppointmentReason=" + AppointmentReason + "}";
        }

    }

    public class CreateAppointmentReasonResponse
    {
        public int AppointmentReasonId { get; set; }
        public ResponseStatus ResponseStatus { get; set; }

        public override string ToString()
        {
            return "CreateAppointmentReasonResponse{" +
                   "AppointmentReasonId=" + AppointmentReasonId + "," +
                   "ResponseStatus=" + ResponseStatus + "}";
        }
    }

    public class AppointmentReasonResponse
    {
        public ResponseStatus ResponseStatus { get; set; }
        
        public override string ToString()
        {
            return "AppointmentReasonResponse{" +
                   "ResponseStatus=" + ResponseStatus + "}";
        }
    }

    public class AppointmentReason
    {
        /// <summary>
        /// The record carries both a Guid and an int id, and nothing here ties one to the other.
        /// </summary>
        public Guid AppointmentReasonGuid { get; set; }
        public int AppointmentReasonId { get; set; }
        public int PracticeId { get; set; }
        public string Name { get; set; }
        public int DefaultDurationMinutes { get; set; }
        public int? DefaultColorCode { get; set; }
        public string Description { get; set; }
        public DateTime? ModifiedDate { get; set; }

        public int? ModifiedBy { get; set; }

        public override string ToString()
        {
            // DefaultColorCode and ModifiedDate print as empty text when null. A set ModifiedDate
            // uses the current culture's date format.
            return "AppointmentReason{" +
                   "AppointmentReasonGuid=" + AppointmentReasonGuid + "," +
                   "AppointmentReasonId=" + AppointmentReasonId + "," +
                   "PracticeId=" + PracticeId + "," +
                   "Name=" + Name + "," +
                   "DefaultDurationMinutes=" + DefaultDurationMinutes + "," +
                   "DefaultColorCode=" + DefaultColorCode + "," +
                   "Description=" + Description + "," +
                   "ModifiedDate=" + ModifiedDate + "}";
        }
    }

    public class DeleteAppointmentReason
    {
        public int CustomerId { get; set; }
        public int AppointmentReasonId { get; set; }
        public int? ModifiedUserId { get; set; }

        public override string ToString()
        {
            return "DeleteAppointmentReason{" +
                "CustomerId=" + CustomerId + "," +
                "AppointmentReasonId=" + AppointmentReasonId +"}";
        }
    }
}
