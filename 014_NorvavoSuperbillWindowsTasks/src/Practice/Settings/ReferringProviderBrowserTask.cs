/*
 * Sets up a browser of referring providers almost entirely through the BrowserValues attribute.
 * The attribute names the one detail task that opens for both New and Edit, the blocking and
 * delete messages, and the search domain. The class itself only sets a help topic and adds its
 * buttons.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
   [TaskName("Referring Provider Browser") ]
   [BaseBrowserTask.BrowserValues(
      EditBlock = true,
      EditBlockReason = "Please close the Edit Referring Provider window before returning to Practice editing.",
      EditIDColumnName = "DoctorID",
      EditTaskName = "Referring Provider Detail",
      NewBlock = true,
      NewBlockReason = "Please close the Add Referring Provider window before returning to Practice editing.",
      NewTaskName = "Referring Provider Detail",
      DeleteConfirmMessage = "Are you sure you want to delete {0}?",
      DeleteDataItemColumnName = "DisplayDoctorName",
      DeleteFailMessage = "You cannot remove {0} because there are records associated with this Referring provider.",
      ShortcutName = "Referring Provider",
      TitleName = "Referring Providers",
      SearchTopics = typeof( ProviderSearchQueryDomain ),
      PopulateOnLoad = true )]
   public class ReferringProviderBrowserTask : ProviderBrowserTask
   {
      public ReferringProviderBrowserTask( GeneralParameters parameters ) : base( parameters )
      {
         // The help topic is set in code here, while the other tasks take theirs from a
         // HelpTopicId attribute.
         this.HelpTopicId = "185";
      }

      protected override void InitBrowser()
      {
         // Starting from an empty BrowserButtons value, the OR yields exactly New, Edit and
         // Delete, with no OK, Cancel or shortcut name.
         AddButtons( new BrowserButtons() | BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete );
      }
   }
}
