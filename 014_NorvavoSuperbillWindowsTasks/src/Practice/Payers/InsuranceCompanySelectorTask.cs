using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers
{
    /// <summary>
    /// Task that displays a list of Insurance Company records and allows the user
    /// to select an Insurance Company record.
    /// </summary>
    [TaskName("Insurance Company Selector")]
    public class InsuranceCompanySelectorTask : InsuranceCompanyBrowserTask, ISelectorBrowser
    {
        #region Static And Constant Values

        /// <summary>
        /// Replaces the title set by the base constructor, because the constructor below calls
        /// SetTitle again after base(practiceID) has run.
        /// </summary>
        protected const string TITLE_NAME = "Select Insurance Company";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the InsuranceCompanySelectorTask class
        /// </summary>
        public InsuranceCompanySelectorTask(int practiceID)
            : base(practiceID)
        {
            this.SetTitle(TITLE_NAME);
        }

        #endregion

        #region Methods

        #region Protected

        /// <summary>
        /// Initializes the BrowserControl in a variety of ways depending upon the
        /// display mode.
        /// </summary>
        protected override void InitBrowser()
        {
            // OK and Cancel are added before the base initialization runs, so they sit alongside
            // whatever buttons the base adds.
            AddButtons(
                BrowserButtons.OK | BrowserButtons.Cancel,
                SHORTCUT_NAME);

            // Passing true asks the base to set up its selector variant.
            base.InitBrowser(true);
        }

        #endregion

        #endregion
    }
}
