/*
 * Shows a settings landing page as HTML built from an XSL template and a small table of sections
 * the current user may open, and turns clicks on section links into task switches. The constructor
 * picks the HTML control by a feature flag, hooks its LinkClicked event, and renders only if the
 * template loads. GetData builds the section table from permission checks and is called again on
 * every link click, so the rows used to resolve a click reflect the permissions at that moment.
 */
using System;
using System.Data;
using System.Xml;
using System.Windows.Forms;

using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Extensions;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes
{
    [TaskName("Admin Settings Home")]
    public class SettingsHomeTask : GenericTaskController
    {
        private IHtmlControl _htmlControl;

        public SettingsHomeTask()
        {
            _htmlControl = CompatibleHtml5Control.NewInstance(CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-use-only-html5"));
            _control = (Control)_htmlControl;

            // Listen for selected tasks events from control
            _htmlControl.LinkClicked += new LinkClickedHandler(Link_Click);

            // load and transform XSL template
            XmlDocument xmlXSLTemplate = LoadXslTemplate(TaskName, "XSLTemplates");

            // When no template is found the control gets no content, but the link handler and
            // title are still set.
            if (xmlXSLTemplate != null)
            {
                // render the XML data with this template
                XmlDocument xmlContent = new XmlDocument();
                // DataSet.GetXml names elements after the data set and table, so the template sees
                // a sections root with one section element per allowed row.
                xmlContent.LoadXml(GetData().GetXml());

                _htmlControl.TransformSource = xmlXSLTemplate;
                _htmlControl.TransformData = xmlContent;

                _htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());
            }

            base.SetTitle("Settings Home");
        }

        private bool Link_Click(string link)
        {
            // The prefix is 8 characters, so a link such as section:2 yields id 2, which Rows.Find
            // looks up through the id primary key before switching to Codes Home.
            if (link.StartsWith("section:"))
            {
                // open new window
                string section = link.Substring(8);
                DataRow dr = GetData().Tables["section"].Rows.Find(section);
                if (dr != null)
                {
                    TaskRequest tr = new TaskRequest();
                    tr.TaskName = dr["taskname"].ToString();
                    tr.RequestMode = RequestMode.RequestTaskSwitch;
                    this.OnSwitchTo(tr);

                    return true;
                }
            }

            // Reached for links without the prefix and for ids with no row, such as a section the
            // user lacks permission for.
            return false;
        }

        private DataSet GetData()
        {
            DataSet ds = new DataSet("sections");
            DataTable table = new DataTable("section");

            table.Columns.Add("id", typeof(string));
            table.Columns.Add("image", typeof(string));
            table.Columns.Add("name", typeof(string));
            table.Columns.Add("description", typeof(string));
            table.Columns.Add("taskname", typeof(string));

            // The key on id is what lets Link_Click resolve a section with Rows.Find; ids are
            // fixed per section, so skipped rows leave gaps rather than renumbering.
            table.PrimaryKey = new DataColumn[] { table.Columns["id"] };

            if (SystemSettingsController.HasPermission(SecurityPermission.EditAttorneys))
            {
                table.Rows.Add("1", "[[image[Admin.Codes.Images.settings.gif]]]", "Attorneys", "Manage Attorneys", "Attorney Browser");
            }

            if (SystemSettingsController.HasAnyPermission(new SecurityPermissions(new SecurityPermission[] {
                    SecurityPermission.ProcedureTemplateBrowse,
                    SecurityPermission.FeeScheduleBrowse,
                    SecurityPermission.FeeScheduleBrowseOthers,
                    SecurityPermission.DaysAndUnitsCalculatorBrowse
                })))
            {
                table.Rows.Add("2", "[[image[Admin.Codes.Images.procedures.gif]]]", "Codes", "Codes Home", "Codes Home");
            }

            if (SystemSettingsController.HasPermission(SecurityPermission.EditEmployers))
            {
                table.Rows.Add("3", "[[image[Admin.Codes.Images.settings.gif]]]", "Employers", "Manage Employers", "Employer Browser");
            }

            if (SystemSettingsController.HasPermission(SecurityPermission.EditWorkCompOffices))
            {
                table.Rows.Add("4", "[[image[Admin.Codes.Images.settings.gif]]]", "Workers' Compensation Offices", "Manage Workers' Compensation Offices", "Workers Comp Contact Browser");
            }

            if (SystemSettingsController.HasPermission(SecurityPermission.ProcessSchedule))
            {
                table.Rows.Add("5", "[[image[Admin.Codes.Images.settings.gif]]]", "Payer Scenarios", "Manage Payer Scenarios", "Payer Scenario Browser");
            }

            ds.Tables.Add(table);

            return ds;
        }
    }
}
