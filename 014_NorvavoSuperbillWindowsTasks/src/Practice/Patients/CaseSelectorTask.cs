/*
 * Turns the case browser into a selector: it adds OK and Cancel buttons under the "Case" shortcut
 * name, then runs the base browser setup with true.
 */
using Norvavo.Windows.Tasks;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
    [TaskName("Case Selector")]
    public class CaseSelectorTask : CaseBrowserTask, ISelectorBrowser
    {
        private const string SHORTCUT_NAME = "Case";

        public CaseSelectorTask(int practiceId, string taskName, int id)
            : base(id)
        {            
        }

        protected override void InitBrowser()
        {
            AddButtons(BrowserButtons.OK | BrowserButtons.Cancel, SHORTCUT_NAME);

            // The buttons are added first, so they are in place before the base setup runs.
            base.InitBrowser(true);
        }   
    }
}
