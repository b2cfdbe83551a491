// Stands in for the broker server's ReportBroker (serves IReportBroker from the in-memory Store).
using System;
using System.Collections;
using System.Data;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class ReportBroker : BrokerBase, IReportBroker
    {
        public QueryServiceResponse GetReport(ReportCriteria rc) => throw NotYet();
        public QueryServiceResponse GetReportEditionSummary(int practiceID) => throw Uncalled();
        public QueryServiceResponse GetReportEditionDetail(int editionID) => throw Uncalled();
        public CreateServiceResponse CreateReportEditionDetail() => throw Uncalled();
        public UpdateServiceResponse UpdateReportEditionDetail(DataSet data) => throw Uncalled();
        public UpdateServiceResponse DeleteReportEdition(int editionID) => throw Uncalled();
        public QueryServiceResponse GetReportCategories(string softwareApplicationId) => throw NotYet();
        public QueryServiceResponse GetReports(int reportCategoryID, string softwareApplicationId) => throw NotYet();
        public ReportServiceResponse RenderReport(int reportConfigID, int reportPartitionID, string reportPath, Hashtable parameters, string format) => throw NotYet();
        public ReportServiceResponse RenderReport(int reportConfigID, int reportPartitionID, string reportPath, Hashtable parameters, string format, string deviceInfo) => throw NotYet();
        public ReportPrintServiceResponse RenderPrint(int reportConfigID, int reportPartitionID, string reportPath, Hashtable parameters, string format, string deviceInfo) => throw NotYet();
        public ReportServiceResponse GetReportDefinition(int reportConfigID, int reportPartitionID, string reportPath) => throw NotYet();
        public UpdateServiceResponse StoreReportAsEMF(int reportConfigID, int reportPartitionID, string reportPath, Hashtable parameters, int practiceID, DateTime publishDate, string reportTitle, object reportStartDate, object reportEndDate) => throw Uncalled();

        public QueryServiceResponse GetReportMenuLastModifiedDate()
        {
            Session();
            var modified = new DataTable("ReportMenu");
            modified.Columns.Add("ReportMenuLastModifiedDate", typeof(DateTime));
            modified.Rows.Add(Store.Copy("REPORTMENU").Compute("MAX(LastModified)", null));
            return Query(modified);
        }

        public QueryServiceResponse GetReportMenuStructure(string softwareApplicationId) => ReportMenu("Structure");

        public QueryServiceResponse GetReportMenuData(string softwareApplicationId) => ReportMenu("Data");

        /// <summary>
        /// The report menu's XML of that kind (REPORTMENU).
        /// </summary>
        private static QueryServiceResponse ReportMenu(string kind)
        {
            Session();
            var document = new XmlDocument { XmlResolver = null };
            document.LoadXml((string)Store.Copy("REPORTMENU", Store.Eq("Kind", kind)).Rows[0]["Xml"]);
            return new QueryServiceResponse(document);
        }

        public QueryServiceResponse GetReportParameters(string reportName, int reportId, int practiceID) => throw NotYet();
        public UpdateServiceResponse UpdateReportMedicalOfficeMaxDate(int practiceID, DateTime maxDate) => throw NotYet();
        public QueryServiceResponse GetReportHyperlinkDetail(int reportHyperlinkID) => throw NotYet();
        public QueryServiceResponse GetReportCustomization(int practiceId, int userId, int reportCustomizationId) => throw NotYet();
    }
}
