/*
 * Produces an HTML CASS error report from CSV text. GetReport parses the CSV into CassErrorRow
 * items, drops the first record and loads patient data for the remaining IDs. For each row that
 * has a matching patient, it copies in that patient's name and address and appends a block with a
 * patient link, the address and a link to the CASS code's description. The static constructor
 * loads the code descriptions once from the embedded CassCodes.xml resource into the shared Codes
 * document. The description lookups read that document and return a "Code note found" text
 * whenever a lookup fails.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Xml;
using Norvavo.Data.Records;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Helper
{
    internal class PscCassReport : BasePscReport
    {
        private IList<CassErrorRow> _cassErrorRows;

        /// <summary>
        /// Runs once, before the type is first used, so Codes is filled before any lookup.
        /// </summary>
        static PscCassReport()
        {
            Codes = ResourceLoader.LoadDocumentFromResource(typeof (ClaimsArea), "CassCodes.xml");
        }

        public PscCassReport(string csv, System.DateTime time, string practiceName)
            : base(csv, time, practiceName)
        {
        }

        public override string GetReport()
        {
            _cassErrorRows = ParseCsv<CassErrorRow>();
            // The first record is treated as a header and removed; an empty CSV leaves nothing to
            // remove and RemoveAt throws.
            _cassErrorRows.RemoveAt(0);
            var rows = _cassErrorRows;
            GetPatientDetails(rows);

            Buffer.AppendLine("<html>");
            AddHtmlHead();
            Buffer.AppendLine("<body>");
            AddReportHeader("CASS Error Report", string.Empty);

            foreach (CassErrorRow row in _cassErrorRows)
            {
                // The filter compares PatientID with the row's numeric ID, and only the first
                // match is used. Rows with no matching patient, including those whose ID failed to
                // parse, add nothing to the report.
                DataRow[] matchingDataRows = PatientDetails.Select("PatientID = " + row.ID);
                if (matchingDataRows.Length > 0)
                {
                    DataRow dataRow = matchingDataRows[0];
                    AddPatientDetailToCassRow(row, dataRow);
                    AddRowToResults(row);
                }
            }

            Buffer.AppendLine("</body>");
            Buffer.AppendLine("</html>");

            return Buffer.ToString();
        }

        /// <summary>
        /// Copies the name parts and address columns into the row. Hyphens are stripped from the
        /// zip code, so "12345-6789" becomes "123456789".
        /// </summary>
        private static void AddPatientDetailToCassRow(CassErrorRow row, DataRow dataRow)
        {
            row.FullName = new FullName(dataRow["FirstName"].ToString(), dataRow["MiddleName"].ToString(),
                                        dataRow["LastName"].ToString());

            var autoAddress = new AutoAddress();
            autoAddress.AddressLine1 = dataRow["AddressLine1"].ToString();
            autoAddress.AddressLine2 = dataRow["AddressLine2"].ToString();
            autoAddress.City = dataRow["City"].ToString();
            autoAddress.State = dataRow["State"].ToString();
            autoAddress.ZipCode = dataRow["ZipCode"].ToString().Replace("-", "");
            autoAddress.Country = dataRow["Country"].ToString();
            row.Address = autoAddress;
        }

        private void AddRowToResults(CassErrorRow row)
        {
            string cassErrorDescriptionShort = GetShortCassDescription(row.CassErrorCode);
            GetLongCassDescription(row.CassErrorCode);

            // ParseQueryString on an empty string gives an empty collection whose ToString
            // URL-encodes its pairs; for ID 42 this yields "id=42".
            var query = HttpUtility.ParseQueryString(string.Empty);
            query["id"] = row.ID.ToString();
            string queryString = query.ToString();

            // Links use the task: scheme. The patient name is HTML-encoded, and the CASS code is
            // URL-encoded and then attribute-encoded because it sits inside href.
            string patientLink = string.Format(@"<a href=""task:Patient Detail?{0}"">{1} ({2})</a>", queryString,
                                               HttpUtility.HtmlEncode(row.FullName.Value), row.ID);
            string cassErroLink = string.Format(@"<a href=""task:CASS Desc?code={0}"">{1}</a>",
                                                HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(row.CassErrorCode)),
                                                HttpUtility.HtmlEncode(cassErrorDescriptionShort));


            // The address is turned into text with Convert.ToString and then HTML-encoded inside
            // the pre block.
            Buffer.AppendFormat(
                @"<pre><hr>
{0}

<strong>Current Address:</strong>
{1}

<strong>CASS Error Description:</strong> {2}

</pre>", patientLink, HttpUtility.HtmlEncode(System.Convert.ToString(row.Address)), cassErroLink);
        }

        /// <summary>
        /// Looks up the short text for the trimmed code. A missing node leaves node null, so
        /// reading InnerText throws; that exception, or one from a null code, is caught and the
        /// fallback text with the untrimmed code is returned.
        /// </summary>
        public static string GetShortCassDescription(string moveCode)
        {
            try
            {
                System.Xml.XmlNode node = Codes.SelectSingleNode("/cass/casscode[@id='" + moveCode.Trim() +
                                                                 "']/description/short");

                return node.InnerText;
            }
            catch
            {
            }
            return "Code note found: " + moveCode;
        }

        /// <summary>
        /// Same lookup and fallback as GetShortCassDescription, but it reads the long description
        /// node.
        /// </summary>
        public static string GetLongCassDescription(string moveCode)
        {
            try
            {
                System.Xml.XmlNode node = Codes.SelectSingleNode("/cass/casscode[@id='" + moveCode.Trim() +
                                                                 "']/description/long");

                return node.InnerText;
            }
            catch
            {
            }
            return "Code note found: " + moveCode;
        }

        #region Nested type: CassErrorRow

        /// <summary>
        /// Reads its fields from the CSV columns: index 1 holds the patient ID and index 2 the CASS
        /// code.
        /// </summary>
        private class CassErrorRow : AbstractPscRow
        {
            public override int ID
            {
                get
                {
                    int id;
                    // An ID that is not numeric gives -1 instead of throwing.
                    if (int.TryParse(Row[1], out id)) return id;
                    return -1;
                }
            }

            public string CassErrorCode
            {
                get { return Row[2]; }
            }

            public FullName FullName { get; set; }

            public AutoAddress Address { get; set; }
        }

        #endregion
    }
}
