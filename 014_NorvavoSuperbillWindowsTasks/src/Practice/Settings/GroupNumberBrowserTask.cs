/*
 * Lists a practice's insurance group numbers, 20 per page, with searching by the topics of
 * `PracticeGroupNumberSearchQueryDomain`. The base browser controller drives the paging and
 * searching. New and Edit both open the "Group Number Detail" task and block this browser until
 * that window closes. Delete removes a row by its `PracticeInsuranceGroupNumberID`. Each action is
 * gated by its own security permission.
 */
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
	[HelpTopicId("175")]
	[TaskName("Group Number Browser")]
	public class GroupNumberBrowserTask : BaseBrowserTaskController
	{
		private const int PAGE_SIZE = 20;
		private const string NEW_BLOCK_REASON = "Please close the Add Group Number window before returning to Practice editing.";
		private const string EDIT_BLOCK_REASON = "Please close the Edit Group Number window before returning to Practice editing";
		private const string EDIT_TASK_NAME = "Group Number Detail";
		private const string TITLE_NAME = "Find Group Number";
		private const string SHORTCUT_NAME = "Group Number";
		/// <summary>
		/// This column supplies the ID both for opening the edit task and for deleting a row.
		/// </summary>
		private const string EDIT_ID_COLUMN_NAME = "PracticeInsuranceGroupNumberID";

		private int _practiceID;
	
		public GroupNumberBrowserTask(int practiceID)
		{
			_practiceID = practiceID;

			// Set before `PopulateBrowser` so the first load already uses the asynchronous path.
			_getDataAsync = true;

			InitBrowser();
			PopulateBrowser();
			SetTitle(TITLE_NAME);
			// Runs after the buttons exist, so the base class can apply the four permission sets
			// to them.
			EnforceSecurity();
		}
		//---------------------------------------------------------------------
		private void InitBrowser()
		{
			PageSize = PAGE_SIZE;

			AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);

			SetSearchTopics(typeof(PracticeGroupNumberSearchQueryDomain));

			EditTaskName = EDIT_TASK_NAME;
			NewTaskName = EDIT_TASK_NAME;
			// While an add or edit window is open, this browser stays blocked and shows the
			// matching message.
			EditBlock = true;
			NewBlock = true;
			EditBlockMessage = EDIT_BLOCK_REASON;
			NewBlockMessage = NEW_BLOCK_REASON;
			EditIDColumnName = EDIT_ID_COLUMN_NAME;
		}

		//------------------------------------------------------------------------------------
		protected override void EnforceSecurity()
		{
			NewSecurityPermissions =
				SecurityPermissions.CreateSinglePermission(SecurityPermission.AddGroupNumberEnabled);
			ReadSecurityPermissions =
				SecurityPermissions.CreateSinglePermission(SecurityPermission.GroupNumberBrowserEnabled);
			EditSecurityPermissions =
				SecurityPermissions.CreateSinglePermission(SecurityPermission.EditGroupNumberEnabled);
			DeleteSecurityPermissions =
				SecurityPermissions.CreateSinglePermission(SecurityPermission.DeleteGroupNumberEnabled);
			base.EnforceSecurity();
		}
		
		//------------------------------------------------------------------------
		protected override QueryServiceResponse PopulateSummaryData()
		{
			IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
			// `CurrentCriteria` carries the page and search settings the base browser holds. The
			// results are always limited to this task's practice.
			return broker.GetPracticeGroupNumbers(_practiceID, CurrentCriteria);
		}
		//------------------------------------------------------------------------
		protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
		{
			// The column value is cast directly to `int`.
			int id = (int)args.Row[EDIT_ID_COLUMN_NAME];
			IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
			return broker.DeletePracticeGroupNumber(id);
		}
		//------------------------------------------------------------------------
	}
}
