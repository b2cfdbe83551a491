// Stands in for the broker server's AppointmentBroker (serves IAppointmentBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO;
using System;
using System.Collections;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class AppointmentBroker : BrokerBase, IAppointmentBroker
    {
        public UpdateServiceResponse DeleteAppointment(int appointmentID) => throw NotYet();
        public UpdateServiceResponse DeleteRecurringAppointment(int appointmentID, DataTable startDateTable) => throw NotYet();
        public CreateServiceResponse CreateAppointmentDetail(int practiceID) => throw NotYet();
        public UpdateServiceResponse CreateAppointmentBasedOnRecurringAppointment(DataTable appointment, bool copyDocuments, bool checkForDocuments, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DataTable clientDateTable) => throw NotYet();
        public CreateServiceResponse CreateAppointmentReasonDetail(int practiceID) => throw NotYet();
        public QueryServiceResponse GetAppointmentSummary(int practiceID, DateTime startDate, DateTime endDate, SearchCriteria sc, string appointmentType) => throw NotYet();
        public QueryServiceResponse GetAppointmentsByDate(int practiceID, int appointmentResourceTypeID, int resourceID, int serviceLocationID, DataTable dates, bool loadResources, bool defaultAllResources, bool loadTimeblocks) => throw NotYet();
        public QueryServiceResponse GetAppointmentDetail(int appointmentID, int practiceID) => throw NotYet();
        public QueryServiceResponse GetAppointmentEncounterTemplates(int[] appointments) => throw Uncalled();
        public QueryServiceResponse GetAppointmentReasonSummary(int practiceID, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetAppointmentReasonDetail(int practiceID, int appointmentReasonID) => throw NotYet();
        public UpdateServiceResponse UpdateAppointmentDate(DataTable data, bool modifyTimeOnly, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DataTable clientDateTable) => throw NotYet();
        public UpdateServiceResponse UpdateAppointmentStatus(int appointmentID, string appointmentConfirmationStatusCode) => throw NotYet();
        public UpdateServiceResponse AddAppointmentFromRecurringDetail(DataSet data, bool copyDocuments, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DataTable clientDateTable) => throw NotYet();
        public UpdateServiceResponse UpdateAppointmentDetail(DataSet data, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DataTable clientDateTable) => throw NotYet();
        public UpdateServiceResponse UpdateAppointmentReasonDetail(DataSet data) => throw NotYet();
        public QueryServiceResponse GetCalendarOptions(int practiceID) => throw NotYet();
        public UpdateServiceResponse UpdateCalendarOptions(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteAppointmentReason(int appointmentReasonID) => throw NotYet();
        public UpdateServiceResponse CopyAppointment(DataTable appointment, bool copyDocuments, bool checkForDocuments, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DataTable clientDateTable) => throw NotYet();
        public QueryServiceResponse GetServiceLocations(int practiceID) => throw NotYet();
        public QueryServiceResponse GetDocumentData(int documentID) => throw NotYet();
        public GenericResponse<System.Collections.Generic.ICollection<DTO.FormSvgPagesToPrint>> GetDocumentToPrint(int documentId) => throw Uncalled();
        public GenericResponse<System.Collections.Generic.ICollection<DTO.FormSvgPagesToPrint>> GetDocumentToPrintWithReplaceableValues(int documentId , System.Collections.Generic.IDictionary<string, string> valuesToReplace) => throw NotYet();
        public QueryServiceResponse GetPrintingFormDetails(IList selections) => throw NotYet();
        public QueryServiceResponse GetDistinctPrintingFormsByBatch(int documentBatchID) => throw NotYet();
        public QueryServiceResponse GetProvidersWithoutEncounterForms(DataTable parameter) => throw NotYet();
        public UpdateServiceResponse CreateAppointmentBatch(DataTable parameters, TimeZone clientTimezone) => throw NotYet();
        public UpdateServiceResponse CreateAppointmentBatchForTemplate(int[] encounterTemplates) => throw NotYet();
        public QueryServiceResponse GetAppointmentDocumentsByBatch(int documentBatchID, int practiceID) => throw NotYet();
        public QueryServiceResponse GetAppointmentDocumentsByBatch(int documentBatchID, int practiceID, string orderByColumn) => throw NotYet();
        public QueryServiceResponse GetDistinctTimeblockNames(int practiceID, int resourceID, int appointmentResourceTypeID) => throw NotYet();
        public CreateServiceResponse CreateTimeblockDetail(int practiceID) => throw NotYet();
        public QueryServiceResponse GetTimeblockDetail(int timeblockID, int practiceID) => throw NotYet();
        public QueryServiceResponse GetTimeblocksByDate(int practiceID, int appointmentResourceTypeID, int resourceID, DataTable dates, bool loadResources) => throw NotYet();
        public UpdateServiceResponse UpdateTimeblockDetail(DataSet data, bool forceSaveWithOverbooking, DataTable clientDateTable) => throw NotYet();
        public UpdateServiceResponse DeleteTimeblock(int timeblockID) => throw NotYet();
        public UpdateServiceResponse DeleteRecurringTimeblock(int timeblockID, DataTable startDateTable) => throw NotYet();
        public UpdateServiceResponse UpdateTimeblockDate(DataTable data, bool modifyTimeOnly, bool forceSaveWithOverbooking, DataTable clientDateTable) => throw NotYet();
        public UpdateServiceResponse CreateTimeblockBasedOnRecurringAppointment(DataTable timeblock, bool copyDocuments, bool checkForDocuments, bool forceSaveWithOverbooking, DataTable clientDateTable) => throw NotYet();
        public UpdateServiceResponse CopyTimeblock(DataTable timeblock, bool copyDocuments, bool checkForDocuments, bool forceSaveWithOverbooking, DataTable clientDateTable) => throw NotYet();
        public UpdateServiceResponse AddTimeblockFromRecurringDetail(DataSet data, bool forceSaveWithOverbooking, DataTable clientDateTable) => throw NotYet();
    }
}
