namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers
{
    using Norvavo.Superbill.Windows.Tasks.Controllers;
    using Norvavo.Superbill.Windows.Tasks.Domain;
    using Norvavo.Windows.Tasks;

    /// <summary>
    /// Insurance plan selector task.
    /// </summary>
    [TaskName("Insurance Plan Selector")]
    public class PlanSelectorTask : PlanBrowserTask, ISelectorBrowser
    {
        /// <summary>
        /// Title name.
        /// </summary>
        protected new const string TITLE_NAME = "Select Insurance Plan";

        /// <summary>
        /// Initializes a new instance of the <see cref="PlanSelectorTask"/> class.
        /// </summary>
        /// <param name="practiceID">Practice ID.</param>
        public PlanSelectorTask(int practiceID) : this(practiceID, null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlanSelectorTask"/> class.
        /// </summary>
        /// <param name="practiceID">Practice ID.</param>
        /// <param name="paramz">Parameters.</param>
        public PlanSelectorTask(int practiceID, GeneralParameters paramz) : base(practiceID, paramz)
        {
            // This runs after the base constructor. TITLE_NAME here is this class's hiding
            // constant, so the selector title replaces the browser's.
            SetTitle(TITLE_NAME);
        }

        /// <summary>
        /// Initializes the browser.
        /// </summary>
        protected override void InitBrowser()
        {
            // OK and Cancel are the buttons that let the user accept or dismiss a pick.
            AddButtons(BrowserButtons.OK | BrowserButtons.Cancel, SHORTCUT_NAME);
            base.InitBrowser(true);
        }

        /// <summary>
        /// Overridden event handler for the Find Now button.
        /// </summary>
        protected override void OnFindNowClicked()
        {
            // The chosen field's Data is turned into text before being stored, so an empty topic
            // selection (null Data) throws here. The criteria must be set before the refresh
            // below, which lists plans using them.
            SetSearchCriteria(_selectorFindControl.SearchTopic.Data.ToString(), _selectorFindControl.SearchText);
            this.PopulateBrowser();
        }
    }
}
