/*
 * A provider selector for referring providers that always offers New, Edit, OK and Cancel, and
 * adds Delete only under the SuperbillOnly filter.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
   [TaskName("Referring Provider Selector") ]
   public class ReferringProviderSelectorTask : ProviderSelectorTask
   {
      private const string SHORTCUT_NAME = "Referring Provider";

      public ReferringProviderSelectorTask( GeneralParameters param )
         : base( param )
      {
      }

      protected override void InitBrowser()
      {
         // _providerFilter is inherited; every other filter value takes the else branch, which
         // leaves out Delete.
         if ( _providerFilter == DoctorFilterType.SuperbillOnly )
         {
            AddButtons( new BrowserButtons() |
               BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete | BrowserButtons.OK | BrowserButtons.Cancel, SHORTCUT_NAME);
         }
         else
         {
            AddButtons( new BrowserButtons() |
               BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.OK | BrowserButtons.Cancel, SHORTCUT_NAME);
         }
      }
   }
}
