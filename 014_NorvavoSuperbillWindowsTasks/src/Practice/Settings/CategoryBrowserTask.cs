/*
 * Supplies the category list screen for one practice. The attributes give the shared browser base
 * its captions, delete prompts, search topics and the permissions for new, read, edit and delete,
 * while this class supplies only the two data calls. Rows come from the practice broker, filtered
 * by the current criteria. A delete takes the category ID out of the chosen row.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    #region Attributes

    /// <summary>
    /// --------------------------------------------------------------------------------------------------------------
    /// 
    /// Attributes for the Category Browser
    /// 
    /// --------------------------------------------------------------------------------------------------------------
    /// </summary>
    [HelpTopicId ("168")]
    [BaseBrowserTask.BrowserValues (
        EditTaskName  = "Category Detail",
        NewTaskName   = "Category Detail",
        ShortcutName  = "Category",
        TitleName     = "Find Category",
        NewBlock      = true,
        EditBlock     = true,
        NewBlockReason  = "Please close the Add Category window before returning to the category list.",
        EditBlockReason = "Please close the Edit Category window before returning to the category list.",
        EditIDColumnName = "CategoryID",
        DeleteFailMessage  = "You cannot remove {0}.",
        DeleteConfirmMessage = "Are you sure you want to delete the category named '{0}'?",
        DeleteDataItemColumnName = "CategoryName",
        SearchTopics = typeof(CategorySearchQueryDomain),
        NewSecurityPermission = SecurityPermission.PracticeSettings__Category_New,
        ReadSecurityPermission = SecurityPermission.PracticeSettings__Category_Read,
        EditSecurityPermission = SecurityPermission.PracticeSettings__Category_Edit,
        DeleteSecurityPermission = SecurityPermission.PracticeSettings__Category_Delete
    ) ]

    [TaskName("Category Browser")]

    #endregion Attributes

    public class CategoryBrowserTask : BaseBrowserTask
    {
        /// <summary>
        /// The practice ID is handed to the base, which exposes it as PracticeID for the summary
        /// query.
        /// </summary>
        public CategoryBrowserTask(int practiceID) : base(practiceID)
        {
        }

        protected override QueryServiceResponse PopulateSummaryData()
        {
            IPracticeBroker pb = BrokerFactory.GetPracticeBroker();

            // CurrentCriteria carries the user's current search, so the list shows only the
            // matching categories of this practice.
            return pb.GetCategorySummary(this.PracticeID,
                this.CurrentCriteria);
        }

        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            // EditIDColumnName resolves to the attribute's "CategoryID". The unboxing cast needs
            // that cell to hold an int, so a DBNull or any other type throws here.
            int categoryID = (int)args.Row[this.EditIDColumnName];

            IPracticeBroker pb = BrokerFactory.GetPracticeBroker();

            // The response is returned without its Success flag being checked here.
            return pb.DeleteCategory(categoryID);
        }
    }
}
