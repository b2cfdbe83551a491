/*
 * Lists the reports of one category in an HTML control and opens a clicked report as a new task.
 * The constructor fetches the report rows from the report broker and drops the rows the user may
 * not see. It then renders the remaining DataSet as XML through an XSL template. The filtered
 * DataSet stays in _data, where Link_Click finds the clicked report by its key and switches to
 * that row's task, passing the row's columns as parameters.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using System;
using System.Collections;
using System.Data;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Extensions;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using DrawingBitmap = System.Drawing.Bitmap;
using DrawingImage = System.Drawing.Image;
using DrawingSize = System.Drawing.Size;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.Configuration;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    [TaskName("Report List")]
    public class ReportListTask : GenericTaskController
    {
        /// <summary>
        /// Column names read from each report row; REPORT_PARAMETERS is also the key under which
        /// the row's parameter XML is handed to the opened task.
        /// </summary>
        private const string REPORT_PARAMETERS = "ReportParameters";
        private const string REPORT_NAME = "Name";
        private const string REPORT_CONFIG_ID = "ReportConfigID";
        private const string REPORT_PARTITION_ID = "ReportPartitionID";
        private const string REPORT_PATH = "ReportPath";
        private const string REPORT_ID = "ReportID";

        #region Attributes

        private IHtmlControl _htmlControl;
        private int _practiceID;
        private int _reportCategoryID;
        private string _softwareApplicationID;
        /// <summary>
        /// Holds the rows after security filtering, so a report removed from the rendered list also
        /// cannot be found when a link is clicked.
        /// </summary>
        private DataSet _data;

        #endregion

        #region CTOR

        public ReportListTask(int practiceID, int reportCategoryID, string title)
        {
            _practiceID = practiceID;
            _reportCategoryID = reportCategoryID;
            // The same setting is passed to the broker in GetData to choose which reports come
            // back.
            _softwareApplicationID = ConfigurationManager.AppSettings["SoftwareApplicationId"];

            _htmlControl = CompatibleHtml5Control.NewInstance(CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-use-only-html5"));
            _control = (Control)_htmlControl;
            _htmlControl.LinkClicked += new LinkClickedHandler(Link_Click);
            _htmlControl.PreviewKeyDown += HtmlControl_PreviewKeyDown;

            // Without a template nothing is fetched or rendered, and _data stays null.
            XmlDocument xmlTemplate = LoadXslTemplate(TaskName, "XSLTemplates");

            if (xmlTemplate != null)
            {
                XmlDocument xmlData = new XmlDocument();

                // GetData returns null when the broker call fails or throws, and then nothing
                // is rendered.
                _data = GetData();
                if (_data != null)
                {
                    // Rebranding rewrites the Description column before serialization, so the
                    // rendered text shows the rewritten values.
                    AppearanceManager.RebrandDataRows(_data.Tables["REPORT"], new[] { "Description" });
                    // Filtering must precede GetXml, because the XML snapshot taken next is what
                    // gets rendered; rows removed later would still appear.
                    EnforceSecurity(_data);
                    xmlData.LoadXml(_data.GetXml());
                    _htmlControl.TransformSource = xmlTemplate;
                    _htmlControl.TransformData = xmlData;
                    _htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());
                }
            }

            SetTitle(title);
        }

        #endregion

        #region Events

        /// <summary>
        /// A link of the form "section:12" casts 12 to ReportType and uses it as the primary-key
        /// value of the report row. Returns true only when a task switch was requested. Other links
        /// and unknown keys return false, as does any exception, such as int.Parse failing on a
        /// non-numeric suffix; the exception first goes to ExceptionHandler.
        /// </summary>
        private bool Link_Click(string link)
        {
            try
            {
                // Check if section type
                if (!link.StartsWith("section:"))
                {
                    return false;
                }

                XmlDocument xmlParameterValues = null;
                ReportType requestedSection = (ReportType)int.Parse(link.Substring("section:".Length));

                // Rows.Find searches the table's primary key, so the table must define one.
                DataRow reportRow = _data.Tables["Report"].Rows.Find(requestedSection);

                if (reportRow == null)
                {
                    return false;
                }

                // Only a non-blank ReportParameters value is parsed; otherwise null is passed on
                // under that key. Malformed XML makes LoadXml throw, ending in the catch.
                if (reportRow[REPORT_PARAMETERS] != DBNull.Value
                    && reportRow[REPORT_PARAMETERS].ToString().Trim() != string.Empty)
                {
                    string parameters;

                    parameters = reportRow[REPORT_PARAMETERS].ToString();
                    xmlParameterValues = new XmlDocument();
                    xmlParameterValues.LoadXml(parameters);
                }

                TaskRequest taskRequest = new TaskRequest();

                taskRequest.TaskName = reportRow["TaskName"].ToString();
                taskRequest.RequestMode = RequestMode.DataConnected;

                var generalParameters = new Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters();
                // Convert.ToInt32 throws on DBNull, so these ID columns must be filled for every
                // listed report.
                generalParameters.Add(REPORT_CONFIG_ID, Convert.ToInt32(reportRow[REPORT_CONFIG_ID]));
                generalParameters.Add(REPORT_PARTITION_ID, Convert.ToInt32(reportRow[REPORT_PARTITION_ID]));
                generalParameters.Add(REPORT_PATH, Convert.ToString(reportRow[REPORT_PATH]));
                // The Name column is passed twice, as ReportTitle and as ReportName;
                // Convert.ToString turns DBNull into an empty string instead of throwing.
                generalParameters.Add("ReportTitle", Convert.ToString(reportRow[REPORT_NAME]), true);
                generalParameters.Add("ReportId", Convert.ToInt32(reportRow[REPORT_ID]));
                generalParameters.Add("ReportName", Convert.ToString(reportRow[REPORT_NAME]));
                generalParameters.Add(REPORT_PARAMETERS, xmlParameterValues);
                taskRequest.Parameters = generalParameters;

                OnSwitchTo(taskRequest);

                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);

                return false;
            }
        }

        /// <summary>
        /// KeyData includes modifier keys, so only a plain Escape closes the task; Shift+Escape
        /// does not.
        /// </summary>
        private void HtmlControl_PreviewKeyDown(Object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                Close();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the broker's report DataSet for the category and application. Returns null after
        /// an unsuccessful response or an exception, either of which is first reported to
        /// ExceptionHandler.
        /// </summary>
        private DataSet GetData()
        {
            DataSet data = null;

            try
            {
                IReportBroker broker = BrokerFactory.GetReportBroker();
                var response = broker.GetReports(_reportCategoryID, _softwareApplicationID);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);

                    return data;
                }

                data = response.Data;
                
                return data;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }

            return data;
        }

        /// <summary>
        /// Removes any rows from the DataSet containing report information, once the user does not have permissions to view the report
        /// </summary>
        private void EnforceSecurity(DataSet data)
        {
            // Rows are collected first and removed after the loop, because removing from Rows
            // while enumerating it throws InvalidOperationException.
            ArrayList removedRows = new ArrayList();
            DataTable repotsTable = data.Tables["Report"];
            foreach (DataRow reportRow in repotsTable.Rows)
            {
                // The patient statements delivery report is dropped unless the practice has this
                // feature flag on; the task name comparison ignores case.
                if (reportRow["TaskName"].ToString().Equals("ReportPatientStatementsDelivery", StringComparison.OrdinalIgnoreCase)
                    && !CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.pm-statements-reports-galvatron"))
                {
                    removedRows.Add(reportRow);
                    continue;
                }

                var menuName = reportRow["MenuName"].ToString();
                // These two menu entries are not tied to one permission; they stay if the user
                // holds any report permission.
                if (menuName == "Reports Guide" || menuName == "Reports Index")
                {
                    if (!Norvavo.Superbill.Windows.Tasks.Controllers.SystemSettingsController.HasAnyPermission(Norvavo.Superbill.Windows.Tasks.Controllers.SystemSettingsController.ReportPermissions))
                        removedRows.Add(reportRow);
                }
                else
                {
                    // PermissionValue must name a SecurityPermission member, ignoring case;
                    // otherwise Enum.Parse throws and the exception leaves this method.
                    var reportPermission = (SecurityPermission)Enum.Parse(typeof(SecurityPermission), Convert.ToString(reportRow["PermissionValue"]), true);
                    if (reportRow[REPORT_NAME].ToString() == "Revenue Cycle Performance")
                    {
                        var authBroker = BrokerFactory.GetAuthenticationBroker();
                        // This report is removed only when both checks fail, that is when the user
                        // lacks its permission and the practice-health access flag is false. The
                        // authentication broker is requested only for this row.
                        if (!Norvavo.Superbill.Windows.Tasks.Controllers.SystemSettingsController.HasPermission(reportPermission) && !authBroker.GetUserControllableFeatureAccessFlag(_practiceID, "practice-health")) removedRows.Add(reportRow);
                    }
                    else
                    {
                        if (!Norvavo.Superbill.Windows.Tasks.Controllers.SystemSettingsController.HasPermission(reportPermission))
                            removedRows.Add(reportRow);
                    }
                }
            }

            foreach (DataRow rowToRemove in removedRows)
            {
                repotsTable.Rows.Remove(rowToRemove);
            }
        }

        #endregion
    }
}
