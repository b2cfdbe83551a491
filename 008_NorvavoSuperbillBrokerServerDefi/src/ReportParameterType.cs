/*
 * Parameter kinds a report can take, numbered from PracticeID = 0.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    public enum ReportParameterType
    {
        PracticeID = 0,
        ReportSingleDate = 1,
        ReportRangeStartDate = 2,
        ReportRangeEndDate = 3,
        PatientID = 4,
        DoctorID = 5,
    }
}
