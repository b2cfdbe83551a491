/*
 * Shows the practice settings home page as HTML rendered from an XSL template and a table of
 * sections built from the user's permissions. OnLoadTask converts GetData's data set to XML and,
 * only if the task's template is found, renders it and listens for link clicks. A "section:" link
 * rebuilds the same table, looks up the section by id and switches to the task named in that row,
 * passing its parameters. Pressing Escape closes the task.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.Text.RegularExpressions;

using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Tasks;

using Norvavo.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.Tasks.Extensions;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    [TaskName("Practice Settings Home")]
    public class PracticeSettingsHomeTask : GenericTaskController
    {
        private IHtmlControl _htmlControl;    

        public override string Title
        {
            get
            {
                return "Practice Settings Home";
            }
        }

        public PracticeSettingsHomeTask()
        {
            // The feature flag decides which HTML control NewInstance returns. The same object
            // serves as the task's Windows Forms control and as the renderer.
            _htmlControl = CompatibleHtml5Control.NewInstance(CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-use-only-html5"));
            _control = (Control)_htmlControl;
            
            _htmlControl.PreviewKeyDown += HtmlControl_PreviewKeyDown;
        }

        internal XmlElement _configuration = null;
        public override void OnLoadTask()
        {
            _configuration = getConfiguration();
            
            // If no template is found, nothing is rendered and no link handler is attached, so the
            // page's links do nothing.
            XmlDocument xslt = LoadXslTemplate(this.TaskName, "XSLTemplates");
            if (xslt != null)
            {
                DataSet data = GetData();

                XmlDocument xml = new XmlDocument();
                // GetXml writes a <sections> root containing one <section> element per row, with
                // one child element per column, and the XSL template is applied to that XML.
                xml.LoadXml(data.GetXml());

                _htmlControl.TransformSource = xslt;
                _htmlControl.TransformData = xml;
                _htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());
                _htmlControl.LinkClicked += new LinkClickedHandler(HTML_LinkClicked);
            }
        }

        private bool HTML_LinkClicked(string link)
        {
            if (link.StartsWith("section:"))
            {
                // For "section:30", sectionPath is "30", which Find matches against the string id
                // column; that gives the Providers row when the user holds that permission.
                string sectionPath = link.Substring(("section:").Length);

                // The table is rebuilt on every click, so a section whose permission the user does
                // not hold at that moment is not found and the click goes unhandled.
                DataSet data = GetData();

                // Find works only because GetData sets id as the table's primary key.
                DataRow sectionRow = data.Tables["section"].Rows.Find(sectionPath);
                if (sectionRow != null)
                {
                    TaskRequest t = new TaskRequest();
                    t.TaskName = sectionRow["taskname"].ToString();
                    t.RequestMode = RequestMode.Normal;
                    if(sectionRow["parameters"] != null)
                    {
                        // Rows added with five values hold DBNull in this column, and the as cast
                        // turns DBNull into null Parameters.
                        t.Parameters = sectionRow["parameters"] as ParametersObject;
                    }

                    OnSwitchTo(t);
                    // Returning true marks the link as handled. Any other link, or an id that is
                    // not found, returns false.
                    return true;
                }
            }
            return false;
        }

        private void HtmlControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // KeyData includes modifier keys, so only Escape pressed on its own closes the task.
            if (e.KeyData == (Keys.Escape))
            {
                Close();
            }
        }

        private void Event_ManageTemplates(object sender, EventArgs args)
        {
            TaskRequest t = new TaskRequest();
            t.TaskName = "Template Browser";
            t.RequestMode = RequestMode.Normal;
            OnSwitchTo(t);
        }

        private DataSet GetData()
        {
            DataSet data = new DataSet("sections");
            DataTable dt = new DataTable("section");
            dt.Columns.Add("id", typeof(string));
            dt.Columns.Add("image", typeof(string));
            dt.Columns.Add("name", typeof(string));
            dt.Columns.Add("description", typeof(string));
            dt.Columns.Add("taskname", typeof(string));
            dt.Columns.Add("parameters", typeof(ParametersObject));

            // The id key lets HTML_LinkClicked look up rows by the value in the link. Ids must
            // stay unique, or Rows.Add throws a ConstraintException.
            dt.PrimaryKey = new DataColumn[] { dt.Columns["id"] };

            bool showTemplateDesigner = false;
            // Encounter Forms appears only for a PracticeController section whose software
            // features allow encounter forms, and it also needs the template management permission
            // checked below.
            if (this.Section is PracticeController)
            {
                showTemplateDesigner = (this.Section as PracticeController).SoftwareFeatures.AllowFeature(SoftwareFeature.UseEncounterForms);
            }

            if (SystemSettingsController.HasPermission(SecurityPermission.AdminSettingsEnableEnterpriseManagement))
            {
                // Rows are added in code order, not id order: 10, 30, 40, 20, 60, 70, 50, 75. Five
                // values fill the columns from id through taskname and leave parameters as DBNull.
                dt.Rows.Add(new object[] { "10", "[[image[Practice.General.Images.settings.gif]]]", "Contact Information", "Change general information about the practice such as the name, employer id, phone numbers, and addresses.", "Practice Detail" });
            }
            // Built whether or not the permission is held, but stored only in the Providers row.
            // That makes Providers the only section that passes parameters: an AllRendering doctor
            // filter and the "Providers" title.
            GeneralParameters param = new GeneralParameters();
            param.Add("DoctorFilterType", DoctorFilterType.AllRendering);
            param.Add("TaskTitle", "Providers");
            if (SystemSettingsController.HasPermission(SecurityPermission.AdminEnableProviderManagement))
            {
                dt.Rows.Add(new object[] { "30", "[[image[Practice.General.Images.settings.gif]]]", "Providers", "Add or modify provider information such as name, tax id, address, phone numbers, and provider numbers.", "Provider Browser", param });
            }
            if (SystemSettingsController.HasPermission(SecurityPermission.AdminEnableServiceLocationManagement))
            {
                dt.Rows.Add(new object[] { "40", "[[image[Practice.General.Images.settings.gif]]]", "Service Locations", "Change information about service locations such as the name, address, place of service code, and corresponding fee schedule.", "Service Location Browser" });
            }
            if (SystemSettingsController.HasPermission(SecurityPermission.ManagementDepartmentManagement))
            {
                dt.Rows.Add(new object[] { "20", "[[image[Practice.General.Images.settings.gif]]]", "Departments", "Add or modify departments for providers.", "Department Browser" });
            }

            // Group Numbers also requires IsNewMode to be false, even when the permission is held.
            if (SystemSettingsController.HasPermission(SecurityPermission.AdminSettingsEnableGroupNumberManagement) && !CustomerSettingsController.Instance.IsNewMode)
            {
                dt.Rows.Add(new object[] { "60", "[[image[Practice.General.Images.settings.gif]]]", "Group Numbers", "Configure group numbers associated with the practice such as Medicare, Medicaid, and other group numbers", "Group Number Browser" });
            }

            if (SystemSettingsController.HasPermission(SecurityPermission.ModuleBrowserContracts))
            {
                dt.Rows.Add(new object[] { "70", "[[image[Practice.General.Images.settings.gif]]]", "Contracts", "Setup contracts to track expected reimbursements and follow-up on unpaid claims.", "Contract Browser" });
            }

            if (SystemSettingsController.HasPermission(SecurityPermission.AdminSettingsEnableTemplateManagement))
            {
                if (showTemplateDesigner)
                {
                    dt.Rows.Add(new object[] { "50", "[[image[Practice.General.Images.settings.gif]]]", "Encounter Forms", "Add or modify encounter forms.", "Template Browser" });
                }
            }

            if (SystemSettingsController.HasPermission(SecurityPermission.AdminSettingsProvisionGlobalMacroItems))
            {
                dt.Rows.Add(new object[] { "75", "[[image[Practice.General.Images.settings.gif]]]", "Procedure Macros", "Setup custom macros for faster data entry of multiple procedures and diagnoses.", "Procedure Macro Browser" });
            }

            data.Tables.Add(dt);
            return data;
        }
    }
}
