/*
 * Runs a paged refund browser for one practice. The constructor sets the search criteria, swaps in
 * a refund find control, wires buttons and grid events, then loads the first page. Find and Show
 * All rebuild the shared _criteria and reload, and PopulateSummaryData sends _practiceId with
 * _criteria to the refund broker. Deleting compares the row's earliest payment posting date with
 * the closing-the-books date before confirming. New and Edit both open the detail task, passing a
 * refund id and an Editing flag.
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
	[TaskName("Refund Browser")]
	[HelpTopicId("186")]
	public class RefundBrowserTask : BaseBrowserTaskController
	{
		/// <summary>
		/// Used for both _criteria.MaxRecords and PageSize, so each query fetches exactly one
		/// browser page.
		/// </summary>
		protected const int PAGE_SIZE = 20;
		protected const string SHORTCUT_NAME = "Refund Browser";
		protected const string EDIT_TASK_NAME = "Refund Detail";
		protected const string TITLE_NAME = "Find Refund";
		
		const string DELETE_FAIL_MESSAGE = "You cannot remove \"{0}\" because this refund has been sent to recipient.";
		const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
		const string DELETE_COLUMN_NAME = "Description";
		/// <summary>
		/// Serves twice: as the grid column that DeleteData and StartEditTask read the refund id
		/// from, and as the parameter key passed to the detail task.
		/// </summary>
		protected const string EDIT_ID_COLUMN_NAME = "RefundID";
		
		RefundFindControl _findControl;
		private int _practiceId;

		public RefundBrowserTask(int practiceId, String topic, string query)
		{
			_practiceId = practiceId;
			
			_getDataAsync = true;

			// Unhooks the handlers from the default find control before it is replaced;
			// InitBrowser wires the replacement to Event_Find and Event_ShowAll.
			_browser.FindControl.FindNowClicked -= new EventHandler(Event_FindNowClicked);
			_browser.FindControl.ShowAllClicked -= new EventHandler(Event_FindShowAllClicked);

			// Criteria must be set before InitBrowser, because that method copies _criteria.QueryDomain
			// and _criteria.Query into the find control.
			ResetSearchCriteria();
			// Puts the caller's topic and query over the defaults; the one-argument constructor
			// passes "All" and an empty query.
			SetSearchCriteria(true, topic, query);

			// Must be created before InitBrowser, which calls methods on _findControl and
			// subscribes to its events.
			_findControl = new RefundFindControl();
			_browser.FindControl = _findControl;
			_browser.TopControl = _findControl;
			_findControl.Width = _browser.Width;

			InitBrowser();
			PopulateBrowser();

			SetTitle(TITLE_NAME);

			// Runs after InitBrowser so that it can remove the Event_DoubleClick handler
			// InitBrowser attached.
			EnforceSecurity();
		}

		public RefundBrowserTask(int practiceId) : this(practiceId, "All", "")
		{
		}

		protected override void EnforceSecurity()
		{
			NewSecurityPermissions = new SecurityPermissions(SecurityPermission.RefundAdd);
			EditSecurityPermissions = new SecurityPermissions(SecurityPermission.RefundModify);
			ReadSecurityPermissions = new SecurityPermissions(SecurityPermission.RefundRead);
			DeleteSecurityPermissions = new SecurityPermissions(SecurityPermission.RefundDelete);

			// Without read permission, the grid double-click handler is removed, so
			// double-clicking a row no longer opens the edit path.
			if (!SystemSettingsController.HasPermission(ReadSecurityPermissions))
			{
				_browser.Grid.DoubleClick -= new EventHandler(Event_DoubleClick);
			}

			base.EnforceSecurity();
		}

		protected override void ResetSearchCriteria()
		{
			// The Show All state: first page, empty query, All domain.
			_criteria.MaxRecords = PAGE_SIZE;
			_criteria.StartRecord = 0;
			_criteria.Query = "";
			_criteria.QueryDomain = RefundSearchQueryDomain.All.ToString();
		}

		private void SetSearchCriteria(bool showUnappliedOnly, string queryDomain, string query)
		{
			_criteria.MaxRecords = PAGE_SIZE;
			_criteria.StartRecord = 0;
			_criteria.QueryDomain = queryDomain;
			_criteria.Query = query;
		}

		protected virtual void InitBrowser()
		{
			this.PageSize = PAGE_SIZE;
			ShowAllShortcutDefault = true;

			ArrayList topics = new ArrayList();
			string name;
			// Builds one topic per enum value, with spaced labels for the four multiword values
			// and the enum name for the rest. Data keeps the enum value, whose ToString later
			// becomes QueryDomain.
			foreach (RefundSearchQueryDomain domain in Enum.GetValues(typeof(RefundSearchQueryDomain)))
			{
				name = domain.ToString();
				switch (domain)
				{
					case RefundSearchQueryDomain.RecipientName:
						name = "Recipient Name";
						break;
					case RefundSearchQueryDomain.RefundDate:
						name = "Refund Date";
						break;
					case RefundSearchQueryDomain.RefundID:
						name = "Refund ID";
						break;
					case RefundSearchQueryDomain.RecipientID:
						name = "Recipient ID";
						break;
				}

				topics.Add(new SearchTopic(name, domain));
			}

			_findControl.SetSearchTopics((SearchTopic[])topics.ToArray(typeof(SearchTopic)));
			// Shows the criteria set in the constructor, so the initial topic and query appear in
			// the control.
			_findControl.Set(_criteria.QueryDomain, _criteria.Query);
			_findControl.FindNowClicked += Event_Find;
			_findControl.ShowAllClicked += Event_ShowAll;

			AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);

			EditButton.Text = "Edit";

			// Swaps the grid's double-click handler for Event_DoubleClick, which routes through
			// Event_EditClicked.
			_browser.Grid.DoubleClick -= new EventHandler(Event_GridDoubleClicked);
			_browser.Grid.DoubleClick += new EventHandler(Event_DoubleClick);

			DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
			DeleteFailMessage = DELETE_FAIL_MESSAGE;
			DeleteDataItemColumnName = DELETE_COLUMN_NAME;
			EditTaskName = EDIT_TASK_NAME;
			// New and Edit open the same detail task; StartNewTask and StartEditTask differ only
			// in the id, the Editing flag and the result handler.
			NewTaskName = EDIT_TASK_NAME;
			EditIDColumnName = EDIT_ID_COLUMN_NAME;
		}

		protected override QueryServiceResponse PopulateSummaryData()
		{
			IRefundBroker broker = BrokerFactory.GetRefundBroker();
			// Paging comes from _criteria: StartRecord and MaxRecords select which rows come back.
			return broker.GetRefundSummary(_practiceId, _criteria);
		}

		private void Event_Find(object sender, EventArgs e)
		{
			// SearchTopic.Data holds the enum value from InitBrowser, so ToString yields the same
			// domain names ResetSearchCriteria stores.
			SetSearchCriteria(true, (_findControl.SearchTopic.Data).ToString(), _findControl.SearchText);
			PopulateBrowser();
		}

		private void Event_ShowAll(object sender, EventArgs e)
		{
			// Clears the control first so the shown text matches the reset criteria.
			_findControl.Clear();
			ResetSearchCriteria();
			PopulateBrowser();
		}

		private void Event_ShowUnappliedChanged(object sender, EventArgs e)
		{
			// Works like Event_Find: rebuilds the criteria from the control and reloads.
			SetSearchCriteria(true, (_findControl.SearchTopic.Data).ToString(), _findControl.SearchText);
			PopulateBrowser();
		}

		protected virtual void Event_DoubleClick(object sender, EventArgs args)
		{
			Event_EditClicked(sender, args);
		}

		protected override void OnDeleteClicked(BrowserEventArgs e)
		{
			if (e == null)
			{
				return;
			}

			// Closing Books Notice
			ClosingTheBooksDate closingDate = GetClosingDate(_practiceId);
			// Date drops the time part, so a posting at any time on the closing day still counts
			// as inside the closed period.
			DateTime minPostDateForData = Convert.ToDateTime(e.Row["MinPaymentPostingDate"]).Date;
			string message;

			if (!DeleteAllowed(e.Row))
			{
				return;
			}

			// When ConfirmDelete is off, the ordinary confirmation is skipped, but the
			// closed-period rule still applies.
			if (ConfirmDelete || (closingDate.isSet && (minPostDateForData <= closingDate.Date)))
			{
				// Closing Books Notice
				if (closingDate.isSet && (minPostDateForData <= closingDate.Date))
				{
					// For a closed-period row, a user holding ClosingTheBooksModify gets a Yes/No
					// prompt and others get an error that stops the delete; the ordinary
					// confirmation is not shown.
					if (SystemSettingsController.HasPermission(SecurityPermission.ClosingTheBooksModify))
					{
						if (DialogResult.Yes != MessageBox.Show(DELETE_FROM_CLOSED_PERIOD_PROMPT, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo, MessageBoxIcon.Question))
							return;
					}
					else
					{
						MessageBoxHelper.ShowError(DELETE_CLOSED_RECORD_MESSAGE);
						return;
					}
				}
				else
				{
					// Reached only when ConfirmDelete is on and the row lies outside any closed
					// period.
					message = FormatDeleteMessage(e.Row, _deleteConfirmMessage);
					if (DialogResult.Yes != MessageBox.Show(message, Form.ActiveForm != null ? Form.ActiveForm.Text : "", MessageBoxButtons.YesNo))
					{
						return;
					}
				}
			}

			// Reached after a Yes answer, or with no prompt at all when ConfirmDelete is off and
			// the row is not in a closed period.
			Delete(e);
			OnDeletedEvent(e);
		}

		protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
		{
			// The cast needs the RefundID column to hold a boxed int.
			int refundID = (int)args.Row[EDIT_ID_COLUMN_NAME];
			IRefundBroker broker = BrokerFactory.GetRefundBroker();
			return broker.DeleteRefund(refundID);
		}

		protected override void StartEditTask(BrowserEventArgs args)
		{
			GeneralParameters p = new GeneralParameters();
			p.Add(RefundBrowserTask.EDIT_ID_COLUMN_NAME, (int)args.Row[RefundBrowserTask.EDIT_ID_COLUMN_NAME],true);
			p.Add("Editing", true);

			TaskRequest r = new TaskRequest();
			r.TaskName = RefundBrowserTask.EDIT_TASK_NAME;
			r.RequestMode = RequestMode.Initiator;
			r.ResultHandler = Event_Edit_Result;
			r.Parameters = p;

			this.OnSwitchTo(r);
		}

		protected override void StartNewTask(BrowserEventArgs args)
		{
			GeneralParameters p = new GeneralParameters();
			// A new refund is signalled by id -1 together with Editing set to false.
			p.Add(RefundBrowserTask.EDIT_ID_COLUMN_NAME, -1, true);
			p.Add("Editing", false);

			TaskRequest r = new TaskRequest();
			r.TaskName = RefundBrowserTask.EDIT_TASK_NAME;
			r.RequestMode = RequestMode.Initiator;
			r.ResultHandler = Event_New_Result;
			r.Parameters = p;

			this.OnSwitchTo(r);
		}
	}
}
