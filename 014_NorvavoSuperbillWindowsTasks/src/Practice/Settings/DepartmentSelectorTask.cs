/*
 * Reuses the department browser as a picker, adding OK and Cancel buttons so a department can be
 * chosen rather than only browsed.
 */
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    [TaskName("Department Selector")]
    public class DepartmentSelectorTask : DepartmentBrowserTask, ISelectorBrowser
    {
        const string SHORTCUT_NAME = "Department";

        public DepartmentSelectorTask(int practiceId)
            : base(practiceId)
        { }

        protected override void InitBrowser()
        {
            // The buttons are added before the base initialisation runs.
            AddButtons(BrowserButtons.OK | BrowserButtons.Cancel, BrowserAttributes.ShortcutName);

            base.InitBrowser();
        }
    }
}
