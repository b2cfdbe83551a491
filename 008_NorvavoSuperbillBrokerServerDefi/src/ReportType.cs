/*
 * Report kinds, numbered consecutively from DailyReport = 0 to ItemizationOfCharge = 11; the
 * values are set explicitly, so reordering members leaves them unchanged.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    public enum ReportType
    {
        DailyReport = 0,
        SystemFinancialSummary = 1,
        SummaryAgingByAccount = 2,
        SummaryAgingByPlan = 3,
        SummaryCurrentPeriod = 4,
        CurrentPaymentApplication = 5,
        PatientFinancialHistory = 6,
        ProcedureProductivityForDoctor = 7,
        DoctorFinancialReview = 8,
        DoctorIncomeReview = 9,
        PatientDetail = 10,
        ItemizationOfCharge = 11
    }
}
