using System.Windows;
using System.Windows.Forms;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Web;
using System.Runtime.Remoting.Messaging;

using Infragistics.Win;

using Norvavo.Windows.Tasks;

using Norvavo.Superbill;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.Windows;


using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Extensions;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients;

using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
	/// <summary>The Attorney Browser Task.</summary>
	[HelpTopicId( "194" )]
	[TaskName( "Attorney Browser" )]
	public class AttorneyBrowserTask : BaseBrowserTaskController
	{
		#region Constants

		/// <summary>
		/// Number of rows shown on each browser page.
		/// </summary>
		private const int PAGE_SIZE = 20;
		private const string EDIT_TASK_NAME = "Attorney Detail";
		private const string TITLE_NAME = "Find Attorney";
		private const string SHORTCUT_NAME = "Attorney";
		private const string DELETE_FAIL_MESSAGE = "You cannot remove {0} because there are other records associated with this attorney.";
		private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
		private const string DELETE_COLUMN_NAME = "Name";
		private const string EDIT_ID_COLUMN_NAME = "AttorneyID";
		private const string ATTORNEY_TABLE = "ATTORNEY";
		#endregion

		#region Constructor with parameters

		/// <summary>
		/// Search results are fetched asynchronously.
		/// </summary>
		public AttorneyBrowserTask()
		{
			_getDataAsync = true;

			//load everything with Inferis initialization
			InitBrowser();

			PopulateBrowser();

			//set the title of the tab
			SetTitle( TITLE_NAME );

			EnforceSecurity();
			
		}
		/// <summary>Setup the security used by the Task. </summary>
		protected override void EnforceSecurity()
		{
			// The base call applies these permissions, so they have to be assigned before it.
			NewSecurityPermissions = SecurityPermissions.CreateSinglePermission( SecurityPermission.AttorneyAddNew );
			ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission( SecurityPermission.AttorneyRead );
			EditSecurityPermissions = SecurityPermissions.CreateSinglePermission( SecurityPermission.AttorneyEdit );
			DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission( SecurityPermission.AttorneyDelete );
			base.EnforceSecurity();
		}
		#endregion

		#region Method to initialize browser properties. Override(s) too.
		/// <summary>Configures a browser for use.</summary>
		protected virtual void InitBrowser()
		{
			InitBrowser( false );
		}
		//This init is more specific than the first init as it was needed in derived classes
		/// <summary>Configures a browser for use.</summary>
		protected virtual void InitBrowser( bool selector )
		{
			//configure the paging
			PageSize = PAGE_SIZE;
			//configure the browser 
			ShowAllShortcutDefault = true;
			
			// configure buttons
			AddButtons( BrowserButtons.New, SHORTCUT_NAME );
			if ( !selector )
				AddButtons( BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME );
			//the business rules file name to load
			SetSearchTopics( typeof( Norvavo.Superbill.BrokerServer.Definition.AttorneySearchQueryDomain ) );

			//delete key configuation
			DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
			DeleteFailMessage = DELETE_FAIL_MESSAGE;
			DeleteDataItemColumnName = DELETE_COLUMN_NAME;

			//Task that the broswer will launch and it's parms
			EditTaskName = EDIT_TASK_NAME;
			NewTaskName = EDIT_TASK_NAME;
			EditIDColumnName = EDIT_ID_COLUMN_NAME; //the id colum
		}
		#endregion

		#region Overridens

		/// <summary>Populates the browser using the specified criteria object.</summary>
		protected override QueryServiceResponse PopulateSummaryData()
		{
			IPatientBroker broker = BrokerFactory.GetPatientBroker();
			// _criteria is the search criteria object held by the base browser.
			return broker.GetAttorneySummary( _criteria );
		}


		/// <summary>Deletes the attorney.</summary>
		protected override UpdateServiceResponse DeleteData( BrowserEventArgs args )
		{
			// The row must carry an int AttorneyID, or the cast throws.
			int id = (int)args.Row[EDIT_ID_COLUMN_NAME];
			IPatientBroker broker = BrokerFactory.GetPatientBroker();
			return broker.DeleteAttorney( id );
		}

		/// <summary>Starts the Attorney dialog with new Attorney parameters.</summary>
		protected override void StartNewTask( BrowserEventArgs args )
		{
			// An ID of -1 with Edit set to false asks the detail task to create a blank attorney.
			SimpleDetailParameters parameters = new SimpleDetailParameters( -1, false );
			TaskRequest request = new TaskRequest();
			request.TaskName = NewTaskName;
			request.RequestMode = RequestMode.Start;
			request.ResultHandler = new TaskResultHandler( Event_New_Result );
			request.Parameters = parameters;
			bool switched = OnSwitchTo( request );
			if ( switched )
			{
				// The browser stays blocked while the new attorney dialog is open;
				// Event_New_Result gets its outcome.
				this.Blocked = true;
				this.BlockReason = NewBlockMessage;
				this.BlockTask = request.RunningTask;
			}
		}
		#endregion

	}
}
