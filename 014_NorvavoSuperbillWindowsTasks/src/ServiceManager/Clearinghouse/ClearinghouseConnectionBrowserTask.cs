using System.Windows.Forms;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse
{
	/// <summary>
	/// The TaskName must match EDIT_TASK_NAME in any task opening this one by name.
	/// </summary>
	[TaskName( "Clearinghouse Connection Browser" )]
	public class ClearinghouseConnectionBrowserTask : BaseBrowserTaskController
	{
		#region Constants

		// defines the number of records in a page 
		const int PAGE_SIZE = 20;

		// the name of the task to open when executed a Edit
		const string EDIT_TASK_NAME = "Clearinghouse Connection Detail";
		// the title of the browser window
		const string TITLE_NAME = "Clearinghouse Connections";
		// the name of the shortcut panel
		const string SHORTCUT_NAME = "Clearinghouse Connection";
		// the delete error messages
		const string DELETE_FAIL_MESSAGE = "You cannot remove {0} because there are other records associated with this Payer.";
		// the delete confirm messages
		const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
		// the name of the datacolumn to use in the delete message and to reference when opening
		const string DELETE_COLUMN_NAME = "SubmitterName";
        // the id column name
        const string EDIT_ID_COLUMN_NAME = "ClearinghouseConnectionID";
		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor, just calls parent to init search parameters
		/// </summary>
		public ClearinghouseConnectionBrowserTask()
		{
			InitBrowser();

			SetTitle( TITLE_NAME );
		}

		/// <summary>
		/// Override constructor, just calls parent to init search parameters
		/// </summary>
		public ClearinghouseConnectionBrowserTask( int clearinghouseConnectionID )
		{
			InitBrowser();

			SetTitle( TITLE_NAME );
		}
		#endregion

		protected virtual void InitBrowser()
		{
			// setup the search parameters
			PageSize = PAGE_SIZE;
			// this is a way to setup the search topic.
			SetSearchTopics( typeof( ClearinghouseConnectionSearchQueryDomain ) );
			// add the buttons first
			configureButtons();
			// the default text used in the delete confirm
			DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
			// the default text used in the delete failure confirm
			DeleteFailMessage = DELETE_FAIL_MESSAGE;
			// the default column for grabbing the delete message keyword
			DeleteDataItemColumnName = DELETE_COLUMN_NAME;
			// the task to execute when editing
			EditTaskName = EDIT_TASK_NAME;
			// New and Edit open the same detail task; the detail task tells them apart by its
			// editing flag.
			NewTaskName = EDIT_TASK_NAME;
			// the id column to use when opening a detail view on edit
            EditIDColumnName = EDIT_ID_COLUMN_NAME;
		}

		#region Overide Methods

		/// <summary>
		/// Called when the task is loading, use it like the old constructor 
		/// to populate default browser stuff.
		/// </summary>
		public override void OnLoadTask()
		{
			// when overriding the default OnLoad(), remember to call base.OnLoadTask()
			PopulateBrowser();
			// Permissions are assigned here before base.OnLoadTask so the base can apply them to
			// the buttons it has set up.
			EnforceSecurity();
			base.OnLoadTask();
		}

		protected override void EnforceSecurity()
		{
            NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.NewClearinghouseConnection);
            ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ReadClearinghouseConnection);
            EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.EditClearinghouseConnection);
            DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.DeleteClearinghouseConnection);
            
			// Base call comes last so it sees the four permission sets assigned above.
			base.EnforceSecurity();
		}

		// use this method to setup the browser buttons.  
		protected virtual void configureButtons()
		{
			// simple add buttons example.. this adds the button(s) to the UI and enables them
			AddButtons(BrowserButtons.New
				| BrowserButtons.Edit
				| BrowserButtons.Delete, SHORTCUT_NAME);
		}

		/// <summary>
		/// overridden from base, fetching the summary info from the broker
		/// </summary>
		/// <returns>response containing the summary data</returns>
		protected override QueryServiceResponse PopulateSummaryData()
		{
			// call the broker and return the Filtered set of data
			ICustomerBroker businessProcess = BrokerFactory.GetCustomerBroker();
			// CurrentCriteria carries the search topic and paging set in InitBrowser.
			return businessProcess.GetClearinghouseConnectionSummary( CurrentCriteria );
		}

		#endregion

        /// <summary>
        /// overidden from base, used when the user selects DELETE button.
        /// Since a delete is a bit more involved than open a task to do it, it is overidden here.
        /// </summary>
        protected override UpdateServiceResponse DeleteData( BrowserEventArgs args )
		{
            // EDIT_ID_COLUMN_NAME is the id of the selected clearinghouse connection
            int id = (int)args.Row[EDIT_ID_COLUMN_NAME];
			ICustomerBroker businessProcess = BrokerFactory.GetCustomerBroker();
			return businessProcess.DeleteClearinghouseConnection( id );
		}

		/// <summary>
		/// Gets the first table freom the data set
		/// </summary>
		protected override DataTable FilterData( DataSet data )
		{
			// A response with no tables yields an empty grid rather than an index exception.
			if ( data.Tables.Count > 0 )
			{
				return data.Tables[0];
			}
			// if for some unknown reason the data is not available, return blank data in an empty table 
			// so the browser doesn't crash
			return new DataTable();
		}
	}
}
