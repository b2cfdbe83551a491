/*
 * Shows the codes home page by running an XSL template over an XML copy of a permission-filtered
 * list of sections, and renders the result in an HTML control. Clicking a "section:<id>" link
 * rebuilds that same list, finds the row by id and switches to the task named in its taskname
 * column, so permissions are checked again at click time. Escape closes the task. The Event_Manage
 * handlers each build a Show request for one fixed browser task name and pass it to OnSwitchTo.
 */
using System;
using System.Windows;
using System.Windows.Forms;

using System.Xml;

using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Tasks;

using System.Data;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Extensions;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes
{
    [TaskName("Codes Home")]
    public class CodesHomeTask : GenericTaskController
    {
        private IHtmlControl _htmlControl;

        public CodesHomeTask()
        {
            // A customer feature flag decides which HTML control variant is created. The same
            // instance serves as both the link/key event source and, through the cast, the task's
            // hosted control.
            _htmlControl = CompatibleHtml5Control.NewInstance(CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-use-only-html5"));
            _control = (Control) _htmlControl;
            
            _htmlControl.LinkClicked += new LinkClickedHandler(Link_Click);
            _htmlControl.PreviewKeyDown+=new PreviewKeyDownEventHandler(HtmlControl_PreviewKeyDown);

            // The template is looked up by the task's name in "XSLTemplates"; when none is found,
            // no transform data is set and nothing is rendered.
            XmlDocument xslDoc = LoadXslTemplate(TaskName, "XSLTemplates");

            if (xslDoc != null)
            {
                XmlDocument doc = new XmlDocument();
                // DataSet.GetXml writes a "sections" root element holding one "section" element
                // per row, with id, image, name, description and taskname child elements, which is
                // the shape the template receives.
                doc.LoadXml(GetData().GetXml());

                _htmlControl.TransformSource = xslDoc;
                _htmlControl.TransformData = doc;
                _htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());
            }
            
            SetTitle("Codes Home");
        }

        /// <summary>
        /// Returns true only when the link was handled. Example: "section:3" strips to "3", and
        /// Rows.Find returns the Procedure Categories row only if the user holds
        /// ViewProcedureCodeCategory; that row's taskname "Procedure Code Category Browser Task" is
        /// then requested in Show mode. Links without the prefix, or with an id the user cannot
        /// see, return false.
        /// </summary>
        private bool Link_Click(string link)
        {
            if (link.StartsWith("section:"))
            {
                string section = link.Substring("section:".Length);

                // Find works here because GetData sets "id" as the table's primary key.
                DataRow rw = GetData().Tables["section"].Rows.Find(section);
                if (rw != null)
                {
                    String taskname = rw["taskname"].ToString();
                    TaskRequest request = new TaskRequest();
                    request.TaskName = taskname;
                    request.RequestMode = RequestMode.Show;
                    OnSwitchTo(request);

                    return true;
                }
            }

            return false;
        }

        private void HtmlControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // KeyData includes modifiers, so only a bare Escape closes the task; Shift+Escape does
            // not match.
            if (e.KeyData == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Each of these handlers builds a Show-mode request carrying only a task name and passes
        /// it to OnSwitchTo, as Link_Click does for a clicked section.
        /// </summary>
        private void Event_ManageDiagnoses(object sender, EventArgs args)
        {
            TaskRequest request = new TaskRequest();

            request.TaskName = "Diagnosis Browser";
            request.RequestMode = RequestMode.Show;

            OnSwitchTo(request);
        }

        private void Event_ManageProcedures(object sender, EventArgs args)
        {
            TaskRequest request = new TaskRequest();

            request.TaskName = "Procedure Browser";
            request.RequestMode = RequestMode.Show;

            OnSwitchTo(request);
        }
        private void Event_ManagerProcedureCategories(object sender, EventArgs args)
        {
            TaskRequest request = new TaskRequest();

            request.TaskName = "Procedure Category Browser";
            request.RequestMode = RequestMode.Show;

            OnSwitchTo(request);
        }


        private void Event_ManageAdjustments(object sender, EventArgs args)
        {
            TaskRequest request = new TaskRequest();

            request.TaskName = "Adjustment Browser";
            request.RequestMode = RequestMode.Show;

            OnSwitchTo(request);
        }

        private void Event_ManageModifiers(object sender, EventArgs args)
        {
            TaskRequest request = new TaskRequest();

            request.TaskName = "Modifier Browser";
            request.RequestMode = RequestMode.Show;

            OnSwitchTo(request);
        }

        /// <summary>
        /// Builds a new data set on every call, adding only the rows whose view permission the user
        /// holds, with fixed ids "1" to "5" that the template's links carry back to Link_Click.
        /// With no permissions the table is empty and the page lists no sections.
        /// </summary>
        private DataSet GetData()
        {
            DataSet dataSet = new DataSet("sections");
            DataTable tbl = new DataTable("section");
            tbl.Columns.Add("id", typeof(string));
            tbl.Columns.Add("image", typeof(string));
            tbl.Columns.Add("name", typeof(string));
            tbl.Columns.Add("description", typeof(string));
            tbl.Columns.Add("taskname", typeof(string));
            tbl.PrimaryKey = new DataColumn[] { tbl.Columns["id"] };


            if (SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.ViewCodesProcedures))
            {
                // Values are given in column order: id, image, name, description, taskname.
                tbl.Rows.Add("1", "[[image[Admin.Codes.Images.procedures.gif]]]",
                        "Procedures", "Setup and maintain the code, description, default units, active/inactive state, and other settings associated with procedures.",
                        "Procedure Browser");
            }

            
            if (SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.ViewCodesModifiers))
            {
                tbl.Rows.Add("2", "[[image[Admin.Codes.Images.proceduremodifiers.gif]]]",
                        "Procedure Modifiers", "Setup and maintain the code and name of procedure modifiers.",
                        "Modifier Browser");
            }
          
            
            if (SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.ViewProcedureCodeCategory))
            {
                tbl.Rows.Add("3", "[[image[Admin.Codes.Images.procedures.gif]]]",
                        "Procedure Categories", "Setup and maintain the name and description of procedure categories used for grouping procedures on reports.",
                        "Procedure Code Category Browser Task");
            }
           
            
            if (SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.ViewCodesDiagnoses))
            {
                tbl.Rows.Add("4", "[[image[Admin.Codes.Images.diagnoses.gif]]]",
                    "Diagnoses", "Setup and maintain the code, description, and active/inactive state of diagnoses.",
                    "Diagnosis Browser");
            }
            

            if (SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.ViewAdjustmentCodes))
            {
                tbl.Rows.Add("5", "[[image[Admin.Codes.Images.codes.gif]]]",
                "Adjustment Codes", "Setup and maintain your custom adjustment codes and map them to industry standard HIPAA adjustment reason codes used for electronic claim and remittance.",
                    "Adjustment Browser");
            }
            

            dataSet.Tables.Add(tbl);

            return dataSet;
        }
    }
}
