/*
 * Shows the saved-reports list page in an embedded HTML5 browser and turns its navigations into
 * desktop actions. Browser_BeforeBrowse inspects each URL: a report-customization link runs
 * LoadReportCustomization on the UI thread, a cancel link closes the task, an export link sets the
 * download filter, and task: URLs go to the base handler. LoadReportCustomization takes the id
 * from the URL, fetches the saved customization and the report's parameter row through the report
 * broker, and then builds a TaskRequest carrying practice, ids, overrides and timeframe. It opens
 * that request with LoadTask.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    [TaskName(TASK_NAME)]
    public class SavedReportsTask : GalvatronHtml5Task
    {
        public const string TASK_NAME = "saved-reports-task";
        private const string TITLE = "Saved Reports";

        /// <summary>
        /// Column names read from the first ReportParameter row in GetReportParametersFromRow.
        /// </summary>
        private const string REPORT_PARAMETERS = "ReportParameters";
        private const string REPORT_NAME = "Name";
        private const string REPORT_CONFIG_ID = "ReportConfigID";
        private const string REPORT_Partition_ID = "ReportPartitionID";
        private const string REPORT_PATH = "ReportPath";
        private const string REPORT_PERMISSION = "PermissionValue";
        private const string REPORT_V3REPORTID = "V3ReportId";
        private const string REPORT_TASK_NAME = "TaskName";
        private const string REPORT_ID = "ReportID";

        private IReportBroker _reportBroker;
        
        public SavedReportsTask(int practiceId, GeneralParameters parameters) : base(practiceId)
        {
	        SetTitle(TITLE);
	        // The broker is created before InitBrowser, so it is ready before any link on the list
	        // page can reach LoadReportCustomization.
	        _reportBroker = BrokerFactory.GetReportBroker();
            const string navigateUrl = "/report-customization-ui/#/report-customization/list";
            InitBrowser(navigateUrl, false);
        }

        private void LoadReportCustomization(string url)
        {
	        TaskRequest task = null;

	        // The text after the last slash is taken as the id: ".../task/report-customization/42"
	        // gives "42". A trailing slash gives an empty segment, which fails the parse.
	        var urlSegments = url.Split('/');
	        var idString = urlSegments[urlSegments.Length - 1];
	        int reportCustomizationId;
	        if (!int.TryParse(idString, out reportCustomizationId))
	        {
		        ExceptionHandler.HandleException(new ArgumentException("Unable to load report customization"));
		        return;
	        }

	        // Null means the broker error or exception was already reported inside
	        // GetReportCustomizationDetails; this adds a general message on top.
	        var reportCustomizationDetails = GetReportCustomizationDetails(_practiceId, reportCustomizationId, SystemSettingsController.UserId);

	        if (reportCustomizationDetails == null)
	        {
		        ExceptionHandler.HandleException("Report customization details could not be retrieved at this time.");
		        return;
	        }

	        // Looked up with an empty name and the report id. A null result has already been
	        // reported inside GetReportParameters, so this returns silently.
	        var reportParamValues = GetReportParameters(String.Empty, reportCustomizationDetails.ReportId, _practiceId);

	        if (reportParamValues == null)
	        {
		        return;
	        }

	        // The task to open is named by the report row's TaskName column, not by this task.
	        task = new TaskRequest(reportParamValues.TaskName);
	        GeneralParameters pms = new GeneralParameters();
	        task.Parameters = pms;
	        pms.Add("PracticeID", _practiceId);
	        pms.Add("ReportId", reportCustomizationDetails.ReportId);
            pms.Add("ReportCustomizationId", reportCustomizationDetails.ReportCustomizationId);
	        // Overrides are passed here only when the saved JSON had entries; the timeframe
	        // branches below may create and add them later.
	        if (reportCustomizationDetails.CustomizedParameters != null)
	        {
		        pms.Add("ReportOverrideParameters", reportCustomizationDetails.CustomizedParameters);
	        }
	        // A Timeframe of exactly "NONE" skips all date handling. Any other value, including
	        // the empty string produced by a null column, goes through the branches below.
	        if (!"NONE".Equals(reportCustomizationDetails.Timeframe))
	        {
                ReportCustomDateRangeSetting.ReportDateRangeType? dateRangeType = null;
                // V3 reports are recognised by task name, compared case-insensitively. They always
                // get TimeFrame Today, whatever the saved timeframe.
                var isV3Report = reportParamValues.TaskName.Equals("report v3 viewer", StringComparison.OrdinalIgnoreCase);
                XmlNode paramValueType = null;
                if (!isV3Report)
                {
                    // Only a non-V3 report with a CustomDateRange parameter in its XML parses the
                    // saved timeframe. Enum.Parse ignores case but throws ArgumentException if the
                    // text names no member, and nothing in this method catches it.
                    paramValueType = reportParamValues.Xml != null ? reportParamValues.Xml.SelectSingleNode("//parameters/basicParameters/basicParameter[@type=\"CustomDateRange\"]") : null;
                    if (paramValueType != null)
                    {
                        dateRangeType =
                            (ReportCustomDateRangeSetting.ReportDateRangeType)
                                Enum.Parse(typeof (ReportCustomDateRangeSetting.ReportDateRangeType),
                                    reportCustomizationDetails.Timeframe, true);
                    }
                }
	            if (isV3Report)
	            {
		            pms.Add("TimeFrame", ReportCustomDateSetting.ReportDateType.Today);
	            }
	            else if (!dateRangeType.HasValue)
	            {
		            XmlNode paramType = reportParamValues.Xml != null ? reportParamValues.Xml.SelectSingleNode("//parameters/basicParameters/basicParameter[@type=\"CustomDate\"]") : null;
		            // paramValueType is always null in this branch, because finding it sets
		            // dateRangeType. So this only tests for a CustomDate parameter; a report with
		            // neither gets TimeFrame Today.
		            if (paramType == null && paramValueType == null)
		            {
						pms.Add("TimeFrame", ReportCustomDateSetting.ReportDateType.Today);
		            }
		            else
		            {
						// This and the range branch write into CustomizedParameters, creating it
						// when the saved JSON was empty; Hashtable.Add throws if the key
						// already exists.
						if (reportCustomizationDetails.CustomizedParameters == null)
						{
							reportCustomizationDetails.CustomizedParameters = new Hashtable();
							// Added to pms only when newly created, because an existing table was
							// already added before the timeframe handling.
							pms.Add("ReportOverrideParameters", reportCustomizationDetails.CustomizedParameters);
						}
						reportCustomizationDetails.CustomizedParameters.Add("CustomDate", ReportCustomDateSetting.ReportDateType.Today);
		            }
	            }
	            else
	            {
		            if (reportCustomizationDetails.CustomizedParameters == null)
		            {
			            reportCustomizationDetails.CustomizedParameters = new Hashtable();
			            pms.Add("ReportOverrideParameters", reportCustomizationDetails.CustomizedParameters);
		            }
		            // ToString on the nullable gives the parsed member's name, so the range is
		            // stored as text under CustomDateRange.
		            reportCustomizationDetails.CustomizedParameters.Add("CustomDateRange", dateRangeType.ToString());
	            }
	        }
	        // Every path that passes the null checks reaches here with task set.
	        LoadTask(task);
        }

        protected override bool Browser_BeforeBrowse(object sender, IHtml5Request request, Html5NavigationType navigationType, bool isRedirect)
        {
            // Set to true only for the customization and cancel links. Export links and unmatched
            // URLs return false, and task: URLs return whatever the base handler returns.
            bool success = false;

            // Matching uses a lowercased copy, but request.Url keeps its case for the id parse and
            // the base handler.
            var lowCaseUrl = request.Url.ToLower();

            if (lowCaseUrl.Contains("task/report-customization"))
            {
                // Invoke runs the load synchronously on the control's thread, since it changes the
                // cursor and opens a task. Cancel uses BeginInvoke, so it does not wait for Close.
                MethodInvoker mi = () => LoadReportCustomization(request.Url);
                if (Control.InvokeRequired)
                    Control.Invoke(mi);
                else
                    mi();
                success = true;
            }
            
            else if (lowCaseUrl.Contains("task/cancel"))
            {
                if (Control.InvokeRequired)
                    Control.BeginInvoke(new MethodInvoker(Close));
                else
                    Close();

                success = true;
            }
            else if(lowCaseUrl.Contains("/export"))
            {
                _detail.Browser.SaveDownloadFileFilter = "KRL file (*.krl)|*.krl";
            }
            else if ((request.Url.StartsWith("unsafe:") && request.Url.Contains("task:")) || request.Url.StartsWith("task:"))
            {
                return base.Browser_BeforeBrowse(sender, request, navigationType, isRedirect);
            }

            return success;
        }

        /// <summary>
        /// Reads only the first row of the ReportCustomization table. A missing table or row
        /// throws, and the catch reports it and returns null.
        /// </summary>
        private ReportCustomization GetReportCustomizationDetails(int practiceId, int reportCustomizationId, int userId)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				QueryServiceResponse response = _reportBroker.GetReportCustomization(practiceId, userId, reportCustomizationId);
				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "", false);
					return null;
				}

				DataRowView row = response.Data.Tables["ReportCustomization"].DefaultView[0];

				ReportCustomization details = new ReportCustomization();
				// Ids are converted through their string form, so a null column gives an empty
				// string and Convert.ToInt32 throws FormatException into the catch.
				details.ReportCustomizationId = Convert.ToInt32(row["ReportCustomizationId"].ToString());
				details.ReportId = Convert.ToInt32(row["ReportId"].ToString());
				// Empty JSON leaves CustomizedParameters null, which LoadReportCustomization
				// treats as having no overrides.
				string parameterJon = row["ParametersJson"].ToString();
				if (string.IsNullOrEmpty(parameterJon))
				{
					details.CustomizedParameters = null;
				}
				else
				{
					List<CustomizationParameter> parameters = JsonConvert.DeserializeObject<List<CustomizationParameter>>(parameterJon);
					details.CustomizedParameters = ConvertParamsToHashtable(parameters);
				}
                details.Timeframe = row["Timeframe"].ToString();

				return details;
			}
			catch (Exception ex)
			{

				// Unlike GetReportParameters, the error is shown through Control.Invoke, with
				// execution-context flow suppressed for the duration of the call.
				MethodInvoker mi = () => ExceptionHandler.HandleException(ex);
				ExecutionContext.SuppressFlow();
				Control.Invoke(mi);
				ExecutionContext.RestoreFlow();
			}
			finally { Cursor.Current = Cursors.Default; }
			// Reached only from the catch, after finally has reset the cursor.
			return null;
		}

	    private Hashtable ConvertParamsToHashtable(List<CustomizationParameter> parameters)
	    {
	        Hashtable htable = new Hashtable();
	        
            foreach (var param in parameters)
	        {
	            // A null or repeated ParameterName makes Hashtable.Add throw; the caller's catch
	            // turns that into a null result.
	            htable.Add(param.ParameterName, param.ParameterValue);
	        }

	        return htable;
	    }
        #region DV_GetReportParameters
        /// <summary>
        /// LoadReportCustomization passes no urlSegments, so on that path ReportPath comes back
        /// without a query string.
        /// </summary>
        private ReportParameterValues GetReportParameters(string reportName, int reportId, int practiceID, string[] urlSegments = null)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                QueryServiceResponse response = _reportBroker.GetReportParameters(reportName, reportId, practiceID);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return null;
                }

                DataRowView row = response.Data.Tables["ReportParameter"].DefaultView[0];
                // A non-empty segment array makes GetReportParametersFromRow append a query string
                // built by HandleUrlSegments to ReportPath.
                if (urlSegments != null && urlSegments.Length >= 1)
                {
                    return GetReportParametersFromRow(row,urlSegments);
                }
                return GetReportParametersFromRow(row);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
	        finally { Cursor.Current = Cursors.Default; }
            
            return null;
        }

        private static ReportParameterValues GetReportParametersFromRow(DataRowView row, string[] urlSegments = null)
	    {
			XmlDocument RPXML = null;


			// XML is parsed only when the column is non-null and not blank; otherwise Xml stays
			// null, which LoadReportCustomization checks before selecting nodes. Malformed XML
			// throws into the caller's catch.
			if (row[REPORT_PARAMETERS] != DBNull.Value && row[REPORT_PARAMETERS].ToString().Trim() != "")
			{
				string params2 = row[REPORT_PARAMETERS].ToString();
				RPXML = new XmlDocument();
				RPXML.LoadXml(params2);
			}

		    string name = Convert.ToString(row[REPORT_NAME]);
			// Convert.ToInt32 throws InvalidCastException on a DBNull column, so these columns
			// must be filled. Convert.ToString turns DBNull into an empty string.
			int templateConfigID = Convert.ToInt32(row[REPORT_CONFIG_ID]);
			int templatePartitionId = Convert.ToInt32(row[REPORT_Partition_ID]);
			string reportPath = Convert.ToString(row[REPORT_PATH]);
			string permission = Convert.ToString(row[REPORT_PERMISSION]);
			int v3ReportId = Convert.ToInt32(row[REPORT_V3REPORTID]);
            string taskName = Convert.ToString(row[REPORT_TASK_NAME]);
            int reportID = Convert.ToInt32(row[REPORT_ID]);

            if (urlSegments != null)
	        {
                reportPath += HandleUrlSegments(urlSegments);
	        }

            return new ReportParameterValues(RPXML, name, templateConfigID, templatePartitionId, reportPath, permission, v3ReportId, taskName,reportID);
	    }

        /// <summary>
        /// Reads segments 2 to 5, so a non-empty array needs at least six entries or indexing
        /// throws. For example, [a, b, null, 7, null, 3] gives
        /// "?&amp;providerId=7&amp;payerScenarioId=3&amp;hasFilters".
        /// </summary>
        private static string HandleUrlSegments(string[] urlSegments)
        {
            var urlSearch = new StringBuilder();
            urlSearch.Append("?");

            if (urlSegments.Length > 0)
            {
                // A segment equal to "null" in any case, ignoring trailing slashes, counts as
                // absent. Otherwise its trailing slashes are trimmed, and hyphens in the date
                // become slashes.
                var asOfDate = !urlSegments[2].ToLower().TrimEnd('/').Equals("null") ?
                                            urlSegments[2].TrimEnd('/') : string.Empty;

                if (!string.IsNullOrEmpty(asOfDate))
                {
                    urlSearch.Append("asOfDate="+asOfDate.Replace('-', '/'));
                }

                var providerId = !urlSegments[3].ToLower().TrimEnd('/').Equals("null") ?
                                       urlSegments[3].TrimEnd('/') : string.Empty;

                if (!string.IsNullOrEmpty(providerId))
                {
                    urlSearch.Append("&providerId=" + providerId);
                }

                var locationId = !urlSegments[4].ToLower().TrimEnd('/').Equals("null") ?
                                           urlSegments[4].TrimEnd('/') : string.Empty;

                if (!string.IsNullOrEmpty(locationId))
                {
                    urlSearch.Append("&serviceLocationId=" + locationId);
                }

                var payerScenarioId = !urlSegments[5].ToLower().TrimEnd('/').Equals("null") ?
                                            urlSegments[5].TrimEnd('/') : string.Empty;
                if (!string.IsNullOrEmpty(payerScenarioId))
                {
                    urlSearch.Append("&payerScenarioId=" + payerScenarioId);
                }

                // hasFilters is appended as a bare flag whenever segments were given, even if all
                // four values were null.
                urlSearch.Append("&hasFilters");
                
                return urlSearch.ToString();
            }

            // Reached only for an empty array, so no "?" is added.
            return string.Empty;
        }
        #endregion
    }
}
