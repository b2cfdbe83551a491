/*
 * Reuses the workers' comp office browser as a picker, offering New, OK and Cancel instead of the
 * browser's edit and delete buttons.
 */
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Admin.WorkersCompContacts
{
    /// <summary>
    /// Task for choosing from a list of Workers Comp Contacts.
    /// </summary>
    [TaskName("Workers Comp Contact Selector")]
    public class WorkersCompContactSelectorTask : WorkersCompContactBrowserTask, ISelectorBrowser
    {
        private const string SHORTCUT_NAME = "Workers Comp Office";

        public WorkersCompContactSelectorTask(GeneralParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Replaces the no-argument InitBrowser that OnLoadTask calls, then passes true so the base
        /// adds no buttons of its own.
        /// </summary>
        protected override void InitBrowser()
        {
            AddButtons(BrowserButtons.New | BrowserButtons.OK | BrowserButtons.Cancel, SHORTCUT_NAME);
            base.InitBrowser(true);
        }
    }
}
