/*
 * Builds HTML reports from CSV text that subclasses turn into typed rows. A subclass's GetReport
 * calls ParseCsv to turn each CSV record into an AbstractPscRow subclass, then GetPatientDetails
 * to load patient records for those rows' IDs, then appends the head, header and body HTML to the
 * shared Buffer and returns its text. ParseCsv must run before GetPatientDetails, because the IDs
 * come from the parsed rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Norvavo.Data.Records;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Helper
{
    internal class BasePscReport
    {
        /// <summary>
        /// Static on the base class, so a single document is shared by every subclass, and
        /// whichever subclass assigns it sets it for all of them.
        /// </summary>
        protected static System.Xml.XmlDocument Codes { get; set; }

        protected string Csv { get; private set; }

        protected string PracticeName { get; private set; }

        protected DateTime ReportDate { get; private set; }

        /// <summary>
        /// Created once per instance and never cleared, so every Add call and every report pass
        /// appends to the same text.
        /// </summary>
        protected StringBuilder Buffer { get; private set; }

        /// <summary>
        /// Stays null until GetPatientDetails has run.
        /// </summary>
        protected DataTable PatientDetails { get; private set; }

        protected BasePscReport(string csv, DateTime reportDate, string practiceName)
        {
            Csv = csv;
            ReportDate = reportDate;
            PracticeName = practiceName;
            Buffer = new StringBuilder();
        }

        /// <summary>
        /// The base has no report of its own; calling it without an override throws.
        /// </summary>
        public virtual string GetReport()
        {
            throw new NotImplementedException("Must override");
        }

        protected void AddHtmlHead()
        {
            Buffer.AppendLine(
                @"	<head>
		<title>Patient Change of Address Report</title>
		<style type=""text/css"">
			body,pre { font-family: Arial; font-size: 8pt; }
			p { padding: 2pt; margin: 0; }
			h2 { font-size: 12pt; font-weight: 700; padding: 2pt; margin: 0; }
			a { font-size: 9pt; }
			pre { margin-bottom: 6px; padding-left: 2pt; }
			.reportHeader { font-size: 9pt; }
		</style>
		<script type=""text/javascript"" src=""https://cdn.static-assets.example/pmstatic/js/jquery-1.6.4.min.js""></script>
	</head>");
        }

        protected void AddReportHeader(string reportName, string additionalHtml)
        {
            // Only PracticeName is HTML-encoded; reportName and additionalHtml go in as written,
            // so callers can pass markup. The date is written as the full month name, a two-digit
            // day and a four-digit year.
            Buffer.AppendFormat(
                @"<div id=""reportHeader"">
<p>{0}</p>
<h2>{1}</h2>
<p>{2}</p>
<br/>
{3}
</div>", System.Net.WebUtility.HtmlEncode(PracticeName), reportName, ReportDate.ToString("MMMM dd, yyyy"), additionalHtml);
        }

        /// <summary>
        /// Collects the ID of each row in list order and fetches all of them in one broker call. A
        /// failed response throws with the service's error message; on success only the PATIENT
        /// table is kept.
        /// </summary>
        protected void GetPatientDetails<T>(IList<T> rows) where T : AbstractPscRow
        {
            var ids = new List<int>(rows.Count);

            foreach (AbstractPscRow row in rows)
            {
                ids.Add(row.ID);
            }

            IPatientBroker patientBroker = BrokerFactory.GetPatientBroker();
            QueryServiceResponse response = patientBroker.GetPatientsById(ids);
            if (!response.Success)
            {
                throw new Exception(ExceptionHandler.GetServiceResponseErrorMsg(response));
            }

            PatientDetails = response.Data.Tables["PATIENT"];
        }

        /// <summary>
        /// Every record becomes a new T whose Row holds that record's fields. No header is skipped
        /// here, so a header line also becomes a row.
        /// </summary>
        protected IList<T> ParseCsv<T>() where T : AbstractPscRow, new()
        {
            var rows = new List<T>();

            using (TextReader reader = new StringReader(Csv))
            {
                var csvReader = new CsvReader(reader);
                foreach (IList<string> record in csvReader)
                {
                    var row = new T {Row = record};
                    rows.Add(row);
                }
            }

            return rows;
        }
    }
}
