using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    /// <summary>
    /// Task to display a list of providers.
    /// </summary>
    [TaskName("Provider Browser")]
    [BaseBrowserTask.BrowserValues(
        TitleName = "Find Provider",
        ShortcutName = "Provider",
        PopulateOnLoad = true,
        EditTaskName = "Provider Detail",
        NewTaskName = "Provider Detail",
        NewBlock = true,
        NewBlockReason = "Please close the Add Provider window before returning to Practice editing.",
        EditBlock = true,
        EditBlockReason = "Please close the Edit Provider window before returning to Practice editing.",
        DeleteConfirmMessage = "Are you sure you want to delete {0}?",
        DeleteFailMessage = "You cannot remove {0} because there are records associated with this provider.",
        EditIDColumnName = "DoctorID",
        DeleteDataItemColumnName = "DisplayDoctorName",
        SearchTopics = typeof(ProviderSearchQueryDomain)
        )]
    [HelpTopicId("184")]
    public class ProviderBrowserTask : BaseBrowserTask
    {

        #region Fields
        /// <summary>
        /// The filter type (ex: Doctor) which will used for retrieving current data set.
        /// </summary>
        protected DoctorFilterType _providerFilter;
        #endregion

        #region Constructors
        /// <summary>
        /// The constructor initializes the browser.
        /// </summary>
        public ProviderBrowserTask(GeneralParameters parameters) : base(parameters)
        {
            // Defaults to showing all providers. The ActiveFilterType parameter below can override
            // it.
            this._activeFilter = ActiveFilterType.All;
            if (!parameters.ContainsKey(GeneralParameters.PracticeIDParam))
                throw new ArgumentException("PracticeID is required for looking up providers");
            // A practice ID is required. The browser cannot run without one, so a missing ID
            // throws above.
            _practiceID = (System.Int32)parameters[GeneralParameters.PracticeIDParam];

            // Without this parameter the filter keeps its enum default, which the switch sends to
            // the default branch.
            if (parameters.ContainsKey(GeneralParameters.DoctorFilterType))
                _providerFilter = (DoctorFilterType)parameters[GeneralParameters.DoctorFilterType];

            switch (_providerFilter)
            {
                case DoctorFilterType.Doctor:
                    // Rebranded builds check provider section permissions instead of plain
                    // provider permissions. Delete still uses ProviderDelete in both cases.
                    if (!AppearanceManager.IsRebranded)
                    {
                        this.NewSecurityPermissions = new SecurityPermissions(SecurityPermission.ProviderAdd);
                        this.ReadSecurityPermissions = new SecurityPermissions(SecurityPermission.ProviderView);
                        this.EditSecurityPermissions = new SecurityPermissions(SecurityPermission.ProviderEdit);
                        this.DeleteSecurityPermissions = new SecurityPermissions(SecurityPermission.ProviderDelete);
                    }
                    else
                    {
                        //The rebranded software has a different security model.  
                        //(If they are given permission to be a provider, they have 
                        //permission to edit themselves.)
                        this.NewSecurityPermissions = new SecurityPermissions(SecurityPermission.ProviderTypeProviderSectionAdd);
                        // This rebranded branch sets the same permissions as the default branch
                        // below, except that it also sets delete.
                        this.ReadSecurityPermissions = new SecurityPermissions(SecurityPermission.ProviderTypeProviderSectionView);
                        this.EditSecurityPermissions = new SecurityPermissions(SecurityPermission.ProviderTypeProviderSectionEdit);
                        this.DeleteSecurityPermissions = new SecurityPermissions(SecurityPermission.ProviderDelete);
                    }
                    break;
                // Referring providers use their own section permissions for every action.
                case DoctorFilterType.Referral:
                    this.NewSecurityPermissions = new SecurityPermissions(SecurityPermission.ProviderTypeReferralSectionAdd);
                    this.ReadSecurityPermissions = new SecurityPermissions(SecurityPermission.ProviderTypeReferralSectionView);
                    this.EditSecurityPermissions = new SecurityPermissions(SecurityPermission.ProviderTypeReferralSectionEdit);
                    this.DeleteSecurityPermissions = new SecurityPermissions(SecurityPermission.ProviderTypeReferralSectionDelete);
                    break;
                // No delete permission is set here, so the delete check in OnDeleteClicked uses
                // whatever the base class left in place.
                default:  // this is the DoctorFilterType.All scenario
                    this.NewSecurityPermissions = new SecurityPermissions(SecurityPermission.ProviderTypeProviderSectionAdd);
                    this.ReadSecurityPermissions = new SecurityPermissions(SecurityPermission.ProviderTypeProviderSectionView);
                    this.EditSecurityPermissions = new SecurityPermissions(SecurityPermission.ProviderTypeProviderSectionEdit);
                    break;
            }


            // A caller may override the title set by the browser attribute.
            if (parameters.ContainsKey(TaskParameters.TaskTitle))
                this.SetTitle((string)parameters[TaskParameters.TaskTitle]);

            if (parameters.ContainsKey(GeneralParameters.ActiveFilterType))
                this._activeFilter = (ActiveFilterType)parameters[GeneralParameters.ActiveFilterType];
            
            // Runs after the permission sets above are assigned, so it applies them. The delete
            // button is hidden even when permitted.
            this.EnforceSecurity();
            this.SetDeleteInvisible(); // Hide the delete button.
        }
        #endregion

        #region Fields
        protected ActiveFilterType _activeFilter;
        #endregion

        #region Browser Functionality
        /// <summary>
        /// Implements the necessary steps to initialize the browser.
        /// </summary>
        protected override void InitBrowser()
        {
            // Delete is added here but hidden by the constructor.
            this.AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete);
        }

        /// <summary>
        /// Populates data for the browser.
        /// </summary>
        protected override QueryServiceResponse PopulateSummaryData()
        {
            // The filter and active status are sent to the service as their enum names.
            IDoctorBroker broker = BrokerFactory.GetDoctorBroker();
            QueryServiceResponse response = broker.GetDoctorSummary(this.PracticeID, this.CurrentCriteria, _providerFilter.ToString(), _activeFilter.ToString());
            // A computed column shows the email only for rows linked to a user (UserID > 0); other
            // rows get null.
            response.Data.Tables["Doctors"].Columns.Add(new DataColumn("UserAccountEmail", typeof(string), "IIF(UserID > 0, EmailAddress, NULL)"));
            return response;
        }

        /// <summary>
        /// Implements the necessary steps when a row is being deleted.
        /// </summary>
        protected override void OnDeleteClicked(BrowserEventArgs e)
        {
            // Read before the permission check. The cast fails if the Active value is DBNull.
            bool isActive = (bool) e.Row["Active"];
            //Provider deletion is no longer considered a simple security permission like other object types.
            //This is because a provider may be a user, the provider may have associate records, etc.                       
            if (!SystemSettingsController.HasPermission(this.DeleteSecurityPermissions))
            {
                //Sorry, but if you would like to delete a provider from your Norvavo account, you must create a case.
                MessageBox.Show(Form.ActiveForm, AppearanceManager.RebrandString("Sorry, but if you would like to delete a provider from your Velvato account, you must create a case."),
                    Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            //We will still consider this security model that was part of the Classic Software:
            //Sorry, you cannot delete an active doctor
            if (DoctorFilterType.Referral != _providerFilter)
            {
                if (isActive == true)
                {
                MessageBox.Show(Form.ActiveForm, "Sorry, you cannot delete an active provider.",
                    Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }
            // Reaching this line means the permission check passed and the provider is either a
            // referral or inactive.
            base.OnDeleteClicked(e);
        }

        /// <summary>
        /// Implements the necessary steps to delete a selected item.
        /// </summary>
        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            int id = (int)args.Row[EditIDColumnName];
            // The practice comes from the row rather than the task, so the delete targets the
            // practice the row belongs to.
            int practiceId = (int)args.Row["PracticeID"];
            IDoctorBroker broker = BrokerFactory.GetDoctorBroker();
            return broker.DeleteDoctor(id, practiceId);
        }
        /// <summary>
        /// Tell the Tasks Framework to execute the task.  Different behavior than the base,
        /// since the providers need to secure based upon doctor filter.
        /// </summary>
        protected override void StartNewTask(BrowserEventArgs args)
        {
            // New providers open as "Doctor" only when the browser is filtered to doctors. The All
            // and Referral filters both create referring providers.
            if (NewTaskName != "")
            {
                TaskRequest taskRequest = new TaskRequest();
                taskRequest.TaskName = NewTaskName;
                taskRequest.RequestMode = this.NewBlock ? RequestMode.Modal : RequestMode.NonModal;
                taskRequest.ResultHandler += new TaskResultHandler(this.Event_New_Result);
                GeneralParameters parameters = new GeneralParameters();
                parameters.Add("Editing", false);
                if (_providerFilter == DoctorFilterType.Doctor)
                {
                    parameters.Add("ProviderType", _providerFilter);
                }
                else
                {
                    parameters.Add("ProviderType", DoctorFilterType.Referral);
                }
                taskRequest.Parameters = parameters;
                bool result = this.OnSwitchTo(taskRequest);
                // If the task opened modally, this browser is blocked until the child closes. If
                // the switch failed, it stays usable.
                if (this.NewBlock)
                {
                    if (result)
                    {
                        this.Blocked = true;
                        this.BlockReason = NewBlockMessage;
                        this.BlockTask = taskRequest.RunningTask;
                    }
                }
        }
            }

        /// <summary>
        /// Tells the task objects to edit the current result row.  Different behavior
        /// than the base, via custom permissions.
        /// </summary>
        protected override void StartEditTask(BrowserEventArgs args)
        {
            // Does nothing unless the row has the ID column, so the int cast below has a value to
            // read.
            if (EditTaskName != "" && EditIDColumnName != "" && args.Row.Row.Table.Columns.Contains(EditIDColumnName))
            {
                int id = (int)args.Row[EditIDColumnName];
                TaskRequest taskRequest = new TaskRequest();
                taskRequest.TaskName = EditTaskName;
                taskRequest.RequestMode = this.EditBlock ? RequestMode.Modal : RequestMode.NonModal;
                taskRequest.ResultHandler += new TaskResultHandler(this.Event_Edit_Result);
                GeneralParameters parameters = new GeneralParameters();
                parameters.Add("ProviderID", id);
                parameters.Add("Editing", true);
                // Uses the same provider type rule as StartNewTask: Doctor only under the doctor
                // filter, otherwise Referral.
                if (_providerFilter == DoctorFilterType.Doctor)
                {
                    parameters.Add("ProviderType", _providerFilter);
                }
                else
                {
                    parameters.Add("ProviderType", DoctorFilterType.Referral);
                }
                taskRequest.Parameters = parameters;
                bool result = this.OnSwitchTo(taskRequest);
                if (this.EditBlock)
                {
                    if (result)
                    {
                        this.Blocked = true;
                        this.BlockReason = this.EditBlockMessage;
                        this.BlockTask = taskRequest.RunningTask;
                    }
                }
            }
        }

        /// <summary>
        /// Changed to make sure that column DisplayDoctorName exists.  This is a computed column.
        /// </summary>
        protected override DataTable FilterData(DataSet data)
        {
            // Display columns are computed by DataTable expressions. Adding them twice to the same
            // table throws, so each table must pass through here only once.
            DataTable table = data.Tables["DOCTORS"];
            table.Columns.Add("DisplayDoctorName", typeof(string),
                DataHelper.DoctorNameExpression);
            table.Columns.Add("DisplayWorkPhone", typeof(string),
                            DataHelper.PrefixedPhoneExpression("Work"));
            table.Columns.Add("DisplayMobilePhone", typeof(string),
                            DataHelper.PrefixedPhoneExpression("Mobile"));
            table.Columns.Add("DisplayHomePhone", typeof(string),
                            DataHelper.PrefixedPhoneExpression("Home"));
            // Treats Active = 1 as "Yes"; anything else, including null, shows "No".
            table.Columns.Add("ActiveText", typeof(string),
                "IIF(Active = 1,'Yes','No')");
            return table;
        }
        #endregion
    }
}
