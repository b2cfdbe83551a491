namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    using System;

    /// <summary>
    ///     Appointment DTO
    /// </summary>
    public class Appointment
    {
        /// <summary>
        ///     Gets/Sets AppointmentGuid
        /// </summary>
        public Guid? AppointmentGuid { get; set; }

        /// <summary>
        ///     Gets/Sets AppointmentId
        /// </summary>
        public int AppointmentID { get; set; }

        /// <summary>
        ///     Gets/Sets PatientId
        /// </summary>
        public int? PatientID { get; set; }

        /// <summary>
        ///     Gets/Sets PracticeId
        /// </summary>
        public int PracticeID { get; set; }

        /// <summary>
        ///     Gets/Sets ServiceLocationId
        /// </summary>
        public int? ServiceLocationID { get; set; }

        /// <summary>
        ///     Gets/Sets StartDate
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        ///     Gets/Sets EndDate
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        ///     Gets/Sets AppointmentType
        /// </summary>
        public string AppointmentType { get; set; }

        /// <summary>
        ///     Gets/Sets Subject
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        ///     Gets/Sets Notes
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        ///     Gets/Sets CreatedDate
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        ///     Gets/Sets CreatedUserID
        /// </summary>
        public int? CreatedUserID { get; set; }

        /// <summary>
        ///     Gets/Sets ModifiedDate
        /// </summary>
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        ///     Gets/Sets ModifiedUserId
        /// </summary>
        public int? ModifiedUserID { get; set; }

        /// <summary>
        ///     Gets/Sets AppointmentResourceTypeID
        /// </summary>
        public int AppointmentResourceTypeID { get; set; }

        /// <summary>
        ///     Gets/Sets AppointmentConfirmationStatusCode
        /// </summary>
        public char AppointmentConfirmationStatusCode { get; set; }

        /// <summary>
        ///     Gets/Sets AllDay
        /// </summary>
        public bool AllDay { get; set; }

        /// <summary>
        ///     Gets/Sets InsurancePolicyAuthorizationID
        /// </summary>
        public int? InsurancePolicyAuthorizationID { get; set; }

        /// <summary>
        ///     Gets/Sets PatientCaseID
        /// </summary>
        public int? PatientCaseID { get; set; }

        /// <summary>
        ///     Gets/Sets Recurrence
        /// </summary>
        public bool? Recurrence { get; set; }

        /// <summary>
        ///     Gets/Sets RecurrenceStartDate
        /// </summary>
        public DateTime? RecurrenceStartDate { get; set; }

        /// <summary>
        ///     Gets/Sets RangeEndDate
        /// </summary>
        public DateTime? RangeEndDate { get; set; }

        /// <summary>
        ///     Gets/Sets RangeType
        /// </summary>
        public char? RangeType { get; set; }

        /// <summary>
        ///     Overridden string conversion
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Every field is included, including free-text Notes and Subject, so anything logging
            // this string carries that text. AllDay is the only property left out. Nullable values
            // that are null print as nothing, for example ",PatientID=,". The DateTime values use
            // the current culture's default format, so the output varies by server locale.
            // AppointmentConfirmationStatusCode is a non-nullable char, and when unset it prints
            // the '\0' character rather than an empty string. The uneven indentation has no effect
            // on the concatenated result. Doubled braces at the start and end produce the literal
            // "{" and "}".
            return $"Appointment{{AppointmentGuid={AppointmentGuid}" +
                   $",AppointmentID={AppointmentID}" +
                   $",PatientID={PatientID}" +
                   $",PracticeID={PracticeID}" +
                   $",ServiceLocationID={ServiceLocationID}" +
                         $",StartDate={StartDate}" +
                         $",EndDate={EndDate}" +
                   $",AppointmentType={AppointmentType}" +
                   $",Subject={Subject}" +
                         $",Notes={Notes}" +
                   $",CreatedDate={CreatedDate}" +
                   $",CreatedUserID={CreatedUserID}" +
                         $",ModifiedDate={ModifiedDate}" +
                         $",ModifiedUserID={ModifiedUserID}" +
                   $",AppointmentResourceTypeID={AppointmentResourceTypeID}" +
                         $",AppointmentConfirmationStatusCode={AppointmentConfirmationStatusCode}" +
                   $",InsurancePolicyAuthorizationID={InsurancePolicyAuthorizationID}" +
                   $",PatientCaseID={PatientCaseID}" +
                   $",Recurrence={Recurrence}" +
                   $",RecurrenceStartDate={RecurrenceStartDate}" +
                   $",RangeEndDate={RangeEndDate}" +
                   $",RangeType={RangeType}" +
                   $"}}";
        }
    }
}
