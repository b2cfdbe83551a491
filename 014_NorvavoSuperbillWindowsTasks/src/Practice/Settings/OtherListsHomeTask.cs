/*
 * Shows the Other Lists home page, listing the list-maintenance screens the user may open. The
 * page is rendered from a permission-filtered section table through an XSL template in an HTML
 * control. The practice id passed to the constructor decides two of the rows. Clicking a section
 * link rebuilds the table, finds the row by id and switches to its task after the current one,
 * passing the row's parameters when it has any. Escape closes the task.
 */
using System;
using System.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using System.Data;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Extensions;
using System.Xml;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    [TaskName("Other Lists Home")]
    public class OtherListsHomeTask : GenericTaskController
    {
        private IHtmlControl _htmlControl;

        /// <summary>
        /// Only values above -1 enable the Referring Physicians and Categories rows.
        /// </summary>
        private int _practiceID;

        internal XmlElement _configuration;

        public override string Title
        {
            get
            {
                return "Other Lists Home";
            }
        }

        public OtherListsHomeTask(int practiceID)
        {
            _practiceID = practiceID;
            // The html5 feature flag decides which control NewInstance creates, and the control
            // also becomes the task's _control.
            _htmlControl = CompatibleHtml5Control.NewInstance(Norvavo.Superbill.Windows.Tasks.Controllers.CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-use-only-html5"));
            _control = (Control)_htmlControl;
            _htmlControl.PreviewKeyDown += new PreviewKeyDownEventHandler(HtmlControl_PreviewKeyDown);
        }

        public override void OnLoadTask()
        {
            _configuration = getConfiguration();

            // When no template exists for this task name, nothing renders and link clicks stay
            // unhandled.
            XmlDocument template = LoadXslTemplate(TaskName, "XSLTemplates");

            if (template != null)
            {
                DataSet ds = GetData();

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(ds.GetXml());

                _htmlControl.TransformSource = template;
                _htmlControl.TransformData = doc;

                _htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());
                _htmlControl.LinkClicked += new LinkClickedHandler(HTML_LinkClicked);
            }
        }

        private bool HTML_LinkClicked(string link)
        {
            if (link.StartsWith("section:"))
            {
                var id = link.Substring("section:".Length);
                // Because the table is rebuilt on each click, a row hidden by permissions or by a
                // practice id of -1 is not found. The click then returns false instead of
                // switching.
                var row = GetData().Tables["section"].Rows.Find(id);
                if (row != null)
                {
                    var request = new TaskRequest();
                    request.TaskName = row["taskname"].ToString();
                    request.RequestMode = RequestMode.OnlyAfterCurrent;
                    // Only the Referring Physicians row stores a parameters object. The other rows
                    // hold DBNull.Value, which the as cast turns into a null Parameters.
                    if (row["parameters"] != null)
                    {
                        request.Parameters = row["parameters"] as ParametersObject;
                    }
                    OnSwitchTo(request);
                    return true;
                }
            }

            return false;
        }

        private void HtmlControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
                Close();
        }

        private void Event_ManageTemplates(object sender, EventArgs args)
        {
            TaskRequest request = new TaskRequest();
            request.TaskName = "Template Browser";
            request.RequestMode = RequestMode.OnlyAfterCurrent;
            OnSwitchTo(request);
        }

        private DataSet GetData()
        {
            var sections = new DataSet("sections");
            var sectionTable = new DataTable("section");
            sectionTable.Columns.Add("id", typeof(string));
            sectionTable.Columns.Add("image", typeof(string));
            sectionTable.Columns.Add("name", typeof(string));
            sectionTable.Columns.Add("description", typeof(string));
            sectionTable.Columns.Add("taskname", typeof(string));
            sectionTable.Columns.Add("parameters", typeof(ParametersObject));
            // The id primary key lets Rows.Find locate a row from the id in a section link, so ids
            // must stay unique.
            sectionTable.PrimaryKey = new[] { sectionTable.Columns["id"] };
            if (SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.AccessAttorneysListMaintenance))
            {
                sectionTable.Rows.Add(new[] { "100", "[[image[Admin.General.Images.settings.gif]]]", "Attorneys", "Manage the name, address, and phone numbers of attorneys.", "Attorney Browser" });
            }

            if (SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.EditCompanyInformationForEmployers))
            {
                sectionTable.Rows.Add(new[] { "110", "[[image[Admin.General.Images.settings.gif]]]", "Employers", "Manage the name and address of employers.", "Employer Browser" });
            }
            if (SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.WorkersCompContactList_Access))
            {
                sectionTable.Rows.Add(new[] { "120", "[[image[Admin.General.Images.settings.gif]]]", "Workers' Compensation Offices", "Manage the name and contact information for workers' compensation offices.", "Workers Comp Contact Browser" });
            }

            // This object is built on every call and stored in the row below. Each click therefore
            // hands the Provider Browser a new GeneralParameters with the referring doctor filter
            // and the Referring Physicians title.
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("DoctorFilterType", BrokerServer.Definition.DoctorFilterType.Referring, true);
            parameters.Add("TaskTitle", "Referring Physicians", true);
            if (SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.EditProvidersNoExternalProviders) && _practiceID > -1)
            {
                // An object array is used here because, unlike the string rows, this row carries a
                // sixth parameters value.
                sectionTable.Rows.Add(new object[] { "130", "[[image[Practice.General.Images.settings.gif]]]", "Referring Physicians", "Add or modify the name, tax id, address, phone number, and provider numbers for referring physicians.", "Provider Browser", parameters });
            }                

            if (SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.PayerScenarioGroupDetails_View))
                sectionTable.Rows.Add(new[] { "140", "[[image[Admin.General.Images.settings.gif]]]", "Payer Scenarios", "Manage the name and description, and configure whether or not to send patient statements by payer scenario.", "Payer Scenario Browser" });

            // Categories needs both the View_Location_List permission and a practice id above -1.
            if (SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.View_Location_List) && _practiceID > -1)
                sectionTable.Rows.Add(new[] { "150", "[[image[Admin.General.Images.settings.gif]]]", "Categories", "Manage a list of categories for various records within the practice.", "Category Browser" });

            // This task name matches the one on the Find Collection Categories shortcut in the
            // lists area.
            if (SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.CollectionCategoryList_View))
                sectionTable.Rows.Add(new[] { "160", "[[image[Admin.General.Images.settings.gif]]]", "Collection Categories", "Manage a list of collection categories used to track the collection status of each patient account.", "Collection Category Browser Task" });

            sections.Tables.Add(sectionTable);
            return sections;
        }
    }
}
