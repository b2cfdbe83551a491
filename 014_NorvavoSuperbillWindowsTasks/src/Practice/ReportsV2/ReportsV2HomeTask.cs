/*
 * Shows the reports home page. Report categories are fetched from the report broker, filtered by
 * the user's permissions, and rendered through an XSL template into an HTML control. Each category
 * link starts a report list task. The constructor wires the control's link and key events and
 * reads the application ID. OnLoadTask loads the configuration, data and template once, guarded by
 * a flag, and keeps the DataSet in _data, where link clicks look up the clicked category.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Extensions;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.UI.Controls;
using CompatibleHtml5Control = Norvavo.Windows.UI.Controls.Tasks.CompatibleHtml5Control;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    [TaskName("Reports Home")]
    public class ReportsV2HomeTask : GenericTaskController
    {
        #region fields
        /// <summary>
        /// Created by CompatibleHtml5Control.NewInstance from the html5-only feature flag; the same
        /// object is also the task's control.
        /// </summary>
        private IHtmlControl htmlControl;
        /// <summary>
        /// Table and column names expected in the DataSet returned by the broker.
        /// </summary>
        private string REPORT_PERMISSION_TABLE = "ReportPermission";
        private string REPORT_CATEGORY_TABLE = "ReportCategory";
        private string REPORT_CATEGORY_ID = "ReportCategoryID";
        private string REPORT_CATEGORY_NAME = "Name";
        private string _softwareApplicationID;
        private DataSet _data;
        /// <summary>
        /// Set after the first OnLoadTask even if the data failed to load, so later loads neither
        /// refetch nor re-render.
        /// </summary>
        private bool _loadedBehavior;
        private bool _behaviorShowOldReports;
        internal XmlElement _configuration;
        #endregion fields

        #region methods
        public ReportsV2HomeTask()
        {
            htmlControl = CompatibleHtml5Control.NewInstance(CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-use-only-html5"));
            _control = (Control)htmlControl;

            htmlControl.LinkClicked += new LinkClickedHandler(Link_Click);
            htmlControl.PreviewKeyDown += new PreviewKeyDownEventHandler(HtmlControl_PreviewKeyDown);

            // Read from the app settings and passed unchanged to the broker's category query.
            _softwareApplicationID = ConfigurationManager.AppSettings["SoftwareApplicationId"];
        }

        public override void OnLoadTask()
        {
            if (!_loadedBehavior)
            {
                _configuration = base.getConfiguration();

                // Getting the configuration
                string r = ConfigurationHelper.getBehaviorText(_configuration, "showOldReports");
                // Only the exact lowercase string "true" turns this on; any other value leaves it
                // off.
                _behaviorShowOldReports = "true".Equals(r);
                XmlDocument XSLTemplate = base.LoadXslTemplate(this.TaskName, "XSLTemplates");

                // Without a template nothing is rendered, but the title is still set and the task
                // is still marked loaded.
                if (XSLTemplate != null)
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    _data = this.GetData();
                    // A failed service call returns null; GetData has already reported it, so
                    // nothing is rendered.
                    if (_data != null)
                    {
                        // Filtering runs before GetXml, so removed categories never reach the
                        // rendered page.
                        EnforceSecurity(_data);
                        string toBeLoaded = _data.GetXml();
                        xmlDocument.LoadXml(toBeLoaded);
                        htmlControl.TransformSource = XSLTemplate;
                        htmlControl.TransformData = xmlDocument;
                        htmlControl.RenderWithFilter(htmlControl.GetRenderFilterHandler());
                    }
                }
                base.SetTitle("Reports Home");
                _loadedBehavior = true;
            }
        }

        private static XmlDocument LoadDocumentFromResource(Type type, string name)

        {
            Assembly assembly = Assembly.GetCallingAssembly();
            XmlTextReader reader = new XmlTextReader(assembly.GetManifestResourceStream(type.Namespace + ".Data." + name));
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(reader);
            return xmlDocument;
        }

        private bool Link_Click(string link)
        {
            try
            {
                // Links not of the form section:N are left unhandled by returning false.
                if (!link.StartsWith("section:"))
                    return false;

                // Example: section:12 gives category ID 12, which is looked up through the table's
                // primary key. A non-numeric suffix, or a table without a primary key, throws; the
                // catch reports it and returns false.
                int requestIndex = Convert.ToInt32(link.Substring("section:".Length));

                DataRow reportMenuData = _data.Tables[REPORT_CATEGORY_TABLE].Rows.Find(requestIndex);

                if (reportMenuData == null)
                    return false;

                TaskRequest request = new TaskRequest();
                request.TaskName = reportMenuData["TaskName"].ToString();
                request.RequestMode = RequestMode.StartTask;
                // The category's ID and name become the list parameters; the area's StartTask
                // opens CustomReportsTask when that name is Custom.
                request.Parameters = new ReportListParameters(Convert.ToInt32(reportMenuData[REPORT_CATEGORY_ID]), Convert.ToString(reportMenuData[REPORT_CATEGORY_NAME]));
                this.OnSwitchTo(request);

                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                return false;
            }
        }

        private void HtmlControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
                this.Close();
        }

        private DataSet GetData()
        {
            DataSet data = null;
            try
            {
                Norvavo.Superbill.BrokerServer.Definition.IReportBroker broker = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetReportBroker();
                QueryServiceResponse response = broker.GetReportCategories(_softwareApplicationID);

                // A failed response is reported without rethrowing, and null is returned, which
                // OnLoadTask treats as nothing to render.
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return data;
                }

                data = response.Data;
                if (_behaviorShowOldReports)
                {
                    // The six values must fit the first table's columns, or Rows.Add throws and
                    // the catch below reports it.
                    data.Tables[0].Rows.Add(new object[] { 100, 100, "[[image[Practice.ReportsV2.Images.reports.gif]]]", "(Old reports here)", "", "Reports Home (Old)" });
                }

                return data;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);

            }
            return data;
        }

        private void EnforceSecurity(DataSet data)
        {
            // Removes each category the user lacks permission for, finding a category's
            // permissions by matching its name in the permission table.
            DataTable reportCategory = data.Tables[REPORT_CATEGORY_TABLE];
            DataTable reportPermission = data.Tables[REPORT_PERMISSION_TABLE];

            DataView view = reportPermission.DefaultView;

            ArrayList reportCategoryRowsToDelete = new ArrayList();
            foreach (DataRow row in reportCategory.Rows)
            {
                Norvavo.Superbill.BrokerServer.Definition.SecurityPermissions reportCategoryPermissionSet = new Norvavo.Superbill.BrokerServer.Definition.SecurityPermissions();
                // Single quotes are doubled so that a name with an apostrophe still forms a valid
                // RowFilter string literal.
                view.RowFilter = "Name = '" + Convert.ToString(row["Name"]).Replace("'", "''") + "'";

                // If it's "Reports Guide" or "Custom", check for any reports permissions, otherwise remove the category
                if (row["Name"].ToString() != "Reports Guide" && row["Name"].ToString() != "Custom")
                {
                    foreach (DataRowView viewRow in view)
                    {
                        // PermissionValue is parsed by name, ignoring case; a value that is not a
                        // SecurityPermission name throws, and this method does not catch it.
                        reportCategoryPermissionSet.Add(
                            (Norvavo.Superbill.BrokerServer.Definition.SecurityPermission)
                                Enum.Parse(
                                    typeof(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission),
                                    viewRow["PermissionValue"].ToString(),
                                    true));
                    }

                    // The category stays if the user holds any one of the permissions listed for
                    // it.
                    if (!SystemSettingsController.HasAnyPermission(reportCategoryPermissionSet))
                    {
                        reportCategoryRowsToDelete.Add(row);
                    }
                }
                else if (!SystemSettingsController.HasAnyPermission(SystemSettingsController.ReportPermissions))
                {
                    reportCategoryRowsToDelete.Add(row);
                }
            }

            // Rows are removed after the loop because changing the Rows collection while it is
            // being enumerated throws.
            foreach (DataRow row in reportCategoryRowsToDelete)
            {
                reportCategory.Rows.Remove(row);
            }

            // In this step the old-reports row is added only for users with the ViewAuditTable
            // permission.
            if (_behaviorShowOldReports && SystemSettingsController.HasPermission(SecurityPermission.ViewAuditTable))
            {
                data.Tables[0].Rows.Add(new object[] { 100, 100, "[[image[Practice.ReportsV2.Images.reports.gif]]]", "(Old reports here)", "", "Reports Home (Old)" });
            }
        }
        #endregion methods
    }
}
