/*
 * Paged, searchable employer list built on the shared browser base. On load it configures page
 * size, buttons, search topics and delete messages, then fetches data, sets the title and maps the
 * four employer permissions onto the base's New, Read, Edit and Delete checks. Summary rows come
 * from the employer broker using the base's current criteria. FilterData adds a computed Address
 * column before display, and delete works from the selected row's EmployerID.
 */
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Employers {
	/// <summary>
	/// This class controls the browser on the employers.
	/// </summary>
	[TaskName("Employer Browser")]
	[HelpTopicId("195")]
	public class EmployerBrowserTaskController : BaseBrowserTaskController {
		private const int PAGE_SIZE = 20;
		private const string APPOINTMENT_TASK_NAME = "Appointment Details";
		private const string EDIT_TASK_NAME = "Employer Detail";
		private const string TITLE_NAME = "Find Employer";
		private const string SHORTCUT_NAME = "Employer";
		/// <summary>
		/// Both delete messages take one format argument for the employer being removed.
		/// </summary>
		private const string DELETE_FAIL_MESSAGE = "You cannot remove {0} because there are other records associated with this employer.";
		private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
		private const string DELETE_COLUMN_NAME = "EmployerName";
		private const string EDIT_ID_COLUMN_NAME = "EmployerID";

		#region Constructors
		public EmployerBrowserTaskController() {
			// Both constructors set the same flag, so the browser behaves alike whichever one the
			// area uses.
			_getDataAsync = true;
		}

		public EmployerBrowserTaskController(GeneralParameters parameters)
			: base(parameters) {
			_getDataAsync = true;
		}
		#endregion

		#region Task Events
		

		/// <summary>
		/// InitBrowser runs before PopulateBrowser so page size, buttons and search topics are in
		/// place before data is requested; security is applied afterwards, then the base load runs.
		/// </summary>
		public override void OnLoadTask() {	
			InitBrowser();
			PopulateBrowser();			

			base.SetTitle(TITLE_NAME);
			EnforceSecurity();
			base.OnLoadTask();
		}

		/// <summary>
		/// The four permission sets are assigned before calling the base so it sees the
		/// employer-specific values.
		/// </summary>
		protected override void EnforceSecurity() {			
			base.NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.EmployerAdd);
			base.ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.EmployerRead);
			base.EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.EmployerUpdate);
			base.DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.EmployerDelete);
			base.EnforceSecurity();
		}
		#endregion

		#region Init upper control.
		protected virtual void InitBrowser() {
			InitBrowser(false);
		}

		/// <summary>
		/// With selector true only New is added here, so a picker cannot edit or delete; New and
		/// Edit both open the same detail task, with EditIDColumnName naming the column that
		/// identifies the chosen row.
		/// </summary>
		protected virtual void InitBrowser(bool selector) {
			this.PageSize = PAGE_SIZE;

			this.ShowAllShortcutDefault = true;
			// Setup the buttons to be used.
			this.AddButtons(BrowserButtons.New, SHORTCUT_NAME);			
			if (!selector)
				this.AddButtons(BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);

			this.SetSearchTopics(typeof(EmployerSearchQueryDomain));
			this.DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
			this.DeleteFailMessage = DELETE_FAIL_MESSAGE;
			this.DeleteDataItemColumnName = DELETE_COLUMN_NAME;
			this.EditTaskName = EDIT_TASK_NAME;
			this.NewTaskName = EDIT_TASK_NAME;
			this.EditIDColumnName = EDIT_ID_COLUMN_NAME;
		}

		#endregion

		#region Populate Data
		protected override QueryServiceResponse PopulateSummaryData() {
			IEmployerBroker employerBroker = BrokerFactory.GetEmployerBroker();
			return employerBroker.GetEmployerSummary(this._criteria);
		}

		#region Delete
		protected override UpdateServiceResponse DeleteData(BrowserEventArgs args) {
			// The row's EmployerID must hold an int, or the cast throws before the broker is
			// called.
			int employerId = (int)args.Row[EDIT_ID_COLUMN_NAME];
		
			IEmployerBroker employerBroker = BrokerFactory.GetEmployerBroker();
			return employerBroker.DeleteEmployer(employerId);
		}
		#endregion

		/// <summary>
		/// Uses only the first table and adds a computed, read-only column. Example: AddressLine1
		/// "1 Main St", AddressLine2 "Suite 4", City "Springfield", State "IL", ZipCode "62701"
		/// gives "1 Main St Suite 4, Springfield, IL  62701"; with an empty AddressLine2 no extra
		/// space is inserted.
		/// </summary>
		protected override DataTable FilterData(DataSet data) {
			DataTable dt = data.Tables[0];
			string expression = "ISNULL(ADDRESSLINE1,'') + ";
			expression += "IIF(ADDRESSLINE2 <> '' , ' ' + ADDRESSLINE2, '') + ', ' + ";
			expression += "CITY + ', ' +  ISNULL(STATE,'') + '  ' + ISNULL(ZIPCODE,'')";
			dt.Columns.Add("Address", typeof(string), expression);
			return dt;
		}
		#endregion
	}
}
