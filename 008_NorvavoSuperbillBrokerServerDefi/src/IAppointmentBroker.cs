using System;
using System.Collections;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Defines the broker for appointments, and patient and other calendar events.
    /// </summary>
    public interface IAppointmentBroker
    {
        /// <summary>
        /// Deletes an appointment.
        /// </summary>
        /// <param name="appointmentID">The id of the appointment to be deleted.</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        UpdateServiceResponse DeleteAppointment(int appointmentID);

        /// <summary>
        /// Deletes a recurring appointment.
        /// </summary>
        /// <param name="appointmentID">The id of the recurring appointment to be deleted.</param>
        /// <param name="startDateTable">A DataTable dictating the start dates from the list.  If the table contains only one row, with no date in it, all recurring appointments are deleted.</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        UpdateServiceResponse DeleteRecurringAppointment(int appointmentID, DataTable startDateTable);

        /// <summary>
        /// Creates a appointment detail containing default data.
        /// </summary>
        /// <param name="practiceID">The practice for which to create the appointment.  This is used to determine the timezone of the practice.</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        CreateServiceResponse CreateAppointmentDetail(int practiceID);

        /// <summary>
        /// Create a new appointment based on a recurring appointment.
        /// </summary>
        /// <param name="appointment">The data table containing the recurring appointment.</param>
        /// <param name="copyDocuments">true if batched documents should be copied.</param>
        /// <param name="checkForDocuments">If the results of the check for documents is important.</param>
        /// <param name="forceSaveWithOverbooking">Specifies whether the save should be completed despite overbooking conflicts</param>
        /// <param name="forceSaveWithTimeblockViolation">Specifies whether the save should be completed despite timeblock violations</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        UpdateServiceResponse CreateAppointmentBasedOnRecurringAppointment(DataTable appointment, bool copyDocuments, bool checkForDocuments, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DataTable clientDateTable);

        /// <summary>
        /// Creates an appointment reason detail.
        /// </summary>
        /// <param name="practiceID">The practice for which to create the appointment for.</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        CreateServiceResponse CreateAppointmentReasonDetail(int practiceID);

        /// <summary>
        /// Gets appointment summaries for a practice, over a timespan.
        /// </summary>
        /// <param name="practiceID">The id of the practice to which the summaries should apply.</param>
        /// <param name="startDate">The reference time for the beginning of the timespan.  The time component is assumed to be in the practice time zone.</param>
        /// <param name="endDate">The reference time for the end of the timespan.  The time component is assumed to be in the practice time zone.</param>
        /// <param name="sc">Any other criteria to use in searching appointments.</param>
        /// <param name="appointmentType">The type of appointment to get.</param>
        /// <returns>A response containing a list of appointment summaries.</returns>
        /// <remarks>
        /// The calendar will typically execute this method for each day, if a month view is displayed.  If
        /// the speed of retrieving these results becomes an problem, the dates can be batched in a data table,
        /// much as the GetAppointmentsByDate() method does.
        /// </remarks>
        QueryServiceResponse GetAppointmentSummary(int practiceID, DateTime startDate, DateTime endDate, SearchCriteria sc, string appointmentType);

        /// <summary>
        /// Gets appointment summaries for a practice, based on the choices in the calendar.
        /// </summary>
        /// <param name="practiceID">The id of the practice to which the summaries should apply.</param>
        /// <param name="appointmentResourceTypeID">The id of the appointment resource type to which the summaries should apply.</param>
        /// <param name="resourceID">The id of the resource to which the summaries should apply.</param>
        /// <param name="serviceLocationID">The id of the service location to which the summaries should apply.</param>
        /// <param name="dates">A DataTable version of a list of CalendarDates defining which calendar dates should be queried.</param>
        /// <param name="loadResources">True to load a collection of all appropriate resources in the second result set of the response.</param>
        /// <param name="defaultAllResources">True to only return appointments that have no assigned resources.</param>
        /// <param name="loadTimeblocks">True to load a collection of timeblocks associated with the appointments, in the result set.</param>
        /// <returns>A response containing a list of appointment summaries (result set one).</returns>
        /// <remarks>
        /// The DataTable identifies specific dates to be retrieved.  Each date is represented by one row.
        /// Each row is composed of two columns.  The first column ("StartDate", ObjectType.DateTime) is a DateTime
        /// which is the reference time for midnight on the requested date, which must be in practice time zone.
        /// The second column ("EndDate", ObjectType.DateTime) is a DateTime which is the reference time for the
        /// beginning of the next day, which must be in practice time zone.
        /// </remarks>
        QueryServiceResponse GetAppointmentsByDate(int practiceID, int appointmentResourceTypeID, int resourceID, int serviceLocationID, DataTable dates, bool loadResources, bool defaultAllResources, bool loadTimeblocks);

        /// <summary>
        /// Gets appointment detail for an appointment.
        /// </summary>
        /// <param name="appointmentID">The id of the appointment to get.</param>
        /// <param name="practiceID">The practice for which to create the appointment for.</param>
        /// <returns>A response containing the lead detail in result set 1 and the recurring appointment result set 2.</returns>
        QueryServiceResponse GetAppointmentDetail(int appointmentID, int practiceID);

        /// <summary>
        /// This will be used when they are adding an appointment to a template, that template was changed for a new one and the appointment had a appointment reason
        /// associated and the template fields need to be added to the appointment.
        /// </summary>
        /// <param name="appointments">The appointments whose encounter templates are requested.</param>
        /// <returns> A collection of encounter templates that were not found in the appointment reason that can be added to the appointment.</returns>
        QueryServiceResponse GetAppointmentEncounterTemplates(int[] appointments);

        /// <summary>
        /// Gets appointment reason summaries for a practice.
        /// </summary>
        /// <param name="practiceID">The id of the practice to which the summaries should apply.</param>
        /// <param name="sc">Any other criteria to use in searching appointment reasons.</param>
        /// <returns>A response containing a list of appointment reason summaries.</returns>
        QueryServiceResponse GetAppointmentReasonSummary(int practiceID, SearchCriteria sc);

        /// <summary>
        /// Gets data for an appointment reason.
        /// </summary>
        /// <param name="practiceID">The id of the practice with which the appointment reason should be associated.</param>
        /// <param name="appointmentReasonID">The unique appointment reason id for the appointment reason for which
        /// to get data.</param>
        /// <returns>An object containing data for an appointment reason.</returns>
        QueryServiceResponse GetAppointmentReasonDetail(int practiceID, int appointmentReasonID);

        /// <summary>
        /// Updates the appointment date.
        /// </summary>
        /// <param name="data">The data table containing the dates.</param>
        /// <param name="modifyTimeOnly">true if only the time should be modified.</param>
        /// <param name="forceSaveWithOverbooking">Specifies whether the save should be completed despite overbooking conflicts</param>
        /// <param name="forceSaveWithTimeblockViolation">Specifies whether the save should be completed despite timeblock violations</param>
        /// <returns>Service response</returns>
        UpdateServiceResponse UpdateAppointmentDate(DataTable data, bool modifyTimeOnly, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DataTable clientDateTable);

        /// <summary>
        /// Updates the status of an appointment
        /// </summary>
        /// <param name="appointmentID">the unique ID of the appointment to update</param>
        /// <param name="appointmentConfirmationStatusCode">the two-character abbreviation for the status of the appointment</param>
        /// <returns>Service response</returns>
        UpdateServiceResponse UpdateAppointmentStatus(int appointmentID, string appointmentConfirmationStatusCode);

        /// <summary>
        /// Adds an appointment based on data supplied in a recurring appointment detail structure.  Used, for
        /// example, to add an appointment from a recurring appointment to a specific date.
        /// </summary>
        /// <param name="data">The data to use in saving the new appointment.</param>
        /// <param name="copyDocuments">true if batched documents should be copied.</param>
        /// <param name="forceSaveWithOverbooking">Specifies whether the save should be completed despite overbooking conflicts</param>
        /// <param name="forceSaveWithTimeblockViolation">Specifies whether the save should be completed despite timeblock violations</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        UpdateServiceResponse AddAppointmentFromRecurringDetail(DataSet data, bool copyDocuments, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DataTable clientDateTable);

        /// <summary>
        /// Updates appointment detail.
        /// </summary>
        /// <param name="data">The data to be used in the update.</param>
        /// <param name="forceSaveWithOverbooking">Specifies whether the save should be completed despite overbooking conflicts</param>
        /// <param name="forceSaveWithTimeblockViolation">Specifies whether the save should be completed despite timeblock violations</param>
        /// <returns>Service response</returns>
        UpdateServiceResponse UpdateAppointmentDetail(DataSet data, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DataTable clientDateTable);

        /// <summary>
        /// Updates appointment reason detail.
        /// </summary>
        /// <param name="data">The data to be used in the update.</param>
        /// <returns>Service response</returns>
        UpdateServiceResponse UpdateAppointmentReasonDetail(DataSet data);

        /// <summary>
        /// Gets calendar options for the selected provider
        /// </summary>
        /// <param name="practiceID">The practice for which to create the appointment reason for.</param>
        /// <returns>A response containing a calendar options.</returns>
        QueryServiceResponse GetCalendarOptions(int practiceID);

        /// <summary>
        /// Updates the calendar options for the selected provider
        /// </summary>
        /// <param name="data">The data to be used in the update.</param>
        /// <returns>Service response</returns>
        UpdateServiceResponse UpdateCalendarOptions(DataSet data);

        /// <summary>
        /// Deletes an appointment reason.
        /// </summary>
        /// <param name="appointmentReasonID">The id of the appointment reason to be deleted.</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        UpdateServiceResponse DeleteAppointmentReason(int appointmentReasonID);

        /// <summary>
        /// Copy an appointment and batched documents
        /// </summary>
        /// <param name="appointment">The data table containing the user selected appointments to copy</param>
        /// <param name="copyDocuments">true if batched documents should be copied.</param>
        /// <param name="checkForDocuments">If the results of the check for documents is important.</param>
        /// <param name="forceSaveWithOverbooking">Specifies whether the save should be completed despite overbooking conflicts</param>
        /// <param name="forceSaveWithTimeblockViolation">Specifies whether the save should be completed despite timeblock violations</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        UpdateServiceResponse CopyAppointment(DataTable appointment, bool copyDocuments, bool checkForDocuments, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DataTable clientDateTable);

        /// <summary>
        /// Gets service locations associated with a practice.
        /// </summary>
        /// <param name="practiceID">The practice id for which to get the service locations.</param>
        /// <returns>Service locations associated with the practice.</returns>
        QueryServiceResponse GetServiceLocations(int practiceID);

        /// <summary>
        /// This method will ge the document in a particular format, based off a provider association.
        /// </summary>
        /// <param name="documentID">The document ID.</param>
        /// <returns>Service response</returns>
        QueryServiceResponse GetDocumentData(int documentID);

        /// <summary>
        /// Gets a collection of svgs for Printing
        /// </summary>
        /// <param name="documentId">The document ID.</param>
        /// <returns>Service response containing the encounter form images</returns>
        GenericResponse<System.Collections.Generic.ICollection<DTO.FormSvgPagesToPrint>> GetDocumentToPrint(int documentId);

        /// <summary>
        /// Gets a collection of svgs for Printing with the correct values in the DTO already.
        /// </summary>
        /// <param name="documentId">The document ID.</param>
        /// <param name="valuesToReplace">A collection of toHtml values from the printing form object.</param>
        /// <returns>Service response containing the encounter form images</returns>
        GenericResponse<System.Collections.Generic.ICollection<DTO.FormSvgPagesToPrint>> GetDocumentToPrintWithReplaceableValues(int documentId
            , System.Collections.Generic.IDictionary<string, string> valuesToReplace);

        /// <summary>
        /// This method gets the printing form objects for the selected encounters.
        /// </summary>
        /// <param name="selections">The selected encounters.</param>
        /// <returns>Service response containing the printing form objects.</returns>
        QueryServiceResponse GetPrintingFormDetails(IList selections);

        /// <summary>
        /// Returns distinct printing form details based on a batched documentBatchID
        /// </summary>
        /// <param name="documentBatchID">The batch ID.</param>
        /// <returns>Distinct printing form details.</returns>
        QueryServiceResponse GetDistinctPrintingFormsByBatch(int documentBatchID);

        /// <summary>
        /// This method gets the Doctors for a given practice where they don't have any Encounters with matching FormIds for a given Date.
        /// This is to support "PrintForms" for Doctors where they don't have an encounter yet
        /// </summary>
        /// <param name="parameter">VenueID, PracticeID, FormId, Date, SortColumn, SortDirection</param>
        /// <returns>Doctor List</returns>
        QueryServiceResponse GetProvidersWithoutEncounterForms(DataTable parameter);

        /// <summary>
        /// Appointment form and appointment data for batching
        /// </summary>
        /// <param name="parameters">The parameters for which the appointment documents are associated with.</param>
        /// <param name="clientTimezone">The timezone information for which local times reflect</param>
        /// <returns>A response containing the document batch id key generated.</returns>
        UpdateServiceResponse CreateAppointmentBatch(DataTable parameters, TimeZone clientTimezone);

        /// <summary>
        /// Uses the encounter template and the reason batch reference it as so
        /// </summary>
        /// <param name="encounterTemplates">The encounter templates ids</param>
        /// <returns>A response containing the document batch id key generated.</returns>
        UpdateServiceResponse CreateAppointmentBatchForTemplate(int[] encounterTemplates);

        /// <summary>
        /// Gets the batched appointment documents.
        /// </summary>
        /// <param name="documentBatchID">Document BatchID key reference.</param>
        /// <param name="practiceID">Provider practice id.</param>
        /// <returns>Document batch data</returns>
        QueryServiceResponse GetAppointmentDocumentsByBatch(int documentBatchID, int practiceID);

        /// <summary>
        /// In the rare case an encounter form has been created with a different timezone than the
        /// practice, we need to sort accordingly in the schedule tab
        /// </summary>
        /// <param name="documentBatchID">Document BatchID key reference.</param>
        /// <param name="practiceID">Provider practice id.</param>
        /// <param name="orderByColumn">The timezone-adjusted column on which to sort</param>
        QueryServiceResponse GetAppointmentDocumentsByBatch(int documentBatchID, int practiceID, string orderByColumn);

        /// <summary>
        /// Get the names of the distinct timeblocks, by provider, location and resource type
        /// </summary>
        /// <param name="practiceID">The practice for which to create the appointment for.</param>
        /// <param name="resourceID">The id of the resource.</param>
        /// <param name="appointmentResourceTypeID">The appointment resource type id</param>
        /// <returns>A response containing a list of timeblock names.</returns>
        QueryServiceResponse GetDistinctTimeblockNames(int practiceID, int resourceID, int appointmentResourceTypeID);

        /// <summary>
        /// Creates a timeblock detail containing default data.
        /// </summary>
        /// <param name="practiceID">The practice for which to create the timeblock.  This is used to determine the timezone of the practice.</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        CreateServiceResponse CreateTimeblockDetail(int practiceID);

        /// <summary>
        /// Gets timeblock detail for an timeblock.
        /// </summary>
        /// <param name="timeblockID">The id of the timeblock to get.</param>
        /// <param name="practiceID">The practice for which to get the timeblock for.</param>
        /// <returns>A response containing the timeblock detail in result set 1 and the recurring timeblock result set 2.</returns>
        QueryServiceResponse GetTimeblockDetail(int timeblockID, int practiceID);

        /// <summary>
        /// Gets timeblock summaries for a practice, based on the choices in the calendar.
        /// </summary>
        /// <param name="practiceID">The id of the practice to which the summaries should apply.</param>
        /// <param name="appointmentResourceTypeID">The id of the appointment resource type to which the summaries should apply.</param>
        /// <param name="resourceID">The id of the resource to which the summaries should apply.</param>
        /// <param name="dates">A DataTable version of a list of CalendarDates defining which calendar dates should be queried.</param>
        /// <param name="loadResources">True to load a collection of all appropriate resources in the second result set of the response.</param>
        /// <returns>A response containing a list of timeblock summaries (result set one).</returns>
        /// <remarks>
        /// The DataTable identifies specific dates to be retrieved.  Each date is represented by one row.
        /// Each row is composed of two columns.  The first column ("StartDate", ObjectType.DateTime) is a DateTime
        /// which is the reference time for midnight on the requested date, which must be in practice time zone.
        /// The second column ("EndDate", ObjectType.DateTime) is a DateTime which is the reference time for the
        /// beginning of the next day, which must be in practice time zone.
        /// </remarks>
        QueryServiceResponse GetTimeblocksByDate(int practiceID, int appointmentResourceTypeID, int resourceID, DataTable dates, bool loadResources);

        /// <summary>
        /// Updates timeblock detail.
        /// </summary>
        /// <param name="data">The data to be used in the update.</param>
        /// <param name="forceSaveWithOverbooking">Specifies whether the save should be completed despite overbooking conflicts</param>
        /// <returns>Service response</returns>
        UpdateServiceResponse UpdateTimeblockDetail(DataSet data, bool forceSaveWithOverbooking, DataTable clientDateTable);

        /// <summary>
        /// Deletes a timeblock
        /// </summary>
        /// <param name="timeblockID">The id of the timeblock to be deleted.</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        UpdateServiceResponse DeleteTimeblock(int timeblockID);

        /// <summary>
        /// Deletes a recurring timeblock
        /// </summary>
        /// <param name="timeblockID">The id of the recurring timeblock to be deleted.</param>
        /// <param name="startDateTable">A DataTable containing a startDateTime for each appointment to be deleted.</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        UpdateServiceResponse DeleteRecurringTimeblock(int timeblockID, DataTable startDateTable);

        /// <summary>
        /// Updates the timeblock date.
        /// </summary>
        /// <param name="data">The data table containing the dates.</param>
        /// <param name="modifyTimeOnly">true if only the time should be modified.</param>
        /// <param name="forceSaveWithOverbooking">Specifies whether the save should be completed despite overbooking conflicts</param>
        /// <returns>Service response</returns>
        UpdateServiceResponse UpdateTimeblockDate(DataTable data, bool modifyTimeOnly, bool forceSaveWithOverbooking, DataTable clientDateTable);

        /// <summary>
        /// Create a new timeblock based on a recurring timeblock.
        /// </summary>
        /// <param name="timeblock">The data table containing the recurring timeblock.</param>
        /// <param name="copyDocuments">true if batched documents should be copied.</param>
        /// <param name="checkForDocuments">If the results of the check for documents is important.</param>
        /// <param name="forceSaveWithOverbooking">Specifies whether the save should be completed despite overbooking conflicts</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        UpdateServiceResponse CreateTimeblockBasedOnRecurringAppointment(DataTable timeblock, bool copyDocuments, bool checkForDocuments, bool forceSaveWithOverbooking, DataTable clientDateTable);

        /// <summary>
        /// Copy an timeblock and batched documents
        /// </summary>
        /// <param name="timeblock">The data table containing the user selected timeblocks to copy</param>
        /// <param name="copyDocuments">true if batched documents should be copied.</param>
        /// <param name="checkForDocuments">If the results of the check for documents is important.</param>
        /// <param name="forceSaveWithOverbooking">Specifies whether the save should be completed despite overbooking conflicts</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        UpdateServiceResponse CopyTimeblock(DataTable timeblock, bool copyDocuments, bool checkForDocuments, bool forceSaveWithOverbooking, DataTable clientDateTable);

        /// <summary>
        /// Adds an timeblock based on data supplied in a recurring timeblock detail structure.  Used, for
        /// example, to add an timeblock from a recurring timeblock to a specific date.
        /// </summary>
        /// <param name="data">The data to use in saving the new timeblock.</param>
        /// <returns>A response indicating success or the error that occurred.</returns>
        UpdateServiceResponse AddTimeblockFromRecurringDetail(DataSet data, bool forceSaveWithOverbooking, DataTable clientDateTable);
    }
}
