/*
 * Shows the practice options home page. A table of option sections is filtered by the user's
 * permissions, the practice's software features and two application settings. That table is turned
 * into XML and rendered through an XSL template in an HTML control. Clicking a section link
 * rebuilds the table, finds the row by id and switches to the task named in that row. Escape
 * closes the task.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Extensions;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using System.Data;
using Norvavo.Superbill.Windows.Tasks.Domain;
using System.Xml;
using System.Configuration;
using DataColumn = System.Data.DataColumn;
using Xml = System.Xml;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    [TaskName("Options Home")]
    public class OptionsHomeTask : GenericTaskController
    {
        /// <summary>
        /// Created in the constructor and also assigned to the inherited _control, so it serves as
        /// this task's visible control.
        /// </summary>
        private IHtmlControl _htmlControl;

        internal XmlElement _configuration;

        public override string Title
        {
            get
            {
                return "Options Home";
            }
        }

        public OptionsHomeTask()
        {
            // The feature flag value is passed to NewInstance, which chooses the control
            // implementation.
            _htmlControl = CompatibleHtml5Control.NewInstance(CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-use-only-html5"));
            _control = (Control)_htmlControl;
            _htmlControl.PreviewKeyDown += new PreviewKeyDownEventHandler(HtmlControl_PreviewKeyDown);
        }

        public override void OnLoadTask()
        {
            _configuration = getConfiguration();

            // The template is looked up by the task name. When none is found, nothing is rendered
            // and link clicks are never wired up.
            XmlDocument template = LoadXslTemplate(TaskName, "XSLTemplates");

            if (template != null)
            {
                DataSet ds = GetData();

                XmlDocument doc = new XmlDocument();
                // DataSet.GetXml gives a sections root element with one section element per row,
                // and this is the document the XSL transform reads.
                doc.LoadXml(ds.GetXml());

                _htmlControl.TransformSource = template;
                _htmlControl.TransformData = doc;

                _htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());
                _htmlControl.LinkClicked += new LinkClickedHandler(HTML_LinkClicked);
            }
        }

        private bool HTML_LinkClicked(string link)
        {
            // Only links of the form section:<id> are handled. For example, section:10 yields the
            // id 10, which is looked up by primary key in a freshly built table.
            if (link.StartsWith("section:"))
            {
                var id = link.Substring("section:".Length);
                // GetData runs again on every click, so permissions and settings are rechecked. A
                // section the user can no longer see is not found, and the click is reported as
                // unhandled.
                var row = GetData().Tables["section"].Rows.Find(id);
                if (row != null)
                {
                    var request = new TaskRequest();
                    request.TaskName = row["taskname"].ToString();
                    request.RequestMode = RequestMode.OnlyAfterCurrent;
                    // Rows added with only five values hold DBNull.Value here, which passes this
                    // test. The as cast then leaves Parameters null.
                    if (row["parameters"] != null)
                    {
                        request.Parameters = row["parameters"] as ParametersObject;
                    }
                    OnSwitchTo(request);
                    // Returning true reports the link as handled. Any other link, or an id with no
                    // row, returns false.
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

        /// <summary>
        /// Opens the Template Browser after the current task, using the same request mode as the
        /// section links.
        /// </summary>
        private void Event_ManageTemplates(object sender, EventArgs args)
        {
            TaskRequest request = new TaskRequest();
            request.TaskName = "Template Browser";
            request.RequestMode = RequestMode.OnlyAfterCurrent;
            OnSwitchTo(request);
        }

        private DataSet GetData()
        {
            // Rows are added as positional arrays of id, image, name, description and task name.
            // The parameters column comes last and is left empty by every row in this table.
            var sections = new DataSet("sections");
            var sectionTable = new DataTable("section");
            sectionTable.Columns.Add("id", typeof(string));
            sectionTable.Columns.Add("image", typeof(string));
            sectionTable.Columns.Add("name", typeof(string));
            sectionTable.Columns.Add("description", typeof(string));
            sectionTable.Columns.Add("taskname", typeof(string));
            sectionTable.Columns.Add("parameters", typeof(ParametersObject));
            // Rows.Find in the link handler uses this primary key, so every section id must be
            // unique.
            sectionTable.PrimaryKey = new[] { sectionTable.Columns["id"] };

            if (SystemSettingsController.HasAnyPermission(new BrokerServer.Definition.SecurityPermissions(Superbill.BrokerServer.Definition.SecurityPermission.EditDayOpen, Superbill.BrokerServer.Definition.SecurityPermission.EditDayClosed)))
                sectionTable.Rows.Add(new[] { "0", "[[image[Practice.General.Images.settings.gif]]]", "Closing the Books", "Setup your practice to close the books periodically, and configure the current closing date.", "Closing the Books" });

            if (SystemSettingsController.HasAnyPermission(new BrokerServer.Definition.SecurityPermissions(Superbill.BrokerServer.Definition.SecurityPermission.SetupEncounterOptions)))
                sectionTable.Rows.Add(new[] { "5", "[[image[Practice.General.Images.settings.gif]]]", "Encounter Options", "Setup default provider(s), service location, and configure other options associated with encounter entry.", "Encounter Options" });
            // Reporting Options is added for every user. Its task name differs from its displayed
            // name, and only the task name is used to launch it.
            sectionTable.Rows.Add(new[] { "10", "[[image[Practice.General.Images.settings.gif]]]", "Reporting Options", "Configure the report closing date to constrain the end date for all reports accessed by users that do not have override permissions.", "Report Options" });

            if (SystemSettingsController.HasPermission(Superbill.BrokerServer.Definition.SecurityPermission.EditApptsEnabled) || SystemSettingsController.HasPermission(Superbill.BrokerServer.Definition.SecurityPermission.EditTmblkEnabled))
            {
                sectionTable.Rows.Add(new[] { "15", "[[image[Practice.General.Images.settings.gif]]]", "Appointment Options", "Configure appointment, calendar, timeblock, and appointment reminder settings.", "Appointment Options" });
            }

            var allowClearinghouseRemittances = false;
            var allowElectronicClaims = false;
            // Both software features stay false unless the owning section is a PracticeController.
            // In that case the electronic claims and patient statement rows never appear.
            if (this.Section is PracticeController)
            {
                allowClearinghouseRemittances = ((PracticeController)this.Section).SoftwareFeatures.AllowFeature(BrokerServer.Definition.SoftwareFeature.ClearinghouseRemittances);
                allowElectronicClaims = ((PracticeController)this.Section).SoftwareFeatures.AllowFeature(BrokerServer.Definition.SoftwareFeature.ElectronicClaims);
            }

            try
            {
                // Boolean.Parse throws when the setting is missing or is not a true/false value.
                // The empty catch then leaves the row out, so only an explicit true can show it.
                if (Boolean.Parse(ConfigurationManager.AppSettings["Clearinghouse.Claims.Enabled"]))
                {
                    if (allowElectronicClaims && SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.ViewEditOrAssignElectronicClaimsOptions))
                    {
                        sectionTable.Rows.Add(new[] { "20", "[[image[Practice.General.Images.settings.gif]]]", "Electronic Claims Options", "Configure the enrollment status for electronic claims for your practice.", "Electronic Claims Options Browser" });
                    }
                }
            }
            catch { }

            try
            {
                // This row needs the statements setting, the ClearinghouseRemittances software
                // feature and the statement options permission. Parse failures are caught the same
                // way as above.
                if (Boolean.Parse(ConfigurationManager.AppSettings["Clearinghouse.PatientStatements.Enabled"]))
                {
                    if (allowClearinghouseRemittances && SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.ViewEditOrAssignPatientStatementOptions))
                    {
                        sectionTable.Rows.Add(new[] { "150", "[[image[Practice.General.Images.settings.gif]]]", "Patient Statement Options", "Configure print and electronic submission of patient statements.", "Electronic Patient Statements Options Browser" });
                    }
                }
            }
            catch { }


            if (SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.EditBusinessRules))
            {
                sectionTable.Rows.Add(new[] { "190", "[[image[Practice.General.Images.settings.gif]]]", "Business Rules", "Add or modify business rules for printing forms.", "Business Rule Browser" });
            }
            // The table name section is what the link handler reads back from the data set.
            sections.Tables.Add(sectionTable);

            return sections;
        }
    }
}
