/*
 * Lists user accounts in a paged, searchable browser with New, Edit, Delete and Reset Password
 * buttons. A behavior setting read at load decides whether the shared-data variants are used for
 * permissions, the summary query and deletion. When it is off, a nonzero _practiceID narrows the
 * summary to one practice. FilterData adds computed display columns to the loaded rows. Reset
 * Password opens a nested dialog for the selected row and reloads the list when it returns.
 * Subclasses can pass selector mode to InitBrowser to leave out the edit buttons.
 */
using System;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;


using System.Windows.Forms;
using System.Resources;
using System.Data;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Security {
    [HelpTopicId("189")]   // Find User Account
    [TaskName("User Browser")]
    public class UserBrowserTask : BaseBrowserTaskController {
        // privates
        private const int PAGE_SIZE = 20;
        private const string EDIT_TASK_NAME = "User Detail";
        private const string TITLE_NAME = "Find User Account";
		private const string SHORTCUT_NAME = "User Account";

		private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
		private const string DELETE_COLUMN_NAME = "Name";
		private const string EDIT_ID_COLUMN_NAME = "UserID";

		/// <summary>
		/// Created in every mode but added to the browser only outside selector mode;
		/// EnforceSecurity and ToggleButtons still set its Enabled state.
		/// </summary>
		private Button _setPasswordButton;
        // secirty permission for reseting password
        private bool _resetUserPermission;
		// Shared vs CMP data
		private bool _useSharedData = false;
        /// <summary>
        /// 0 means no practice filter; PopulateSummaryData uses the practice query only for a
        /// nonzero id, and only when shared data is off.
        /// </summary>
        protected int _practiceID;

        // constructor
        public UserBrowserTask(int practiceID) {
            _getDataAsync = true;
            _practiceID = practiceID;
            SetTitle(TITLE_NAME);
        }
        public UserBrowserTask() : this(0) { }

		// Task lifecycle
		public override void OnLoadTask() {
			try
			{
				// A missing or non-boolean setting throws here and falls back to false, the
				// non-shared path.
				_useSharedData = bool.Parse(ConfigurationHelper.getBehaviorText(getConfiguration(), "useSharedData"));
			}
			catch
			{
				_useSharedData = false;
			}

			// _useSharedData must be set first, because InitBrowser ends in EnforceSecurity, which
			// picks the permission sets from it.
			InitBrowser();
			PopulateBrowser();
		}

        // initialize 
        protected virtual void InitBrowser() {
            InitBrowser(false);
        }
		/// <summary>
		/// selector true skips the New, Edit, Delete and Reset Password buttons but still
		/// configures paging, search, delete and edit settings and security.
		/// </summary>
		protected virtual void InitBrowser(bool selector) {
			PageSize = PAGE_SIZE;
            SetSearchTopics(typeof(UserSearchQueryDomain));

            if (!selector) {
                AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
            }

            // set user's passowrd button 
            _setPasswordButton = new Button();
            _setPasswordButton.Text = "Reset Password...";
            _setPasswordButton.Click += new EventHandler(Event_SetPassword);
            if (!selector) {
                _browser.AddButton(_setPasswordButton);
            }

			// The delete prompt fills {0} from the computed "Name" column added in FilterData; New
			// and Edit both open the same "User Detail" task, keyed by UserID.
			DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
			DeleteDataItemColumnName = DELETE_COLUMN_NAME;

            EditTaskName = EDIT_TASK_NAME;
            NewTaskName = EDIT_TASK_NAME;
            EditIDColumnName = EDIT_ID_COLUMN_NAME;
        
            EnforceSecurity();

        }
        // enforce security
        protected override void EnforceSecurity() {

			// Shared mode swaps every permission set for its shared counterpart; read and edit
			// also accept the administration-menu permission.
			if (_useSharedData)
			{
				NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.SYSTEM_USER_MAINTENANCE_SHARED);
				ReadSecurityPermissions = new SecurityPermissions(new SecurityPermission[] { SecurityPermission.SYSTEM_USER_GET_SHARED, SecurityPermission.SYSTEM_USER_ADMINISTRATION_MENU });
				EditSecurityPermissions = new SecurityPermissions(new SecurityPermission[] { SecurityPermission.SYSTEM_USER_UPDATE_SHARED, SecurityPermission.SYSTEM_USER_ADMINISTRATION_MENU });
				DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.SYSTEM_USER_DELETE_SHARED);
			}
			else
			{
				NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.SYSTEM_USER_MAINTENANCE);
				ReadSecurityPermissions = new SecurityPermissions(new SecurityPermission[] { SecurityPermission.SYSTEM_USER_GET, SecurityPermission.SYSTEM_USER_ADMINISTRATION_MENU });
				EditSecurityPermissions = new SecurityPermissions(new SecurityPermission[] { SecurityPermission.SYSTEM_USER_UPDATE, SecurityPermission.SYSTEM_USER_ADMINISTRATION_MENU });
				DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.SYSTEM_USER_DELETE);
			}
			
			// The reset-password check is the same in both modes.
			_resetUserPermission =
				SystemSettingsController.HasPermission(
				SecurityPermission.SYSTEM_USER_RESET_PASSWORD);

			_setPasswordButton.Enabled = _resetUserPermission;


            // Called last, after the permission sets above are assigned.
            base.EnforceSecurity();
        }
        // get column data
        protected override DataSet GetColumnData(string key) {
            DataSet columnData = base.GetColumnData(key);
           
            // hide user role column in Service Manager
            if (System.Windows.Forms.Application.ProductName.CompareTo("Norvavo Service Manager") == 0) {
                DataRow[] rows = columnData.Tables["column"].Select("field = 'UserRoleName'");
                foreach (DataRow row in rows) {
                    row.Delete();
                }
                columnData.AcceptChanges();
            }

            return columnData;
        }
        // get summary data
        protected override QueryServiceResponse PopulateSummaryData() {
            IAuthenticationBroker broker = BrokerFactory.GetAuthenticationBroker();
			
			// Shared data takes precedence: when _useSharedData is true, the practice id is
			// ignored.
			if (_useSharedData)
				return broker.GetSharedUserSummary(_criteria);
			else if (_practiceID != 0)
				return broker.GetPracticeUserSummary(_criteria, _practiceID);
			else
				return broker.GetUserSummary(_criteria);
        }

		// delete data
		protected override UpdateServiceResponse DeleteData(BrowserEventArgs args) {
			// The UserID value is cast straight to int; shared mode calls DeleteSharedUser,
			// otherwise DeleteUserCustomerAssocation is called with only the id.
			int userId = (int)args.Row[EDIT_ID_COLUMN_NAME];
            IAuthenticationBroker broker = BrokerFactory.GetAuthenticationBroker();
			if (_useSharedData)
				return broker.DeleteSharedUser(userId, 0);
			else
				return broker.DeleteUserCustomerAssocation(userId);
        }

		// filter data
		protected override DataTable FilterData(DataSet data) {
			DataTable table = data.Tables["USERS"];
			// formatted address
			string addressExpression = "ISNULL(ADDRESSLINE1,'') + ";
			addressExpression += "IIF(ADDRESSLINE2 <> '' , ' ' + ADDRESSLINE2, '') + ', ' + ";
			addressExpression += "CITY + ', ' +  ISNULL(STATE,'') + '  ' + ISNULL(ZIPCODE,'')";
			string worknumberExpression = DataHelper.PrefixedPhoneExpression("WORK");
            string alternativenumberExpression = DataHelper.PrefixedPhoneExpression("ALTERNATIVE");
			string nameExpression = DataHelper.ProperNameExpression;

			// Expression columns are computed by the DataTable from other columns in the same row;
			// this one supplies the name used in the delete prompt.
			table.Columns.Add(DELETE_COLUMN_NAME, typeof(string), nameExpression);
			table.Columns.Add("Address", typeof(string), addressExpression);
			table.Columns.Add("FormattedPhone", typeof(string), worknumberExpression);
            table.Columns.Add("FormattedAltPhone", typeof(string), alternativenumberExpression);
			// Shows "Yes" only when the flag equals 1; a value of 0 shows "No".
			table.Columns.Add("AccountLockedText", typeof(string), "IIF(AccountLocked = 1,'Yes','No')");
			table.Columns.Add("PasswordExpiredText", typeof(string), "IIF(PasswordExpired = 1,'Yes','No')");
			
			return table;
		}

		private void Event_SetPassword(object sender, EventArgs e) {
			BrowserEventArgs args = CreateBrowserEventArgs();
			StartSetPasswordTask(args);
		}


		private void StartSetPasswordTask(BrowserEventArgs args) {
			

			// Does nothing when there is no selection or the row lacks the UserID column.
			if (args != null &&
				args.Row.Row.Table.Columns.Contains(EDIT_ID_COLUMN_NAME)) {

				int key = (int)args.Row[EDIT_ID_COLUMN_NAME];
				TaskRequest edit = new TaskRequest("Set User Password");
				// Opens as a nested dialog whose result handler reloads the list, so a changed
				// lock or expiry state shows afterwards.
				edit.RequestMode = RequestMode.NESTED_DIALOG;
				edit.ResultHandler = new TaskResultHandler(Event_SetPassword_Result);
				edit.Parameters = new SimpleDetailParameters(key, true);
				OnSwitchTo(edit);
			}
		}

		private void Event_SetPassword_Result(object sender, ResultEventArgs e) {
			PopulateBrowser();
		}

		protected override void ToggleButtons(bool enableButton) {
			// Enabled only when the browser enables row buttons and the user also holds the
			// reset-password permission.
			_setPasswordButton.Enabled = enableButton && _resetUserPermission;
			base.ToggleButtons(enableButton);
		}
	}
}
