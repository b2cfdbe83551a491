using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Admin.Codes.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes
{
    /// <summary>
    /// Task for selecting a procedure code category. Uses the ProcedureCodeCategoryBrowserTask with OK and Cancel buttons.
    /// </summary>
    [TaskName("Procedure Code Category Selector Task")]
    public class ProcedureCodeCategorySelectorTask : ProcedureCodeCategoryBrowserTask, ISelectorBrowser
    {
        #region - Constants -

        private const string SHORTCUT_NAME = "Procedure Code";

        #endregion - Constants -

        #region - Constructor -

        public ProcedureCodeCategorySelectorTask()
        :base()
        {
            // Data loads synchronously, so the list is filled before the selector returns control.
            _getDataAsync = false;
        }

        #endregion - Constructor -

        #region - Methods -

        /// <summary>
        /// The stuff we should do if we're being used as a selector.
        /// </summary>
        protected override void InitBrowser()
        {
            // The OK and Cancel buttons are added before the base initialisation runs.
            AddButtons((BrowserButtons.OK | BrowserButtons.Cancel), SHORTCUT_NAME);
            base.InitBrowser();
        }

        #endregion - Methods -
    }
}
