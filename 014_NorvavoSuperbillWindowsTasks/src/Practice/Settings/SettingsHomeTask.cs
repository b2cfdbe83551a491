/*
 * Builds the settings landing page. On load it fills a one-table DataSet with one row per settings
 * area for which the current user holds at least one permission, turns it into XML, and gives it
 * with an XSL template to an HTML control to render. A click on a link of the form "section:<id>"
 * rebuilds the same table, finds the row by its id, and switches to the task named in that row.
 * The user accounts entry may be redirected to another task name chosen from customer and user
 * details. Escape closes the task.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Extensions;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    /// <summary>
    /// Summary description for SettingsHomeTask.
    /// </summary>
    [TaskName("Settings Home")]
    public class SettingsHomeTask : GenericTaskController
    {
        /// <summary>
        /// The same object is also stored in the base _control, so the hosted control and the HTML
        /// control are one instance.
        /// </summary>
        private IHtmlControl _htmlControl;
        /// <summary>
        /// When false, the Practice and Options rows are left out; the other rows come out the same
        /// either way.
        /// </summary>
        private bool _showPracticeSettings;
        private const string LINK_DESCRIPTION_PRACTICE = "Manage practice settings including contact information, providers, service locations, departments, group numbers, contracts, encounter forms, and procedure macros.";
        private const string LINK_DESCRIPTION_INSURANCE = "Setup, maintain, and merge insurance companies and insurance plans.";
        private const string LINK_DESCRIPTION_USER_ACCOUNT = "Administer user accounts, permissions & roles for your organization.";
        private const string LINK_DESCRIPTION_CODES = "Setup and maintain procedure codes, procedure modifiers, procedure categories, diagnoses, and adjustment codes.";
        private const string LINK_DESCRIPTION_OTHER_LISTS = "Manage global lists including attorneys, employers, payer scenarios, workers' compensation offices, payment categories, and collection categories.";
        private const string LINK_DESCRIPTION_OPTIONS = "Setup and configure practice options including appointment options, closing the books, encounter options, reporting options, electronic claim options, and patient statement options.";
        private const string LINK_DESCRIPTION_COMPANY = "Setup and manage practices and view all clearinghouse reports associated with your organization.";
        /// <summary>
        /// Refreshed at the start of every OnLoadTask call.
        /// </summary>
        internal XmlElement _configuration;


        /// <summary>
        /// Gets the title of the task
        /// </summary>
        public override string Title
        {
            get
            {
                return "Settings Home";
            }
        }

        /// <summary>
        /// Initializes a new instance of SettingsHomeTask
        /// </summary>
        public SettingsHomeTask(bool showPracticeSettings)
        {
          // The state of the feature flag is passed to NewInstance, which picks the control to
          // create.
          _htmlControl = CompatibleHtml5Control.NewInstance(CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-use-only-html5"));
          _showPracticeSettings = showPracticeSettings;
          _control = (Control)_htmlControl;
          // Hooked here rather than on load, so Escape closes the task even if no template is
          // found and nothing renders.
          _htmlControl.PreviewKeyDown += new PreviewKeyDownEventHandler(HtmlControl_PreviewKeyDown);
        }

        /// <summary>
        /// hooked to Task OnLoadTask event.  Called when the task is initially loaded.  Transforms data
        /// in GetData() and XslTemplate to fill in html
        /// </summary>
        public override void OnLoadTask()
        {
            _configuration = getConfiguration();

            // When no template is found, nothing is rendered and no link handler is attached, so
            // the page stays empty and clicks are never routed.
            XmlDocument xslTemplateDocument = LoadXslTemplate(TaskName, "XSLTemplates");
            if (xslTemplateDocument != null)
            {
                //get data into datatable in the dataset
                DataSet dataSet = GetData();

                //transform the dataset for the GenericHtmlControl
                XmlDocument xmlDataDocument = new XmlDocument();
                // GetXml writes a "sections" root element with one "section" element per row and
                // one child element per non-null column, which is what the XSL template reads.
                xmlDataDocument.LoadXml(dataSet.GetXml());

                //set the XSL template and data
                _htmlControl.TransformSource = xslTemplateDocument;
                _htmlControl.TransformData = xmlDataDocument;
                _htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());

                // Attached after rendering, so link clicks are handled only for a page that was
                // actually transformed.
                _htmlControl.LinkClicked += new LinkClickedHandler(HTML_LinkClicked);
            }
        }

        /// <summary>
        /// Maps a clicked href to a task switch, for example "section:90" gives the key "90" and
        /// the User Accounts row, and returns true only when a matching row was found.
        /// </summary>
        private bool HTML_LinkClicked(string link)
        {
            const string LINK_HREF_PRACTICE = "section:";
            if (link.StartsWith(LINK_HREF_PRACTICE))
            {
                // Substring the "section:" prefix out of the "href" attribute of the "<a>" tag
                string DataRowKey = link.Substring(LINK_HREF_PRACTICE.Length);
                // The table is rebuilt instead of cached, so permissions are checked again at
                // click time and a section the user can no longer see finds no row and returns
                // false.
                DataSet allData = this.GetData();
                // Find works only because GetData sets "id" as the primary key.
                DataRow row = allData.Tables["section"].Rows.Find(DataRowKey);
                if (row != null)
                {
                    TaskRequest request = new TaskRequest();
                    request.TaskName = row["taskname"].ToString();
                    // Only the User Accounts row is redirected, because its task name may differ
                    // by feature flag and customer.
                    if (request.TaskName == "User Accounts")
                    {
                        request.TaskName = GetUserAccountTaskName();
                    }
                    request.RequestMode = RequestMode.New;
                    // Rows are added with five values, so the parameters cell holds DBNull rather
                    // than null; the check passes and the "as" cast gives null Parameters.
                    if (row["parameters"] != null)
                    {
                        request.Parameters = row["parameters"] as ParametersObject;
                    }
                    base.OnSwitchTo(request);

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Opens the encounter template browser as a new task, under the same name that
        /// TemplateBrowserTask declares.
        /// </summary>
        private void Event_ManageTemplates(object sender, EventArgs args)
        {
            TaskRequest task = new TaskRequest();
            task.TaskName = "Template Browser";
            task.RequestMode = RequestMode.New;

            OnSwitchTo(task);
        }

        /// <summary>
        /// Rows are added in order of id, 70 to 130 in steps of ten, and each is added only when
        /// the user has at least one permission from its group. The image values are tokens that
        /// are passed through to the template unchanged.
        /// </summary>
        private DataSet GetData()
        {
            DataSet data = new DataSet("sections");
            DataTable dataTable = new DataTable("section");
            dataTable.Columns.Add("id");
            dataTable.Columns.Add("image");
            dataTable.Columns.Add("name");
            dataTable.Columns.Add("description");
            dataTable.Columns.Add("taskname");
            dataTable.Columns.Add("parameters", typeof(ParametersObject));
            // Ids must stay unique, since a duplicate key would make Rows.Add throw.
            dataTable.PrimaryKey = new DataColumn[] { dataTable.Columns["id"] };

            SecurityPermissions userAccountSecurity = new SecurityPermissions();
            userAccountSecurity.Add(new SecurityPermission[] {
                SecurityPermission.PolicyObjectRead,
                SecurityPermission.PolicyObjectCreate,
                SecurityPermission.PolicyObjectEdit,
                SecurityPermission.PolicyObjectDelete
                });
            // This group gates the Insurance row, while codeSettingSecurity below gates the Codes
            // row, so CompanySettingsRead alone is enough to show Insurance.
            SecurityPermissions codesSecurity = new SecurityPermissions();
            codesSecurity.Add(new SecurityPermission[] {
                SecurityPermission.CommercialPayerRead,
                SecurityPermission.CommercialPayerCreate,
                SecurityPermission.CompanySettingsRead
                });
            SecurityPermissions otherListsSecurity = new SecurityPermissions();
            otherListsSecurity.Add(new SecurityPermission[] {
                SecurityPermission.AttorneyListBuildRead,
                SecurityPermission.EmployerListBuildRead,
                SecurityPermission.WorkersCompRead,
                SecurityPermission.PayerScenarioListBuildRead,
                SecurityPermission.PaymentCategoriesRead,
                SecurityPermission.CollectionCategoriesRead
                });

            // Practice and Options are the only rows that depend on the constructor flag.
            if (_showPracticeSettings)
            {
                SecurityPermissions practiceSecurity = new SecurityPermissions();
                practiceSecurity.Add(new SecurityPermission[] {
                SecurityPermission.ServiceLocationRead,
                SecurityPermission.ServiceLocationCreate,
                SecurityPermission.ServiceLocationEdit,
                SecurityPermission.ServiceLocationDelete,
                SecurityPermission.PatientStatementReportingRead,
                SecurityPermission.DiagnosisCodeHidingRead,
                SecurityPermission.TemplateCreate,
                SecurityPermission.TemplateDelete
                });
                // HasAnyPermission needs just one of the listed permissions, for example
                // TemplateCreate alone shows the Practice row.
                if (SystemSettingsController.HasAnyPermission(practiceSecurity))
                {
                    dataTable.Rows.Add(new object[] { "70", "[[image[Practice.General.Images.settings.gif]]]", "Practice", LINK_DESCRIPTION_PRACTICE, "Practice Settings Home" });
                }
            }
            if (SystemSettingsController.HasAnyPermission(codesSecurity))
            {
                dataTable.Rows.Add(new object[] { "80", "[[image[Admin.General.Images.insurance.gif]]]", "Insurance", LINK_DESCRIPTION_INSURANCE, "Payers Home" });
            }
            if (SystemSettingsController.HasAnyPermission(userAccountSecurity))
            {
                dataTable.Rows.Add(new object[] { "90", "[[image[Admin.General.Images.users.gif]]]", "User Accounts", LINK_DESCRIPTION_USER_ACCOUNT, "User Accounts" });
            }
            SecurityPermissions codeSettingSecurity = new SecurityPermissions();
            codeSettingSecurity.Add(new SecurityPermission[] {
                SecurityPermission.ProcedureModifierCodeRead,
                SecurityPermission.ProcedureCategoryCodeRead,
                SecurityPermission.DiagnosisCodeRead,
                SecurityPermission.AdjustmentCodeRead
                });
            // Any one of the four code read permissions shows the Codes row.
            if (SystemSettingsController.HasAnyPermission(codeSettingSecurity))
            {
                dataTable.Rows.Add(new object[] { "100", "[[image[Admin.Codes.Images.codes.gif]]]", "Codes", LINK_DESCRIPTION_CODES, "Codes Home" });
            }
            if (SystemSettingsController.HasAnyPermission(otherListsSecurity))
            {
                dataTable.Rows.Add(new object[] { "110", "[[image[Practice.General.Images.settings.gif]]]", "Other Lists", LINK_DESCRIPTION_OTHER_LISTS, "Other Lists Home" });
            }
            //Only the PracticeOptions settings needs to be hidden in the provider context, other are the same for whether
            //in practice context or in provider context
            if (_showPracticeSettings)
            {
                SecurityPermissions optionsSecurity = new SecurityPermissions();
                optionsSecurity.Add(new SecurityPermission[] {
                    SecurityPermission.PracticeAppointmentsConfigurationRead,
                    SecurityPermission.PracticeAppointmentsConfigurationEdit,
                    SecurityPermission.PracticeChargesConfigurationRead,
                    SecurityPermission.PracticeChargesConfigurationEdit,
                    SecurityPermission.PracticeReportingConfigurationRead,
                    SecurityPermission.PracticeReportingConfigurationEdit,
                    SecurityPermission.PracticePatientStatementConfigurationRead
                    });
                if (SystemSettingsController.HasAnyPermission(optionsSecurity))
                {
                    dataTable.Rows.Add(new object[] { "120", "[[image[Practice.General.Images.settings.gif]]]", "Options", LINK_DESCRIPTION_OPTIONS, "Options Home" });
                }
            }
            // Company is the only row gated by a single permission instead of a group.
            if (SystemSettingsController.HasPermission(SecurityPermission.CompanySettingsRead))
            {
                dataTable.Rows.Add(new object[] { "130", "[[image[Practice.General.Images.settings.gif]]]", "Company", LINK_DESCRIPTION_COMPANY, "Company Settings Home" });
            }

            // The table is attached only after all rows are added, so the returned DataSet always
            // holds exactly one table, possibly with no rows.
            data.Tables.Add(dataTable);
            return data;
        }

        /// <summary>
        /// Only a bare Escape closes the task; Escape combined with a modifier changes KeyData and
        /// does not match.
        /// </summary>
        private void HtmlControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Returns the classic "User Accounts" task unless the converged-settings flag is on and
        /// none of the four exemptions apply, in which case it returns "user-account-ehr". This
        /// needs two broker calls, one for the customer and one for the current user.
        /// </summary>
        private string GetUserAccountTaskName()
        {
            if (CustomerSettingsController.IsFeatureEnabled("dark-feature.converged-practice-settings"))
            {
                ICustomerBroker broker = BrokerFactory.GetCustomerBroker();
                QueryServiceResponse response = broker.GetCustomerDetail(SystemSettingsController.CustomerId);
                // Defaulting to now means a failed or empty customer lookup counts as a customer
                // created after the cutoff.
                DateTime customerCreatedDate = DateTime.Now;
                bool isInternalSupport = false;
                if (response.Success && response.Data.Tables.Count > 0 && response.Data.Tables[0].Rows.Count > 0)
                {
                    // Indexing a DataRow gives DBNull, not null, for an empty cell, so that is
                    // checked too.
                    if (response.Data.Tables[0].Rows[0]["CompanyTypeID"] != null && !Convert.IsDBNull(response.Data.Tables[0].Rows[0]["CompanyTypeID"]))
                    {
                        // A customer whose company type equals the support type is treated as
                        // internal support.
                        isInternalSupport = (Convert.ToInt32(response.Data.Tables[0].Rows[0]["CompanyTypeID"]) == (int)CompanyType.NorvavoSupport);
                    }
                    if (response.Data.Tables[0].Rows[0]["CreatedDate"] != null && !Convert.IsDBNull(response.Data.Tables[0].Rows[0]["CreatedDate"]))
                    {
                        customerCreatedDate = Convert.ToDateTime(response.Data.Tables[0].Rows[0]["CreatedDate"]);
                    }
                }

                IAuthenticationBroker authBroker = BrokerFactory.GetAuthenticationBroker();
                QueryServiceResponse response2 = authBroker.GetOwnUserDetail();
                // Only null is rejected here; a DBNull email passes, and Convert.ToString turns it
                // into an empty string that matches no case.
                if (response2.Success && response2.Data.Tables.Count > 0 && response2.Data.Tables[0].Rows.Count > 0 && response2.Data.Tables[0].Rows[0]["EmailAddress"] != null)
                {
                    var userEmail = Convert.ToString(response2.Data.Tables[0].Rows[0]["EmailAddress"]);
                    // Lowercasing makes the match against the fixed support addresses
                    // case-insensitive.
                    switch (userEmail.ToLowerInvariant())
                    {
                        case "support.one@vendor.example":
                        case "support.two@vendor.example":
                        case "support.three@vendor.example":
                        case "support.four@vendor.example":
                            // A listed address marks internal support even when the company type
                            // check did not.
                            isInternalSupport = true;
                            break;
                    }
                }

                // Any one condition keeps the classic task. For example, with the flag on, an
                // ordinary user, neither customer flag set and a customer created after the
                // cutoff, the result is "user-account-ehr".
                if (isInternalSupport || CustomerSettingsController.IsKMBCustomer || CustomerSettingsController.IsQuestCustomer || customerCreatedDate < new DateTime(2016, 5, 9))
                {
                    return "User Accounts";
                }
                return "user-account-ehr";
            }
            // With the feature flag off, no broker calls are made and the classic task is always
            // used.
            return "User Accounts";
        }
    }
}
