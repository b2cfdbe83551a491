/*
 * Shows a paged list of appointment reasons for one practice, 20 rows a page, with Edit, New and
 * Delete buttons that open the "Appointment Reason Details" task. The constructor stores the
 * practice ID, then configures the browser, populates it, applies permissions and sets the title.
 * Rows come from the appointment broker's summary query for that practice and the current search
 * criteria. Deletes send the row's AppointmentReasonID to the broker. Unloading always reports a
 * true result.
 */
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{
	/// <summary>
	/// Summary description for AppointmentReasonBrowserTask.
	/// </summary>
	[TaskName("Appointment Reason Browser")]
	[SoftwareFeatureRestriction(SoftwareFeature.None)]
	public class AppointmentReasonBrowserTask : BaseBrowserTaskController
	{
		const int PAGE_SIZE = 20;

		const string NEW_BLOCK_REASON = "Please close the Add Appointment Reason window before returning to Practice editing.";
		const string EDIT_BLOCK_REASON = "Please close the Edit Appointment Reason window before returning to Practice editing";

		private const string EDIT_TASK_NAME = "Appointment Reason Details";
		private const string TITLE_NAME = "Find Appointment Reason";
        private const string SHORTCUT_NAME = "Appointment Reasons";
		
		private const string DELETE_FAIL_MESSAGE
			= "You cannot remove {0} because there are other records associated with this appointment reason.";
			
		private const string DELETE_CONFIRM_MESSAGE 
			= "Are you sure you want to delete {0}?";

		private const string DELETE_COLUMN_NAME = "Name";
		private const string EDIT_ID_COLUMN_NAME = "AppointmentReasonID";

		private int _practiceID;
				
		/// <summary>
		/// AppointmentReasonBrowserTask constructor
		/// </summary>
		public AppointmentReasonBrowserTask(int practiceID)
		{
			// Stored before the browser is populated, because PopulateSummaryData filters the
			// query by this practice.
			_practiceID = practiceID;
			_getDataAsync = true;
			InitBrowser();			
			PopulateBrowser();
			EnforceSecurity();

			//Set Title Bar
			this.SetTitle(TITLE_NAME);
		}

		private void InitBrowser()
		{
			PageSize= PAGE_SIZE;
			SetSearchTopics(typeof(AppointmentReasonSearchQueryDomain));
            DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            DeleteFailMessage = DELETE_FAIL_MESSAGE;
            DeleteDataItemColumnName = DELETE_COLUMN_NAME;
			EditTaskName = EDIT_TASK_NAME;
			// New and Edit both open the same details task, whose TaskName attribute carries this
			// exact string.
			NewTaskName = EDIT_TASK_NAME;
			EditBlock = true;
			NewBlock = true;
			EditBlockMessage = EDIT_BLOCK_REASON;
			NewBlockMessage = NEW_BLOCK_REASON;
			// The same column name is used by DeleteData to read the ID, so the edit and delete
			// paths both depend on this column.
			EditIDColumnName = EDIT_ID_COLUMN_NAME;
			AddButtons(BrowserButtons.Edit |
			 BrowserButtons.New |   
			 BrowserButtons.Delete,
			 SHORTCUT_NAME);
		}

		protected override void EnforceSecurity()
		{
			// All four permissions are assigned before the base call, which applies them.
			this.NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.CreateNewAppointmentReasonsPermission);
			this.ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ReadAppointmentReasonsPermission);
			this.EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.UpdateAppointmentReasonsPermission);
			this.DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.DeleteAppointmentReasonsPermission);

			
			base.EnforceSecurity();
		}

		/// <summary>
		/// Retrieves the appointment reason summary for the current search criteria.
		/// </summary>
		protected override QueryServiceResponse PopulateSummaryData()
		{
			IAppointmentBroker broker= BrokerFactory.GetAppointmentBroker();
			return broker.GetAppointmentReasonSummary(
				_practiceID,
				this.CurrentCriteria);
		}

		protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
		{
			// The unboxing cast throws if the cell holds DBNull or a non-int value.
			int appointmentReasonID = (int)args.Row[EDIT_ID_COLUMN_NAME];
			IAppointmentBroker broker= BrokerFactory.GetAppointmentBroker();
			return broker.DeleteAppointmentReason(appointmentReasonID);
		}

		protected override void OnUnload()
		{
            // The result is true however the browser was closed.
            ResultObject resultObject = new ResultObject(true);
            this.OnResult(resultObject);
            
            base.OnUnload();
		}
	}
}
