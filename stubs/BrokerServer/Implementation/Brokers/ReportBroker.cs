// Stands in for the broker server's ReportBroker (serves IReportBroker from the in-memory Store).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// Reports: the menu (REPORTCATEGORY with REPORTPERMISSION, REPORT), and each report computed
    /// from the records when rendered, by its ReportPath: "/Payments Summary", "/Charges Summary",
    /// "/AR Aging Summary", "/Patient Balance Summary", "/Claims Status Summary", "/Master Audit Log" (the
    /// sign-ins and lock changes of the practice's customer), and a patient's reports (the patient
    /// screen's Reports... menu) from that patient's claims and their history. The viewer's
    /// parameters are PracticeID, BeginDate and EndDate (or AsOfDate for the aging), for the
    /// payments PayerTypeCode (I, P or O; none for all), and for a patient's report PatientID. REPORT.ReportParameters holds each
    /// report's parameter XML in the viewer's format (see the client's ReportParametersBaseTask). Rendered as
    /// HTML ("HTML4.0", "MHTML"), CSV, Excel (an HTML table), PDF; printing pages ("IMAGE", an
    /// EMF renderer) is a plain stand-in: blank pages, as many as the report needs.
    /// </summary>
    public class ReportBroker : BrokerBase, IReportBroker
    {
        private const int RowsPerPage = 40;

        /// <summary>
        /// This method and the report edition calls below it throw on every call in this stub,
        /// while the broker server's ReportBroker answers them.
        /// </summary>
        public QueryServiceResponse GetReport(ReportCriteria rc) => throw Uncalled();
        public QueryServiceResponse GetReportEditionSummary(int practiceID) => throw Uncalled();
        public QueryServiceResponse GetReportEditionDetail(int editionID) => throw Uncalled();
        public CreateServiceResponse CreateReportEditionDetail() => throw Uncalled();
        public UpdateServiceResponse UpdateReportEditionDetail(DataSet data) => throw Uncalled();
        public UpdateServiceResponse DeleteReportEdition(int editionID) => throw Uncalled();

        /// <summary>
        /// The report categories (ReportCategory, keyed) and the permissions that show each
        /// (ReportPermission: a category Name and a PermissionValue).
        /// </summary>
        public QueryServiceResponse GetReportCategories(string softwareApplicationId)
        {
            Session();
            return Query(Store.Copy("REPORTCATEGORY", null, "SortOrder", "ReportCategory"), Store.Copy("REPORTPERMISSION", null, null, "ReportPermission"));
        }

        public QueryServiceResponse GetReports(int reportCategoryID, string softwareApplicationId)
        {
            Session();
            return Query(Store.Copy("REPORT", Store.Eq("ReportCategoryID", reportCategoryID), "SortOrder", "Report"));
        }

        public ReportServiceResponse RenderReport(int reportConfigID, int reportPartitionID, string reportPath, Hashtable parameters, string format) => RenderReport(reportConfigID, reportPartitionID, reportPath, parameters, format, null);

        public ReportServiceResponse RenderReport(int reportConfigID, int reportPartitionID, string reportPath, Hashtable parameters, string format, string deviceInfo)
        {
            Session();
            DataTable report = Compute(reportPath, parameters);
            if (report == null)
                return new ReportServiceResponse(null, "The report " + reportPath + " is not available.");
            int pages = Math.Max(1, (report.Rows.Count + RowsPerPage - 1) / RowsPerPage);
            return new ReportServiceResponse(Render(report, format), pages);
        }

        public ReportPrintServiceResponse RenderPrint(int reportConfigID, int reportPartitionID, string reportPath, Hashtable parameters, string format, string deviceInfo)
        {
            Session();
            DataTable report = Compute(reportPath, parameters);
            if (report == null)
                return new ReportPrintServiceResponse(null, "The report " + reportPath + " is not available.");
            return new ReportPrintServiceResponse(Enumerable.Range(0, Math.Max(1, (report.Rows.Count + RowsPerPage - 1) / RowsPerPage)).Select(p => BlankEmf()).ToArray());
        }

        /// <summary>
        /// The report's layout: its title, columns and page size (landscape when REPORT says so).
        /// </summary>
        public ReportServiceResponse GetReportDefinition(int reportConfigID, int reportPartitionID, string reportPath)
        {
            Session();
            DataRow report = Store.Copy("REPORT", Store.Eq("ReportPath", reportPath ?? "")).Select().FirstOrDefault();
            DataTable columns = Compute(reportPath, new Hashtable());
            if (report == null || columns == null)
                return new ReportServiceResponse(null, "The report " + reportPath + " is not available.");
            bool landscape = (bool)report["Landscape"];
            var definition = new XmlDocument();
            XmlElement root = (XmlElement)definition.AppendChild(definition.CreateElement("Report"));
            root.AppendChild(definition.CreateElement("Title")).InnerText = (string)report["Name"];
            root.AppendChild(definition.CreateElement("PageHeight")).InnerText = landscape ? "8.5in" : "11in";
            root.AppendChild(definition.CreateElement("PageWidth")).InnerText = landscape ? "11in" : "8.5in";
            XmlElement fields = (XmlElement)root.AppendChild(definition.CreateElement("Fields"));
            foreach (DataColumn column in columns.Columns)
                fields.AppendChild(definition.CreateElement("Field")).InnerText = column.ColumnName;
            return new ReportServiceResponse(Encoding.UTF8.GetBytes(definition.OuterXml));
        }

        /// <summary>
        /// Every call throws in this stub, so no report is stored, while the broker server's
        /// ReportBroker carries this request out.
        /// </summary>
        public UpdateServiceResponse StoreReportAsEMF(int reportConfigID, int reportPartitionID, string reportPath, Hashtable parameters, int practiceID, DateTime publishDate, string reportTitle, object reportStartDate, object reportEndDate) => throw Uncalled();

        public QueryServiceResponse GetReportMenuLastModifiedDate()
        {
            Session();
            var modified = new DataTable("ReportMenu");
            modified.Columns.Add("ReportMenuLastModifiedDate", typeof(DateTime));
            modified.Rows.Add(MenuModified());
            return Query(modified);
        }

        public QueryServiceResponse GetReportMenuStructure(string softwareApplicationId) => ReportMenu();

        public QueryServiceResponse GetReportMenuData(string softwareApplicationId) => ReportMenu();

        private static DateTime MenuModified()
        {
            return (DateTime)Store.Copy("REPORTMENU").Compute("MAX(LastModified)", null);
        }

        /// <summary>
        /// The reports menu, built from the categories and reports (REPORTCATEGORY, REPORT):
        /// MenuStructure, stamped with the menu's last change, holding a ReportCategory per
        /// category and a Report per report (ID, names, task, permission and path); all belong to
        /// the practice menu (IsPracticeSpecific 1). The structure and the data are one document.
        /// </summary>
        private static QueryServiceResponse ReportMenu()
        {
            Session();
            var document = new XmlDocument { XmlResolver = null };
            XmlElement root = (XmlElement)document.AppendChild(document.CreateElement("MenuStructure"));
            root.SetAttribute("ReportMenuLastModifiedDate", MenuModified().ToString("s", CultureInfo.InvariantCulture));
            foreach (DataRow category in Store.Copy("REPORTCATEGORY", null, "SortOrder").Rows)
            {
                XmlElement menu = (XmlElement)root.AppendChild(document.CreateElement("ReportCategory"));
                menu.SetAttribute("ID", Convert.ToString(category["ReportCategoryID"]));
                menu.SetAttribute("Name", (string)category["Name"]);
                menu.SetAttribute("MenuName", (string)category["Name"]);
                menu.SetAttribute("IsPracticeSpecific", "1");
                foreach (DataRow report in Store.Copy("REPORT", Store.Eq("ReportCategoryID", category["ReportCategoryID"]), "SortOrder").Rows)
                {
                    XmlElement item = (XmlElement)menu.AppendChild(document.CreateElement("Report"));
                    foreach (string column in new[] { "Name", "MenuName", "TaskName", "PermissionValue", "ReportPath" })
                        item.SetAttribute(column, Convert.ToString(report[column]));
                    item.SetAttribute("ID", Convert.ToString(report["ReportID"]));
                    item.SetAttribute("IsPracticeSpecific", "1");
                }
            }
            return new QueryServiceResponse(document);
        }

        /// <summary>
        /// The report's row (ReportParameter) by id, else by name.
        /// </summary>
        public QueryServiceResponse GetReportParameters(string reportName, int reportId, int practiceID)
        {
            Session();
            DataTable report = Store.Copy("REPORT", reportId > 0 ? Store.Eq("ReportID", reportId) : Store.Eq("Name", reportName ?? ""), null, "ReportParameter");
            return report.Rows.Count == 0 ? QueryRefused("The report " + (reportId > 0 ? reportId.ToString() : reportName) + " is not available.") : Query(report);
        }

        /// <summary>
        /// The practice's last date the medical office reports cover (PRACTICE).
        /// </summary>
        public UpdateServiceResponse UpdateReportMedicalOfficeMaxDate(int practiceID, DateTime maxDate)
        {
            Session();
            return Store.Update("PRACTICE", Store.Eq("PracticeID", practiceID), new { MedicalOfficeReportMaxDate = maxDate }) == 0
                ? new UpdateServiceResponse(null, "The practice no longer exists.") : new UpdateServiceResponse(practiceID);
        }

        public QueryServiceResponse GetReportHyperlinkDetail(int reportHyperlinkID)
        {
            Session();
            DataTable link = Store.Copy("REPORTHYPERLINK", Store.Eq("ReportHyperlinkID", reportHyperlinkID), null, "ReportHyperlink");
            return link.Rows.Count == 0 ? QueryRefused("The report link no longer exists.") : Query(link);
        }

        /// <summary>
        /// A user's saved report (ReportCustomization: the report, its parameters as JSON and its
        /// time frame: a date kind, or NONE for the dates it keeps).
        /// </summary>
        public QueryServiceResponse GetReportCustomization(int practiceId, int userId, int reportCustomizationId)
        {
            Session();
            DataTable saved = Store.Copy("REPORTCUSTOMIZATION", Store.And(Store.Eq("ReportCustomizationId", reportCustomizationId), Store.Eq("PracticeID", practiceId), Store.Eq("UserID", userId)), null, "ReportCustomization");
            return saved.Rows.Count == 0 ? QueryRefused("The saved report no longer exists.") : Query(saved);
        }

        private static DateTime? Date(Hashtable parameters, params string[] names)
        {
            foreach (string name in names)
            {
                DateTime date;
                object value = parameters == null ? null : parameters[name];
                if (value is DateTime)
                    return (DateTime)value;
                if (value != null && DateTime.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    return date;
            }
            return null;
        }

        private static bool Within(object date, DateTime? begin, DateTime? end)
        {
            return date != DBNull.Value && (begin == null || (DateTime)date >= begin.Value.Date) && (end == null || (DateTime)date <= end.Value.Date);
        }

        private static string Day(object date)
        {
            return ((DateTime)date).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        private static DataTable Table(string title, params string[] columns)
        {
            var table = new DataTable(title);
            foreach (string column in columns)
                table.Columns.Add(column.Split(':')[0], column.EndsWith(":decimal") ? typeof(decimal) : column.EndsWith(":int") ? typeof(int) : typeof(string));
            return table;
        }

        /// <summary>
        /// The report's rows, computed from the practice's records (null for an unknown report).
        /// </summary>
        private static DataTable Compute(string reportPath, Hashtable parameters)
        {
            object practice = parameters == null ? null : parameters["PracticeID"];
            string ofPractice = practice == null ? null : Store.Eq("PracticeID", Convert.ToInt32(practice, CultureInfo.InvariantCulture));
            string ofPatient = Store.Eq("PatientID", Convert.ToInt32(parameters == null ? null : parameters["PatientID"], CultureInfo.InvariantCulture));
            DateTime? begin = Date(parameters, "BeginDate", "StartDate", "DateStart"), end = Date(parameters, "EndDate", "DateEnd");
            DataTable report;
            switch ((reportPath ?? "").Trim('/'))
            {
                case "Payments Summary":
                    report = Table("Payments Summary", "Payer Type", "Payment Method", "Payments:int", "Amount:decimal", "Applied:decimal", "Unapplied:decimal");
                    string payerType = parameters == null ? null : parameters["PayerTypeCode"] as string;
                    foreach (var group in PaymentBroker.Payments(Store.And(ofPractice, string.IsNullOrEmpty(payerType) ? null : Store.Eq("PayerTypeCode", payerType))).Select().Where(p => Within(p["PostingDate"], begin, end)).GroupBy(p => new { Type = (string)p["PayerType"], Method = Convert.ToString(p["PaymentMethodCode"]) }).OrderBy(g => g.Key.Type))
                        report.Rows.Add(group.Key.Type, group.Key.Method, group.Count(), group.Sum(p => ClaimBroker.Amount(p["PaymentAmount"])), group.Sum(p => ClaimBroker.Amount(p["AppliedPaymentAmount"])), group.Sum(p => ClaimBroker.Amount(p["UnappliedAmount"])));
                    return report;
                case "Charges Summary":
                    report = Table("Charges Summary", "Procedure", "Description", "Claims:int", "Units:decimal", "Charges:decimal", "Receipts:decimal", "Adjustments:decimal", "Balance:decimal");
                    foreach (var group in ClaimBroker.Claims(ofPractice).Select().Where(c => Within(c["DateOfService"], begin, end)).GroupBy(c => Convert.ToString(c["ProcedureCode"])).OrderBy(g => g.Key))
                        report.Rows.Add(group.Key, group.First()["ProcedureName"], group.Count(), group.Sum(c => ClaimBroker.Amount(c["ServiceUnitCount"])), group.Sum(c => (decimal)c["Charges"]), group.Sum(c => (decimal)c["Receipts"]), group.Sum(c => (decimal)c["Adjustments"]), group.Sum(c => (decimal)c["Balance"]));
                    return report;
                case "AR Aging Summary":
                    DateTime asOf = Date(parameters, "AsOfDate", "EndDate") ?? DateTime.Today;
                    report = Table("A/R Aging Summary", "Billed To", "Current:decimal", "31-60:decimal", "61-90:decimal", "91-120:decimal", "Over 120:decimal", "Total:decimal");
                    foreach (var group in ClaimBroker.Claims(ofPractice).Select("Balance <> 0 AND ClaimStatusCode <> 'C'").Where(c => Within(c["DateOfService"], null, asOf)).GroupBy(c => (string)c["AssignedToDisplayName"]).OrderBy(g => g.Key))
                    {
                        decimal[] buckets = new decimal[5];
                        foreach (DataRow claim in group)
                        {
                            int days = (asOf.Date - (DateTime)claim["DateOfService"]).Days;
                            buckets[days <= 30 ? 0 : days <= 60 ? 1 : days <= 90 ? 2 : days <= 120 ? 3 : 4] += (decimal)claim["Balance"];
                        }
                        report.Rows.Add(group.Key, buckets[0], buckets[1], buckets[2], buckets[3], buckets[4], buckets.Sum());
                    }
                    return report;
                case "Patient Balance Summary":
                    report = Table("Patient Balance Summary", "Patient ID:int", "Patient", "Charges:decimal", "Receipts:decimal", "Adjustments:decimal", "Insurance Balance:decimal", "Patient Balance:decimal", "Total Balance:decimal");
                    foreach (var group in ClaimBroker.Claims(ofPractice).Select().Where(c => Within(c["DateOfService"], begin, end)).GroupBy(c => (int)c["PatientID"]).OrderBy(g => g.First()["PatientName"]))
                    {
                        decimal patient = group.Where(c => c["AssignedInsurancePolicyID"] == DBNull.Value).Sum(c => (decimal)c["Balance"]), total = group.Sum(c => (decimal)c["Balance"]);
                        report.Rows.Add(group.Key, group.First()["PatientName"], group.Sum(c => (decimal)c["Charges"]), group.Sum(c => (decimal)c["Receipts"]), group.Sum(c => (decimal)c["Adjustments"]), total - patient, patient, total);
                    }
                    return report;
                case "Patient Transactions Detail":
                    report = Table("Patient Transactions Detail", "Date", "Claim ID:int", "Procedure", "Transaction", "Charges:decimal", "Payments:decimal", "Adjustments:decimal");
                    DataTable claims = ClaimBroker.Claims(ofPatient);
                    foreach (DataRow t in ClaimBroker.History(Store.And(ofPatient, "ClaimTransactionTypeCode IN ('CST', 'PAY', 'ADJ')")).Rows)
                    {
                        string code = (string)t["ClaimTransactionTypeCode"];
                        report.Rows.Add(Day(t["PostingDate"]), t["ClaimID"], claims.Rows.Find(t["ClaimID"])["ProcedureCode"], t["TransactionDescription"], code == "CST" ? t["Amount"] : 0m, code == "PAY" ? t["Amount"] : 0m, code == "ADJ" ? t["Amount"] : 0m);
                    }
                    return report;
                case "Patient Balance Detail":
                    report = Table("Patient Balance Detail", "Claim ID:int", "Date of Service", "Procedure", "Billed To", "Charges:decimal", "Receipts:decimal", "Adjustments:decimal", "Balance:decimal");
                    foreach (DataRow c in ClaimBroker.Claims(ofPatient).Select(null, "DateOfService, ClaimID"))
                        report.Rows.Add(c["ClaimID"], Day(c["DateOfService"]), c["ProcedureCode"], c["AssignedToDisplayName"], c["Charges"], c["Receipts"], c["Adjustments"], c["Balance"]);
                    return report;
                case "Patient Statement":
                    report = Table("Patient Statement", "Date of Service", "Procedure", "Charges:decimal", "Balance:decimal");
                    foreach (DataRow c in ClaimBroker.Claims(Store.And(ofPatient, "AssignedInsurancePolicyID IS NULL", "ClaimStatusCode <> 'C'")).Select("Balance > 0", "DateOfService, ClaimID"))
                        report.Rows.Add(Day(c["DateOfService"]), c["ProcedureCode"], c["Charges"], c["Balance"]);
                    return report;
                case "Patient Financial History":
                    report = Table("Patient Financial History", "Date of Service", "Claim ID:int", "Procedure", "Charges:decimal", "Patient Payments:decimal", "Insurance Payments:decimal", "Adjustments:decimal", "Balance:decimal");
                    foreach (DataRow c in ClaimBroker.Claims(ofPatient).Select(null, "DateOfService, ClaimID"))
                        report.Rows.Add(Day(c["DateOfService"]), c["ClaimID"], c["ProcedureCode"], c["Charges"], c["PatientPayments"], c["InsurancePayments"], c["Adjustments"], c["Balance"]);
                    return report;
                case "Patient Detail":
                    report = Table("Patient Detail", "Patient ID:int", "Patient", "Date of Birth", "Charges:decimal", "Receipts:decimal", "Adjustments:decimal", "Balance:decimal");
                    DataRow[] all = ClaimBroker.Claims(ofPatient).Select();
                    foreach (DataRow p in Store.Copy("PATIENT", ofPatient).Rows)
                        report.Rows.Add(p["PatientID"], p["LastName"] + ", " + p["FirstName"], p["DOB"] == DBNull.Value ? "" : Day(p["DOB"]), all.Sum(c => (decimal)c["Charges"]), all.Sum(c => (decimal)c["Receipts"]), all.Sum(c => (decimal)c["Adjustments"]), all.Sum(c => (decimal)c["Balance"]));
                    return report;
                case "Itemization of Charges":
                    report = Table("Itemization of Charges", "Date of Service", "Procedure", "Description", "Units:decimal", "Charges:decimal");
                    foreach (DataRow c in ClaimBroker.Claims(ofPatient).Select(null, "DateOfService, ClaimID"))
                        report.Rows.Add(Day(c["DateOfService"]), c["ProcedureCode"], c["ProcedureName"], ClaimBroker.Amount(c["ServiceUnitCount"]), c["Charges"]);
                    return report;
                case "Claims Status Summary":
                    report = Table("Claims Status Summary", "Status", "Claims:int", "Charges:decimal", "Balance:decimal");
                    foreach (var group in ClaimBroker.Claims(ofPractice).Select().Where(c => Within(c["DateOfService"], begin, end)).GroupBy(c => Convert.ToString(c["Status"])).OrderBy(g => g.Key))
                        report.Rows.Add(group.Key, group.Count(), group.Sum(c => (decimal)c["Charges"]), group.Sum(c => (decimal)c["Balance"]));
                    return report;
                case "Master Audit Log":
                    report = Table("Master Audit Log", "Date", "User", "Action");
                    object customer = practice == null ? null : Store.Value("PRACTICE", Convert.ToInt32(practice, CultureInfo.InvariantCulture), "CustomerID");
                    var entries = Store.Copy("USERSESSION", Store.And(Store.Eq("CustomerID", customer), ofPractice == null ? null : "PracticeID IS NULL OR " + ofPractice)).Select()
                        .Select(r => new { Date = r["CreatedDate"], User = Convert.ToString(Store.Value("USERS", r["UserID"], "UserName")), Action = "Signed in" })
                        .Concat(Store.Copy("USERLOCKAUDIT").Select().Select(r => new { Date = r["AuditDate"], User = Convert.ToString(r["UserName"]), Action = r["Action"] + " by " + r["ModifiedBy"] }))
                        .Where(e => Within(e.Date, begin, end)).OrderBy(e => (DateTime)e.Date);
                    foreach (var entry in entries)
                        report.Rows.Add(((DateTime)entry.Date).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture), entry.User, entry.Action);
                    return report;
                default:
                    return null;
            }
        }

        private static string Text(object value)
        {
            return value is decimal ? ((decimal)value).ToString("#,0.00", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The report's rows in the format asked for, with its title and totals of the amount
        /// columns.
        /// </summary>
        private static byte[] Render(DataTable report, string format)
        {
            DataColumn[] amounts = report.Columns.Cast<DataColumn>().Where(c => c.DataType == typeof(decimal) || c.DataType == typeof(int)).ToArray();
            object[] totals = report.Columns.Cast<DataColumn>().Select((c, i) => i == 0 ? "Total" : amounts.Contains(c) && !c.ColumnName.EndsWith("ID") ? report.Compute("SUM([" + c.ColumnName + "])", null) : "").ToArray();
            IEnumerable<object[]> rows = report.Rows.Cast<DataRow>().Select(r => r.ItemArray).Concat(new[] { totals });
            switch ((format ?? "").ToUpperInvariant())
            {
                case "CSV":
                    return Encoding.UTF8.GetBytes(string.Join("\r\n", new[] { report.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray() }.Concat(rows.Select(r => r.Select(Text).ToArray()))
                        .Select(r => string.Join(",", r.Select(v => "\"" + v.Replace("\"", "\"\"") + "\"")))));
                case "PDF":
                    return Pdf(report, rows);
                case "IMAGE":
                    return BlankEmf();
                default:
                    var html = new StringBuilder("<html><head><title>" + WebUtility.HtmlEncode(report.TableName) + "</title></head><body><h2>" + WebUtility.HtmlEncode(report.TableName) + "</h2><table border=\"1\" cellspacing=\"0\" cellpadding=\"3\"><tr>");
                    foreach (DataColumn column in report.Columns)
                        html.Append("<th>" + WebUtility.HtmlEncode(column.ColumnName) + "</th>");
                    html.Append("</tr>");
                    foreach (object[] row in rows)
                        html.Append("<tr>" + string.Concat(row.Select(v => "<td" + (v is decimal || v is int ? " align=\"right\"" : "") + ">" + WebUtility.HtmlEncode(Text(v)) + "</td>")) + "</tr>");
                    return Encoding.UTF8.GetBytes(html.Append("</table></body></html>").ToString());
            }
        }

        private static byte[] Pdf(DataTable report, IEnumerable<object[]> rows)
        {
            using (var stream = new MemoryStream())
            {
                var document = new iTextSharp.text.Document(report.Columns.Count > 6 ? iTextSharp.text.PageSize.Letter.Rotate() : iTextSharp.text.PageSize.Letter);
                iTextSharp.text.pdf.PdfWriter.GetInstance(document, stream);
                document.Open();
                document.Add(new iTextSharp.text.Paragraph(report.TableName));
                var table = new iTextSharp.text.pdf.PdfPTable(report.Columns.Count) { WidthPercentage = 100 };
                foreach (DataColumn column in report.Columns)
                    table.AddCell(column.ColumnName);
                foreach (object[] row in rows)
                    foreach (object value in row)
                        table.AddCell(Text(value));
                document.Add(table);
                document.Close();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// A blank letter page as an enhanced metafile (header and end records).
        /// </summary>
        private static byte[] BlankEmf()
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                int[] bounds = { 0, 0, 816, 1056 }, frame = { 0, 0, 21590, 27940 };
                writer.Write(1); writer.Write(88);
                foreach (int value in bounds.Concat(frame))
                    writer.Write(value);
                writer.Write(0x464D4520); writer.Write(0x10000); writer.Write(88 + 20); writer.Write(2);
                writer.Write((short)1); writer.Write((short)0); writer.Write(0); writer.Write(0); writer.Write(0);
                writer.Write(816); writer.Write(1056); writer.Write(216); writer.Write(279);
                writer.Write(14); writer.Write(20); writer.Write(0); writer.Write(16); writer.Write(20);
                writer.Flush();
                return stream.ToArray();
            }
        }
    }
}
