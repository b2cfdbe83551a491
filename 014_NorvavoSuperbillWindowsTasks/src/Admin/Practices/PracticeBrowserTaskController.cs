/*
 * Shows a paged, searchable browser of practices. The constructor stores the practice starter,
 * turns on asynchronous data loading, configures buttons, messages and permissions, loads the data
 * and then sets the title. Rows come from the practice broker using the current search criteria,
 * and FilterData adds display columns to them. A delete passes a permission check, then an
 * active-practice check, then the integration helper, before the broker removes the row by its
 * PracticeID.
 */
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Practices
{
    [HelpTopicId("179")]
    [TaskName("Practice Browser")]
    public class PracticeBrowserTaskController : BaseBrowserTaskController
    {
        /// <summary>
        /// The browser shows 20 practice rows per page.
        /// </summary>
        private const int PAGE_SIZE = 20; 

        private const string EDIT_TASK_NAME = "Company Practice Detail";
        private const string TITLE_NAME = "Find Practice";
        private const string SHORTCUT_NAME = "Practice";
        /// <summary>
        /// This column is cast to int for the edit id, for deletion and for the integration check,
        /// so summary rows must carry it as an integer.
        /// </summary>
        private const string EDIT_ID_COLUMN_NAME = "PracticeID";

        private const string DELETE_FAIL_MESSAGE = "You cannot remove {0} because there are other records associated with this practice.";
		private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
        private const string DELETE_COLUMN_NAME = "Name";

        private IStartPractice _practiceStarter;

        public PracticeBrowserTaskController(IStartPractice practiceStarter)
        {
            _practiceStarter = practiceStarter;
            // This is set before InitBrowser and PopulateBrowser are called.
            _getDataAsync = true;

            InitBrowser();
            PopulateBrowser();

            SetTitle(TITLE_NAME);
        }

        /// <summary>
        /// Passes selector false so the full New/Edit/Delete setup applies, then routes New to the
        /// practice starter.
        /// </summary>
        protected virtual void InitBrowser()
        {
            InitBrowser(false);
            NewClicked += new BrowserEventHandler(PracticeBrowserTaskController_NewClicked);
        }

        private void PracticeBrowserTaskController_NewClicked(object sender, BrowserEventArgs e)
        {
            // With a null starter, clicking New does nothing.
            if (_practiceStarter != null)
                _practiceStarter.NewPractice();
        }

        /// <summary>
        /// In selector mode the buttons and the delete and edit settings are skipped. Page size,
        /// search topics and security still apply.
        /// </summary>
        protected virtual void InitBrowser(bool selector)
        {
            PageSize = PAGE_SIZE;
            SetSearchTopics(typeof(PracticeSearchQueryDomain));

            if (!selector)
            {
                AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
                DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
                DeleteFailMessage = DELETE_FAIL_MESSAGE;
                DeleteDataItemColumnName = DELETE_COLUMN_NAME;
                EditTaskName = EDIT_TASK_NAME;
                EditIDColumnName = EDIT_ID_COLUMN_NAME;
            }

            EnforceSecurity();
        }

        protected override void EnforceSecurity()
        {
            // Each browser action maps to exactly one practice permission, and all four are
            // assigned before the base call reads them.
            NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.AddPractice);
			ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ReadPractice);
            EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.UpdatePractice);
            DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.DeletePractices);
            
            base.EnforceSecurity();
            SetDeleteInvisible();
        }

        protected override QueryServiceResponse PopulateSummaryData()
        {
            IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
            return broker.GetPracticeSummary(CurrentCriteria);
        }

        protected override void OnDeleteClicked(BrowserEventArgs e)
        {
            // The cast throws if Active is DBNull. It runs before either check, so a bad row fails
            // even for users without delete permission.
            bool active = (bool)e.Row["Active"];

            // Without the delete permission the user gets an informational message and no delete
            // happens. Active practices are refused next with a warning.
            if (! SystemSettingsController.HasPermission(SecurityPermission.DeletePractices))
            {
                MessageBox.Show(Form.ActiveForm, AppearanceManager.RebrandString("Sorry, but if you would like to delete a practice from your Velvato account, you must create a case."), Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (active)
            {
                MessageBox.Show(Form.ActiveForm, "Sorry, you cannot delete an active practice.", Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            base.OnDeleteClicked(e);
        }

        protected override void Delete(BrowserEventArgs args)
        {
            // The base delete runs only when the integration helper approves this practice.
            if (CheckPracticeFusionIntegration(args))
                base.Delete(args);
        }

        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            int id = (int)args.Row[EDIT_ID_COLUMN_NAME];

            IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
            return broker.DeletePractice(id);
        }

        protected override DataTable FilterData(DataSet data)
        {
            DataTable table = data.Tables[0];
            string expr1 = @"ISNULL(ADDRESSLINE1,'') + IIF(ADDRESSLINE2 <> '', ' ' + ADDRESSLINE2, '') + ', ' + ISNULL(CITY,'') + ', ' + ISNULL(STATE,'') + ' ' + ISNULL(ZIPCODE,'')";
            string expr2 = @"IIF(LEN(PHONE) = 10, '(' + SUBSTRING(PHONE + '       ',1,3) + ') ' + SUBSTRING(PHONE + '       ',4,3) + '-' + SUBSTRING(PHONE + '       ',7,4), PHONE)";

            string expr3 = @"IIF(Active = true, 'Yes', 'No')";

            // These are expression columns on the first table, so they are recalculated from each
            // row. Calling this twice on the same DataSet would fail with a duplicate column name.
            // For example, "12 Main St", "Suite 4", "Springfield", "IL", "62701" becomes "12 Main
            // St Suite 4, Springfield, IL 62701", and phone "5551234567" becomes "(555) 123-4567".
            // Phones of any other length are shown unchanged.
            table.Columns.Add("Address", typeof(string), expr1);
            table.Columns.Add("FullPhone", typeof(string), expr2);
            table.Columns.Add("ActiveYesNo", typeof(string), expr3);

            return table;
        }

        private bool CheckPracticeFusionIntegration(BrowserEventArgs e)
        {
            var practiceId = (int)e.Row[EDIT_ID_COLUMN_NAME];
            // The helper is obtained for this specific practice id.
            var helper = PracticeFusionHelper.GetInstance(practiceId);

            return helper.CheckPracticeDelete();
        }
    }
}
