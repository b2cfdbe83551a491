/*
 * A browser that lists one practice's service locations, 20 rows per page. New and Edit both open
 * "Service Location Detail", keyed by ServiceLocationID, and Delete sends that ID to the service
 * location broker. The constructor sets the async flag, runs InitBrowser (buttons, search topics,
 * messages, block flags, then security), and only then populates. Rows come from
 * GetServiceLocationSummary for the stored practice and the current criteria. FilterData then adds
 * computed display columns to the returned SERVICELOCATIONS table.
 */
using System.Data;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Facade;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
   [TaskName("Service Location Browser"),
   HelpTopicId( "188" )]
   public class ServiceLocationBrowserTask : BaseBrowserTaskController
   {
      #region Task Member Definitions
      /// <summary>
      /// Assigned to PageSize in InitBrowser.
      /// </summary>
      private const int PAGE_SIZE = 20;

      private const string NEW_BLOCK_REASON = "Please close the Add Location window before returning to Practice editing.";
      private const string EDIT_BLOCK_REASON = "Please close the Edit Location window before returning to Practice editing";
      /// <summary>
      /// Used as both EditTaskName and NewTaskName, so adding and editing open the same detail
      /// task.
      /// </summary>
      private const string EDIT_TASK_NAME = "Service Location Detail";
      private const string TITLE_NAME = "Find Service Location";
      private const string SHORTCUT_NAME = "Location";
      private const string DELETE_FAIL_MESSAGE = "You cannot remove {0} because there are other records associated with this service location.";
      private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
      /// <summary>
      /// Assigned to DeleteDataItemColumnName; both delete messages carry a {0} placeholder.
      /// </summary>
      private const string DELETE_COLUMN_NAME = "Name";
      /// <summary>
      /// Serves as EditIDColumnName, and DeleteData reads the ID it sends to DeleteServiceLocation
      /// from this column.
      /// </summary>
      private const string EDIT_ID_COLUMN_NAME = "ServiceLocationID";
      
      /// <summary>
      /// Passed to GetServiceLocationSummary, so only this practice's locations are listed.
      /// </summary>
      private int _practiceID;
       #endregion

		#region Constructor(s)
      public ServiceLocationBrowserTask( int practiceID ) : base()
		{
         _practiceID = practiceID;
         // Set ahead of PopulateBrowser so the flag is already in place for the first load.
         _getDataAsync = true;
         // Page size, search topics and permissions are all set here before PopulateBrowser runs.
         InitBrowser();
         PopulateBrowser();
         SetTitle( TITLE_NAME );
      }

      #endregion

      #region Init Data
       private void InitBrowser()
      {
         PageSize = PAGE_SIZE;
         // Calls the virtual parameterless AddButtons, so a subclass can change the button set.
         AddButtons();
         SetSearchTopics( typeof( ServiceLocationSearchQueryDomain ) );
         DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
         DeleteFailMessage = DELETE_FAIL_MESSAGE;
         DeleteDataItemColumnName = DELETE_COLUMN_NAME;
         EditTaskName = EDIT_TASK_NAME;
         NewTaskName = EDIT_TASK_NAME;
         EditBlock = true;
         NewBlock = true;
         EditBlockMessage = EDIT_BLOCK_REASON;
         NewBlockMessage = NEW_BLOCK_REASON;
         EditIDColumnName = EDIT_ID_COLUMN_NAME;
         // Security is applied as the last step of InitBrowser, which places it before the first
         // population.
         EnforceSecurity();
      }

      /// <summary>
      /// Add buttons
      /// </summary>
      public virtual void AddButtons()
      {
         // Starting from an empty value, this adds New, Edit and Delete under the shortcut name
         // "Location".
         AddButtons(new BrowserButtons() | BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
      }
      #endregion

      #region Security
      /// <summary>
       /// Enfore Security
       /// </summary>
       protected override void EnforceSecurity()
       {
           // Each of the four actions is gated by one service-location permission.
           this.NewSecurityPermissions = SecurityPermissions.CreateSinglePermission( SecurityPermission.AddServiceLocation );
           this.ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission( SecurityPermission.ViewServiceLocation );
           this.EditSecurityPermissions = SecurityPermissions.CreateSinglePermission( SecurityPermission.UpdateServiceLocation );
           this.DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission( SecurityPermission.RemoveServiceLocation );
           // Runs after all four assignments, so the base class works from these permissions.
           base.EnforceSecurity();
       }
       #endregion

       #region Data Handling
       /// <summary>
        /// Populate publicly exposed information for Summary Information
        /// </summary>
        protected override QueryServiceResponse PopulateSummaryData()
        {
           // Invoke the broker.
            IServiceLocationBroker broker = BrokerFactory.GetServiceLocationBroker();
            return broker.GetServiceLocationSummary( _practiceID, CurrentCriteria );         
        }


        /// <summary>
        /// Delete Service Location Data
        /// </summary>
        /// <param name="args">Browser Event Argument</param>
        protected override UpdateServiceResponse DeleteData( BrowserEventArgs args )
        {
            // Pull data from command arguements.
            int id = (int) args.Row[EDIT_ID_COLUMN_NAME];
            // DeleteData returns the broker's response as it is.
            IServiceLocationBroker broker = BrokerFactory.GetServiceLocationBroker();
            return broker.DeleteServiceLocation( id );
        }

      /// <summary>
      /// Expression columns are computed by the DataTable from other columns in the same row, so
      /// the table must already hold the columns the expressions name. Adding a column name that
      /// already exists throws, so this expects each DataSet only once.
      /// </summary>
      protected override DataTable FilterData( DataSet data )
      {
          DataTable table = data.Tables["SERVICELOCATIONS"];
          // Create and populate a column with the display format of the Address and Phone.
          table.Columns.Add( "Address", typeof( string ), DataHelper.AddressExpression );
          table.Columns.Add("DisplayPhone", typeof(string), DataHelper.PhoneExpression);
          table.Columns.Add("DisplayFax", typeof(string), DataHelper.PrefixedPhoneExpression("Fax"));
          // For example, PlaceOfServiceCode "11" and PlaceOfService "Office" give "11 - Office".
          table.Columns.Add("PosFullName", typeof(string), "PlaceOfServiceCode+' - '+PlaceOfService");

          // Returns the same SERVICELOCATIONS table instance, now carrying the four added columns.
          return table;
      }
      #endregion
   }
}
