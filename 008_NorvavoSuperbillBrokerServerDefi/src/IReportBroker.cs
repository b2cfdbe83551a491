/*
 * Declares report retrieval, report edition maintenance, report menu and parameter reads, and the
 * rendering, printing and storing of reports by config ID, partition ID and path. Rendering
 * returns ReportServiceResponse, printing returns ReportPrintServiceResponse, and storing returns
 * UpdateServiceResponse.
 */
using System;
using System.Data;
using System.Collections;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IReportBroker
    {
        QueryServiceResponse GetReport(ReportCriteria rc);

        QueryServiceResponse GetReportEditionSummary(int practiceID);
        QueryServiceResponse GetReportEditionDetail(int editionID);
        CreateServiceResponse CreateReportEditionDetail();
        UpdateServiceResponse UpdateReportEditionDetail(DataSet data);
        UpdateServiceResponse DeleteReportEdition(int editionID);
        QueryServiceResponse GetReportCategories(string softwareApplicationId);
        QueryServiceResponse GetReports(int reportCategoryID, string softwareApplicationId);
        /// <summary>
        /// reportConfigID and reportPartitionID are adjacent ints, so swapping them compiles.
        /// parameters is a non-generic Hashtable, and the overload below adds a deviceInfo string.
        /// </summary>
        ReportServiceResponse RenderReport(int reportConfigID, int reportPartitionID, string reportPath, Hashtable parameters, string format);
        ReportServiceResponse RenderReport(int reportConfigID, int reportPartitionID, string reportPath, Hashtable parameters, string format, string deviceInfo);
        ReportPrintServiceResponse RenderPrint(int reportConfigID, int reportPartitionID, string reportPath, Hashtable parameters, string format, string deviceInfo);
        ReportServiceResponse GetReportDefinition(int reportConfigID, int reportPartitionID, string reportPath);
        /// <summary>
        /// reportStartDate and reportEndDate are typed object, so the compiler accepts any value
        /// there, including null; publishDate, by contrast, is a DateTime.
        /// </summary>
        UpdateServiceResponse StoreReportAsEMF(int reportConfigID, int reportPartitionID, string reportPath, Hashtable parameters, int practiceID, DateTime publishDate, string reportTitle, object reportStartDate, object reportEndDate);
        
        QueryServiceResponse GetReportMenuLastModifiedDate();
        QueryServiceResponse GetReportMenuStructure(string softwareApplicationId);
        QueryServiceResponse GetReportMenuData(string softwareApplicationId);
        QueryServiceResponse GetReportParameters(string reportName, int reportId, int practiceID);
        UpdateServiceResponse UpdateReportMedicalOfficeMaxDate(int practiceID, DateTime maxDate);

        QueryServiceResponse GetReportHyperlinkDetail(int reportHyperlinkID);
        QueryServiceResponse GetReportCustomization(int practiceId, int userId, int reportCustomizationId);
    }
}
