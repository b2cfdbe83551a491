/*
 * Only registers the provider detail task under the name that the referring provider browser
 * opens.
 */
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
   [TaskName("Referring Provider Detail") ]
   public class ReferringProviderDetailTask : ProviderDetailTask
   {
      public ReferringProviderDetailTask( GeneralParameters parameters )
         : base( parameters )
      {
      }
   }
}
