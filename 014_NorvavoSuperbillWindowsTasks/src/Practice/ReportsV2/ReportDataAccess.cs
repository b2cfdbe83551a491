using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;

using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    /// <summary>
    /// Methods for pulling report parameters and other data accesses unique to Report tasks.
    /// Used by Report Parameters Task and sub tasks.
    /// </summary>
    internal class ReportDataAccess
    {
        /// <summary>
        /// These names must match the table and column names in the server's dataset; a mismatch
        /// fails at lookup time and is caught by the generic handler.
        /// </summary>
        private const string PRACTICE_TABLE = "PRACTICEDETAILS";
        private const string REPORT_PARAMETERS = "ReportParameters";
        private const string REPORT_NAME = "Name";
        private const string REPORT_CONFIG_ID = "ReportConfigID";
        private const string REPORT_Partition_ID = "ReportPartitionID";
        private const string REPORT_PATH = "ReportPath";
        private const string REPORT_PERMISSION = "PermissionValue";
        private const string REPORT_V3REPORTID = "V3ReportId";
        private const string REPORT_TASK_NAME = "TaskName";
        private const string REPORT_ID = "ReportID";

        /// <summary>
        /// Gets all of the report data needed to perform report specific tasks for the specified report name, handles errors.
        /// </summary>
        /// <param name="reportName">The report name of the report to get the parameters for</param>
        /// <param name="practiceID">The user logged in practice id</param>
        /// <returns>A flagged report data records list object containing an error flag and an array list of report data record object</returns>
        public static ReportParameterValues GetReportParameters(string reportName, int reportId, int practiceID, string[] urlSegments = null)
        {
            try
            {
                // The wait cursor is reset in finally, so it is restored on success, on a service
                // error and on an exception.
                Cursor.Current = Cursors.WaitCursor;

                IReportBroker reportBroker = BrokerFactory.GetReportBroker();

                QueryServiceResponse response = reportBroker.GetReportParameters(reportName, reportId, practiceID);

                // On a failed response the error is shown to the user and null is returned, so
                // callers must check for null.
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }

                // Only the first row is used; an empty table throws here and is handled by the
                // catch below, which also returns null.
                DataRowView currentRow = response.Data.Tables["ReportParameter"].DefaultView[0];

                // Segments are added only when at least one is given, and HandleUrlSegments then
                // reads indexes 2 to 5, so callers must pass six or more segments.
                if (urlSegments != null && urlSegments.Length >= 1)
                {
                    return GetReportParametersFromRow(currentRow, urlSegments);
                }

                return GetReportParametersFromRow(currentRow);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // If we get here, there was an error
            return null;
        }

        /// <summary>
        /// Method to convert a row into report parameters
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private static ReportParameterValues GetReportParametersFromRow(DataRowView row, string[] urlSegments = null)
        {
            XmlDocument parameters = null;

            // Extract Report Parameter String
            if (row[REPORT_PARAMETERS] != DBNull.Value && row[REPORT_PARAMETERS].ToString().Trim() != "")
            {
                // Convert it to an XmlDocument
                string xmlString = row[REPORT_PARAMETERS].ToString();
                parameters = new XmlDocument();
                parameters.LoadXml(xmlString);
            }

            string name = Convert.ToString(row[REPORT_NAME]);
            // Convert.ToInt32 throws on DBNull, so these integer columns must always be filled in
            // the row.
            int configId = Convert.ToInt32(row[REPORT_CONFIG_ID]);
            int ReportPartitionIDs = Convert.ToInt32(row[REPORT_Partition_ID]);
            string path = Convert.ToString(row[REPORT_PATH]);
            string permission = Convert.ToString(row[REPORT_PERMISSION]);
            int V3ReportId = Convert.ToInt32(row[REPORT_V3REPORTID]);
            string taskName = Convert.ToString(row[REPORT_TASK_NAME]);
            int reportId = Convert.ToInt32(row[REPORT_ID]);

            if (urlSegments != null)
            {
                // The query string is appended to the raw report path as it stands, so the stored
                // path must not already contain a query.
                path += HandleUrlSegments(urlSegments);
            }

            return new ReportParameterValues(parameters, name, configId, ReportPartitionIDs, path, permission, V3ReportId, taskName, reportId);
        }

        private static string HandleUrlSegments(string[] urlSegments)
        {
            var path = new System.Text.StringBuilder();

            // The segment at index 2 is always written first, right after "?", so the query stays
            // well formed even when it is absent: the next parameter simply begins with "&".
            path.Append("?");
            if (urlSegments.Length > 0)
            {
                // The literal "null", in any case and with or without a trailing slash, stands for
                // no value, and trailing slashes are trimmed. For example "2024-01-31/" becomes
                // asOfDate=2024/01/31.
                string asOfDate = urlSegments[2].ToLower().TrimEnd('/').Equals("null") ? string.Empty : urlSegments[2].TrimEnd('/');
                if (!string.IsNullOrEmpty(asOfDate))
                {
                    path.Append("asOfDate=" + asOfDate.Replace('-', '/'));
                }

                string providerId = urlSegments[3].ToLower().TrimEnd('/').Equals("null") ? string.Empty : urlSegments[3].TrimEnd('/');
                if (!string.IsNullOrEmpty(providerId))
                {
                    path.Append("&providerId=" + providerId);
                }

                string serviceLocationId = urlSegments[4].ToLower().TrimEnd('/').Equals("null") ? string.Empty : urlSegments[4].TrimEnd('/');
                if (!string.IsNullOrEmpty(serviceLocationId))
                {
                    path.Append("&serviceLocationId=" + serviceLocationId);
                }

                string payerScenarioId = urlSegments[5].ToLower().TrimEnd('/').Equals("null") ? string.Empty : urlSegments[5].TrimEnd('/');
                if (!string.IsNullOrEmpty(payerScenarioId))
                {
                    path.Append("&payerScenarioId=" + payerScenarioId);
                }

                // The hasFilters marker is added even when every filter segment was "null".
                path.Append("&hasFilters");
                return path.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the report parameters for a report hyperlink
        /// </summary>
        /// <param name="reportHyperlinkID"></param>
        /// <returns></returns>
        public static string GetReportHyperlinkParameters(int reportHyperlinkID)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IReportBroker reportBroker = BrokerFactory.GetReportBroker();
                QueryServiceResponse response = reportBroker.GetReportHyperlinkDetail(reportHyperlinkID);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }

                // Only the first hyperlink row's parameter string is returned; a missing row
                // throws and ends up returning null through the catch.
                return Convert.ToString(response.Data.Tables["ReportHyperlink"].Rows[0][REPORT_PARAMETERS]);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // If we get here, there was an error
            return null;
        }

        /// <summary>
        /// Gets all of the practice details
        /// </summary>
        /// <param name="practiceID"></param>
        /// <returns></returns>
        public static DataView GetPracticeDetails(int practiceID)
        {
            try
            {
                // Unlike the other lookups, this one does not set a wait cursor.
                IGeneralBroker serviceBroker = BrokerFactory.GetGeneralBroker();
                QueryServiceResponse response = serviceBroker.GetPracticeDetail(practiceID);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }

                return response.Data.Tables[PRACTICE_TABLE].DefaultView;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }

            // If we get it, we have an error
            return null;
        }
    }
}
