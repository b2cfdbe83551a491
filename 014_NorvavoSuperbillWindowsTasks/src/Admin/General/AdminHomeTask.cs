/*
 * Builds the company home page: an HTML view rendered from an XSL template and a
 * permission-filtered table of admin sections, whose links switch to the matching task. The
 * constructor chooses the HTML control by a feature flag, wires LinkClicked, renders only when the
 * template loads, and marks the task not closeable. Link_Click rebuilds the table through GetData
 * on each click, so a section id resolves only if the user still holds its permissions. A
 * finalizer hands disposal of the HTML control back to the thread that owns its handle.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Extensions;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.General
{
    [TaskName("Admin Home")]
    public class AdminHomeTask : GenericTaskController
    {
        private IHtmlControl _htmlControl;

        public AdminHomeTask()
        {
            _htmlControl = CompatibleHtml5Control.NewInstance(CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-use-only-html5"));
            _control = (Control)_htmlControl;

            // Listen for selected tasks events from control
            _htmlControl.LinkClicked += new LinkClickedHandler(Link_Click);

            // load and transform XSL template
            XmlDocument xmlXSLTemplate = LoadXslTemplate(TaskName, "XSLTemplates");

            if (xmlXSLTemplate != null)
            {
                // render the XML data with this template
                XmlDocument xmlContent = new XmlDocument();
                xmlContent.LoadXml(GetData().GetXml());

                _htmlControl.TransformSource = xmlXSLTemplate;
                _htmlControl.TransformData = xmlContent;

                _htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());
            }

            base.SetTitle("Company Home");
            SetCloseable(false);
        }

        /// <summary>
        /// Finalizer disposes the HTML control on its owning UI thread when the task is collected.
        /// </summary>
        ~AdminHomeTask()
        {
            Control control = _htmlControl as Control;
            // Finalizers run on their own thread, so Dispose is posted with BeginInvoke instead of
            // being called directly; BeginInvoke needs a created handle, so a control without one
            // is skipped.
            if (control != null && !control.IsDisposed && control.IsHandleCreated)
            {
                try
                {
                    control.BeginInvoke(new MethodInvoker(control.Dispose));
                }
                catch (InvalidOperationException)
                {
                    // The handle was destroyed meanwhile; nothing is left to dispose here.
                }
            }
        }        

        private bool Link_Click(string link)
        {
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
                    OnSwitchTo(tr);

                    return true;
                }
            }

            // Reached when the link lacks the prefix or no row has that id.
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

            // Row ids are fixed per section and none uses id 2, so ids run 1, 3, 4, 5 and 6, with
            // further gaps wherever a permission check fails.
            table.PrimaryKey = new DataColumn[] { table.Columns["id"] };

            // Practice //
            if (SystemSettingsController.HasPermission(SecurityPermission.ModifyCompanyPreferences))
            {
                table.Rows.Add("1", "[[image[Admin.General.Images.practices.gif]]]", "Practices", "Manage Practices", "Practice Browser");
            }

            // User //
            SecurityPermissions securityManageSecurityAccPermission = new SecurityPermissions();
            securityManageSecurityAccPermission.Add(
               SecurityPermission.ChangeAdministratorPassword,
                SecurityPermission.AllowAccessToCompanyUserManager,
                SecurityPermission.TailorAccessForCompanyUsers,
                SecurityPermission.TailorAccessToPhysicians
            );

            // The Security, Insurance and Settings rows each test a whole permission set with
            // HasAnyPermission, while Practices tests a single permission.
            if (SystemSettingsController.HasAnyPermission(securityManageSecurityAccPermission))
            {
                table.Rows.Add("3", "[[image[Admin.General.Images.users.gif]]]", "Security", "Manage Security Accounts and Settings", "Security Home");
            }

            // Payer //
            SecurityPermissions securityPayerPermission = new SecurityPermissions();
            securityPayerPermission.Add(
                SecurityPermission.EditPayers,
                SecurityPermission.EditPayerPlans,
                SecurityPermission.EditClaimFormTypes
            );

            if (SystemSettingsController.HasAnyPermission(securityPayerPermission))
            {
                table.Rows.Add("4", "[[image[Admin.General.Images.insurance.gif]]]", "Insurance", "Manage Insurance Companies and Plans", "Payers Home");
            }

            // Setting //
            SecurityPermissions securitySettingsPermission = new SecurityPermissions();
            securitySettingsPermission.Add(
                SecurityPermission.ProcedureTemplateBrowse,
                SecurityPermission.FeeScheduleBrowse,
                SecurityPermission.FeeScheduleBrowseOthers,
                SecurityPermission.DaysAndUnitsCalculatorBrowse,
                SecurityPermission.EditAttorneys,
                SecurityPermission.EditAttorneyGroups,
                SecurityPermission.EditEmployerGroups,
                SecurityPermission.EditEmployers
            );

            // These eight permissions gate the link to Admin Settings Home, the name
            // SettingsHomeTask carries; that task runs its own per-section checks when it builds
            // its page.
            if (SystemSettingsController.HasAnyPermission(securitySettingsPermission))
            {
                table.Rows.Add("5", "[[image[Admin.General.Images.settings.gif]]]", "Settings", "Settings Home", "Admin Settings Home");
            }

            // The report row tests a permission set held by SystemSettingsController instead of
            // one built here.
            if (SystemSettingsController.HasAnyPermission(SystemSettingsController.ReportPermissionsAdministrator))
            {
                table.Rows.Add("6", "[[image[Admin.General.Images.reports.gif]]]", "Reports", "View Reports", "Reports Home");
            }

            ds.Tables.Add(table);

            return ds;
        }
    }
}
