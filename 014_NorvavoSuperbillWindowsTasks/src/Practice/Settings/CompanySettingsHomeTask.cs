/*
 * Shows the company settings home page as HTML. On load, GetData builds a table of the sections
 * the current user is allowed to see, and its XML is rendered through an XSL template. Clicking a
 * link of the form section:<id> looks the id up in a freshly built table and switches to the task
 * named in that row. Pressing Escape closes the task.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Extensions;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using HtmlControl = Norvavo.Windows.UI.Controls.Tasks.GenericHtmlControl;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    [TaskName("Company Settings Home")]
    public class CompanySettingsHomeTask : GenericTaskController
    {
        private IHtmlControl _htmlControl;
        internal XmlElement _configuration;

        public override string Title
        {
            get
            {
                return "Company Settings Home";
            }
        }

        public CompanySettingsHomeTask()
        {
            _htmlControl = new HtmlControl();
            // A feature flag chooses between an HTML5-only control and another implementation; the
            // same object is then exposed as the task's WinForms control.
            _htmlControl = CompatibleHtml5Control.NewInstance(CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-use-only-html5"));
            _control = _htmlControl as Control;
            _htmlControl.PreviewKeyDown += new PreviewKeyDownEventHandler(HtmlControl_PreviewKeyDown);
        }
        
        public override void OnLoadTask()
        {
            _configuration = getConfiguration();

            // When no template is found, nothing is rendered and the link handler is never
            // attached, so the page stays empty.
            XmlDocument xslTemplate = this.LoadXslTemplate(TaskName, "XSLTemplates");

            if (xslTemplate != null)
            {
                DataSet set = GetData();
                XmlDocument doc = new XmlDocument();
                // The DataSet serialises as a sections root with one section element per row, and
                // that XML is what the template transforms.
                doc.LoadXml(set.GetXml());

                _htmlControl.TransformSource = xslTemplate;
                _htmlControl.TransformData = doc;
                _htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());
                _htmlControl.LinkClicked += new LinkClickedHandler(HTML_LinkClicked);
            }
        }

        private bool HTML_LinkClicked(string link)
        {
            // Example: the link section:5 gives the id 5, which finds the clearinghouse row and
            // opens Company Clearinghouse Report Browser as a new task. Returning true marks the
            // click as handled, and false leaves it to the control.
            if (link.StartsWith("section:"))
            {
                string section = link.Substring("section:".Length);
                // Permissions are checked again at click time, so a section whose permission has
                // been removed yields no row and the click is not handled.
                DataRow row = GetData().Tables["section"].Rows.Find(section);
                if (row != null)
                {
                    TaskRequest request = new TaskRequest();
                    request.TaskName = row["taskname"].ToString();
                    request.RequestMode = RequestMode.NewTask;
                    if (row["parameters"] != null)
                    {
                        // Rows built by GetData leave this column unset, so the as cast yields
                        // null for them.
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
            {
                this.Close();
            }
        }

        private void Event_ManageTemplates(object sender, EventArgs args)
        {
            TaskRequest request = new TaskRequest();
            request.TaskName = "Template Browser";
            request.RequestMode = RequestMode.NewTask;
            OnSwitchTo(request);
        }
        
        private DataSet GetData()
        {
            DataSet data = new DataSet("sections");

            DataTable table = new DataTable("section");
            table.Columns.Add("id", typeof(string));
            table.Columns.Add("image", typeof(string));
            table.Columns.Add("name", typeof(string));
            table.Columns.Add("description", typeof(string));
            table.Columns.Add("taskname", typeof(string));
            table.Columns.Add("parameters", typeof(ParametersObject));
            // Rows.Find in the link handler needs this primary key and throws without it.
            table.PrimaryKey = new[] { table.Columns["id"] };

            if (SystemSettingsController.HasPermission(SecurityPermission.PracticeSettingPracticeBrowse))
            {
                // Each row supplies five values, which fill id, image, name, description and
                // taskname in column order and leave parameters unset.
                table.Rows.Add(new object[] 
                { 
                "0", 
                "[[image[Practice.General.Images.settings.gif]]]", 
                "Practices",
                "Setup and manage the name, national provider identifier, contact information, and your kFax settings for each practice.", 
                "Practice Browser"
                });
            }

            // retrieve all clearninghouse reports
            if (SystemSettingsController.HasPermission(SecurityPermission.PracticeSettingPracticeClearinghouseReportBrowse))
            {
                table.Rows.Add(new object[] 
                { 
                "5", 
                "[[image[Practice.General.Images.settings.gif]]]", 
                "All Clearinghouse Reports",
                "Review a list of clearinghouse reports for all practices associated with your organization.", 
                "Company Clearinghouse Report Browser"
                });
            }

            data.Tables.Add(table);

            return data;
        }

    }
}
