/*
 * Shows a paged, searchable list of collection categories with New, Edit and Delete buttons, and
 * opens "Collection Category Detail Task" for both new and edit. OnLoadTask configures the browser
 * first: page size, search topics, buttons, delete and edit column names, and permissions. Only
 * then does it populate, so the first query sees that setup. Rows come from the general broker's
 * summary query using the base class's _criteria, and deletes go to the same broker by the row's
 * ID.
 */
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
   [HelpTopicId("339")]
   [TaskName("Collection Category Browser Task")]
	public class CollectionCategoryBrowserTask : BaseBrowserTaskController
	{
   const int PAGE_SIZE = 20;
   // new, edit, delete task names and window title
   const string EDIT_TASK_NAME = "Collection Category Detail Task";
   const string TITLE_NAME = "Find Collection Category";
   const string SHORTCUT_NAME = "Find Collection Category";
   // delete data
   const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
   /// <summary>
   /// Serves both as the Name search column and as the column whose value fills the {0} of the
   /// delete prompt.
   /// </summary>
   const string DELETE_COLUMN_NAME = "CollectionCategoryName";
   const string EDIT_ID_COLUMN_NAME = "CollectionCategoryID";

      public CollectionCategoryBrowserTask( GeneralParameters parameters )
      {
         // Asks the base browser to fetch summary data asynchronously.
         _getDataAsync = true;
         SetTitle(TITLE_NAME);

      }

      public override void OnLoadTask()
      {
         InitBrowser();
         PopulateBrowser();
      }

      /// <summary>
      /// Inits the browser.
      /// </summary>
      protected virtual void InitBrowser()
      {
          PageSize = PAGE_SIZE;
          // The "All fields" label is paired with the filter key "ALL"; the other two keys are
          // column names.
          SearchTopic[] topics = new SearchTopic[] { new SearchTopic( "All fields", "ALL"),
                                                     new SearchTopic( "Name", DELETE_COLUMN_NAME ),
                                                     new SearchTopic( "Description", "Description" )
                                                   };
         SetSearchTopics( topics );

         AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, TITLE_NAME);

         // delete data
         DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
         DeleteDataItemColumnName = DELETE_COLUMN_NAME;
         // edit data
         EditTaskName = EDIT_TASK_NAME;
         NewTaskName = EDIT_TASK_NAME;
         EditIDColumnName = EDIT_ID_COLUMN_NAME;

         // Called last, after buttons and task names exist.
         EnforceSecurity();

      }

      protected override void EnforceSecurity()
      {
         NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.CollectionCategoryCreate);
         ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.CollectionCategoryRead);
         EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.CollectionCategoryEdit);
         DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.CollectionCategoryDelete);
         // All four permission sets are assigned before the base call, which applies them.
         base.EnforceSecurity();
      }

      protected override QueryServiceResponse PopulateSummaryData()
      {
          IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker();
          return generalBroker.GetCollectionCategorySummary(this._criteria);
      }
      protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
      {
          // The ID column is cast straight to int, so a row missing it or holding DBNull throws
          // here.
          int sID = (int)args.Row[EDIT_ID_COLUMN_NAME];
          IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker();
          return generalBroker.DeleteCollectionCategory(sID);
      }

	}
}
