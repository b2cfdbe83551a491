/*
 * Shows a paged, searchable list of the capitated accounts for one practice, and lets the user
 * create, edit or delete them. The constructor seeds the shared _criteria, swaps in a
 * capitated-account find control, wires its buttons and runs the first PopulateBrowser. Each later
 * search or Show All rewrites _criteria and calls PopulateBrowser again; PopulateSummaryData
 * answers by asking the capitated account broker for one page. Edit and New open the same detail
 * task modally. Delete checks the practice's closing date before it confirms and calls the broker.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    /// <summary>
    /// Represents the task that displays all of the capitated accounts for a certain practice.
    /// </summary>
    [TaskName("Capitated Account Browser")]
    [HelpTopicId("167")]
    public class CapitatedAccountBrowserTask : BaseBrowserTaskController
    {
        #region -- Data Header --

        /// <summary>
        /// Each query asks for at most 20 rows. The value goes into both _criteria.MaxRecords and
        /// the browser's PageSize, so the two stay in step.
        /// </summary>
        protected const int PAGE_SIZE = 20;
        protected const string SHORTCUT_NAME = "Capitated Account Browser";
        /// <summary>
        /// One detail task serves both editing and creating. StartEditTask and StartNewTask differ
        /// only in the ID, the "Editing" flag and the result handler they pass.
        /// </summary>
        protected const string EDIT_TASK_NAME = "Capitated Account Detail";
        protected const string TITLE_NAME = "Find Capitated Account";

        /// <summary>
        /// {0} is filled from the row's Description column, which DELETE_COLUMN_NAME names.
        /// </summary>
        private const string DELETE_FAIL_MESSAGE = "You cannot remove \"{0}\" because this Capitated Account has been sent to recipient.";
        private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
        private const string DELETE_COLUMN_NAME = "Description";
        private CapitatedAccountFindControl _findControl;
        /// <summary>
        /// Set once in the constructor. Every broker query and the closing-date lookup are scoped
        /// to this practice.
        /// </summary>
        private int _practiceId;
        /// <summary>
        /// Names the grid column that holds the account key. It is read as an int from the selected
        /// row and passed under the same name to the detail task.
        /// </summary>
        protected const string EDIT_ID_COLUMN_NAME = "CapitatedAccountID";

        #region -- Constructors --

        /// <summary>
        /// topic should be the text of a CapitatedAccountSearchQueryDomain value, because
        /// InitBrowser hands it to the find control as the selected domain.
        /// </summary>
        public CapitatedAccountBrowserTask(int practiceId, string topic, string query)
        {
            _practiceId = practiceId;
            _getDataAsync = true;

            // Unhooks the base class's find handlers from the current find control before it is
            // replaced below. InitBrowser then hooks this class's own handlers onto the new
            // control.
            Browser.FindControl.FindNowClicked -= Event_FindNowClicked;
            Browser.FindControl.ShowAllClicked -= Event_FindShowAllClicked;

            // Search criteria must be set before InitBrowser, which copies _criteria.QueryDomain and
            // _criteria.Query into the find control, and before PopulateBrowser runs the first query.
            ResetSearchCriteria();
            // With the one-argument constructor this leaves page 0, 20 rows, domain "All" and an
            // empty query.
            SetSearchCriteria(true, topic, query);

            _findControl = new CapitatedAccountFindControl();
            // The same control instance acts as both the find control and the browser's top
            // control.
            Browser.FindControl = _findControl;
            Browser.TopControl = _findControl;
            _findControl.Width = Browser.Width;

            // Needs _findControl created and _criteria set first, because it fills the control
            // from both.
            InitBrowser();

            PopulateBrowser();
            SetTitle(TITLE_NAME);

            // Runs last, after InitBrowser has attached Event_DoubleClick, so it can detach that
            // handler when the user lacks permission to view the list.
            EnforceSecurity();
        }

        public CapitatedAccountBrowserTask(int practiceId)
            : this(practiceId, "All", "")
        {
        }

        #endregion

        #endregion

        #region -- Security --

        protected override void EnforceSecurity()
        {
            this.NewSecurityPermissions = new SecurityPermissions(SecurityPermission.NewCapitatedAccount);
            this.EditSecurityPermissions = new SecurityPermissions(SecurityPermission.EditCapitatedAccount);
            this.ReadSecurityPermissions = new SecurityPermissions(SecurityPermission.ViewCapitatedAccountList);
            this.DeleteSecurityPermissions = new SecurityPermissions(SecurityPermission.DeleteCapitatedAccount);

            // Without view permission, double-clicking a row no longer routes to edit. The rest of
            // the permission handling is left to the base EnforceSecurity.
            if (!SystemSettingsController.HasPermission(this.ReadSecurityPermissions))
            {
                this.Browser.Grid.DoubleClick -= Event_DoubleClick;
            }
            base.EnforceSecurity();
        }

        #endregion

        protected override void ResetSearchCriteria()
        {
            // Starting at record 0 returns to the first page, so Show All always lands on page
            // one.
            _criteria.MaxRecords = PAGE_SIZE;
            _criteria.StartRecord = 0;
            _criteria.Query = "";
            _criteria.QueryDomain = CapitatedAccountSearchQueryDomain.All.ToString();
        }

        /// <summary>
        /// Always restarts at the first page with 20 rows, so a new search never keeps the previous
        /// page offset.
        /// </summary>
        private void SetSearchCriteria(bool showUnappliedOnly, string queryDomain, string query)
        {
            _criteria.MaxRecords = PAGE_SIZE;
            _criteria.StartRecord = 0;
            _criteria.QueryDomain = queryDomain;
            _criteria.Query = query;
        }

        #region -- Methods --

        /// <summary>
        /// Initializes the appropriate values for the capitated account browser.
        /// </summary>
        protected virtual void InitBrowser()
        {
            this.PageSize = PAGE_SIZE;
            this.ShowAllShortcutDefault = true;

            ArrayList searchTopics = new ArrayList();
            string name;

            // Builds one search topic per enum value, in declaration order. Two values get spaced
            // display names and the rest keep their enum text; for example, All is shown as "All".
            foreach (CapitatedAccountSearchQueryDomain queryDomain in Enum.GetValues(typeof(CapitatedAccountSearchQueryDomain)))
            {
                name = queryDomain.ToString();
                switch (queryDomain)
                {
                    case CapitatedAccountSearchQueryDomain.CapitatedAccountName:
                        name = "Capitated Account Name";
                        break;
                    case CapitatedAccountSearchQueryDomain.CapitatedAccountID:
                        name = "Capitated Account ID";
                        break;
                }
                searchTopics.Add(new SearchTopic(name, queryDomain));
            }
            _findControl.SetSearchTopics((SearchTopic[])searchTopics.ToArray(typeof(SearchTopic)));
            // Shows the starting domain and query in the control, so the first result matches what
            // the user sees.
            _findControl.Set(_criteria.QueryDomain, _criteria.Query);

            _findControl.FindNowClicked += Event_Find;
            _findControl.ShowAllClicked += Event_ShowAll;

            this.AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);

            this.EditButton.Text = "Edit";
            // Swaps the base double-click handler for Event_DoubleClick, which goes through the
            // edit path; EnforceSecurity may remove it again.
            this.Browser.Grid.DoubleClick -= Event_GridDoubleClicked;
            this.Browser.Grid.DoubleClick += Event_DoubleClick;

            DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            DeleteFailMessage = DELETE_FAIL_MESSAGE;
            DeleteDataItemColumnName = DELETE_COLUMN_NAME;
            EditTaskName = EDIT_TASK_NAME;
            NewTaskName = EDIT_TASK_NAME;
            EditIDColumnName = EDIT_ID_COLUMN_NAME;
        }

        #endregion

        #region -- Data Methods --

        /// <summary>
        /// Populates the remote data.
        /// </summary>
        protected override QueryServiceResponse PopulateSummaryData()
        {
            // Sends the practice ID with the current _criteria, so the broker receives the page
            // offset, row limit, domain and text set by the last search or reset.
            ICapitatedAccountBroker broker = BrokerFactory.GetCapitatedAccountBroker();
            return broker.GetCapitatedAccountSummary(_practiceId, _criteria);
        }

        #endregion

        #region -- Event Handlers --

        private void Event_Find(object sender, EventArgs e)
        {
            // The topic's Data holds the enum value, and its ToString gives the same form that
            // ResetSearchCriteria stores, e.g. "All".
            SetSearchCriteria(true, _findControl.SearchTopic.Data.ToString(), _findControl.SearchText);
            PopulateBrowser();
        }

        private void Event_ShowAll(object sender, EventArgs e)
        {
            // Clears the control first so its text and topic agree with the reset criteria that
            // follow.
            _findControl.Clear();
            ResetSearchCriteria();
            PopulateBrowser();
        }

        private void Event_ShowUnappliedChanged(object sender, EventArgs e)
        {
            SetSearchCriteria(true, _findControl.SearchTopic.Data.ToString(), _findControl.SearchText);
            PopulateBrowser();
        }

        protected virtual void Event_DoubleClick(object sender, EventArgs args)
        {
            Event_EditClicked(sender, args);
        }

        #region -- Delete --

        protected override void OnDeleteClicked(BrowserEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            // Both dates are read before any prompt. The row must therefore have a
            // MinPaymentPostingDate value that converts to DateTime, and .Date drops the time so
            // the comparison is by day.
            ClosingTheBooksDate closingDate = this.GetClosingDate(_practiceId);
            DateTime postingDate = Convert.ToDateTime(e.Row["MinPaymentPostingDate"]).Date;

            // With ConfirmDelete false, every check and prompt below is skipped and the row goes
            // straight to Delete.
            if (ConfirmDelete)
            {
                string message;

                // If DeleteAllowed rejects the row, the method returns before anything is deleted.
                if (!DeleteAllowed(e.Row))
                {
                    return;
                }

                // The test is <=, so a closing date of 31 March and a posting date of 31 March
                // count as closed. A posting date of 1 April falls through to the ordinary
                // confirmation.
                if (closingDate.isSet && postingDate <= closingDate.Date)
                {
                    if (false == SystemSettingsController.HasPermission(SecurityPermission.DeleteBillingRecordWithClosingDate))
                    {
                        MessageBoxHelper.ShowError(DELETE_CLOSED_RECORD_MESSAGE);
                        return;
                    }
                    else
                    {
                        // Falls back to the application name from AppearanceManager when no form
                        // is active.
                        string caption = Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"];
                        if (DialogResult.Yes != MessageBox.Show(DELETE_FROM_CLOSED_PERIOD_PROMPT, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        {
                            // User doesn't want to delete
                            return;
                        }
                    }
                }
                else
                {
                    // The confirmation text is built from the row through FormatDeleteMessage.
                    message = FormatDeleteMessage(e.Row, _deleteConfirmMessage);
                    string caption = Form.ActiveForm != null ? Form.ActiveForm.Text : "";
                    if (DialogResult.Yes != MessageBox.Show(message, caption, MessageBoxButtons.YesNo))
                    {
                        // User doesn't want to delete
                        return;
                    }
                }
            }
            // The deleted event is raised only after Delete has been called.
            Delete(e);
            OnDeletedEvent(e);
        }

        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            // The cast expects the column to hold a boxed int; any other type throws
            // InvalidCastException.
            int capitatedAccountId = (int)args.Row[EDIT_ID_COLUMN_NAME];

            ICapitatedAccountBroker broker = BrokerFactory.GetCapitatedAccountBroker();
            return broker.DeleteCapitatedAccount(capitatedAccountId);
        }

        #endregion

        #region -- Edit / New --

        protected override void StartEditTask(BrowserEventArgs args)
        {
            GeneralParameters parameters = new GeneralParameters();
            // The selected row's ID goes to the detail task with Editing true, and the result
            // comes back to Event_Edit_Result.
            parameters.Add(EDIT_ID_COLUMN_NAME, (int)args.Row[EDIT_ID_COLUMN_NAME], true);
            parameters.Add("Editing", true);
            TaskRequest request = new TaskRequest();
            request.TaskName = EDIT_TASK_NAME;
            request.RequestMode = RequestMode.Modal;
            request.ResultHandler = Event_Edit_Result;
            request.Parameters = parameters;
            OnSwitchTo(request);
        }

        protected override void StartNewTask(BrowserEventArgs args)
        {
            GeneralParameters parameters = new GeneralParameters();
            // A new account is requested with ID -1 and Editing false, and its result goes to
            // Event_New_Result.
            parameters.Add(EDIT_ID_COLUMN_NAME, -1, true);
            parameters.Add("Editing", false);
            TaskRequest request = new TaskRequest();
            request.TaskName = EDIT_TASK_NAME;
            request.RequestMode = RequestMode.Modal;
            request.ResultHandler = Event_New_Result;
            request.Parameters = parameters;
            OnSwitchTo(request);
        }
        #endregion

        #endregion
    }
}
