using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
	/// <summary>
	/// A provider selector task.
	/// </summary>
	/// <remarks>
	/// All the logic you really need is in the base class; just do a few customizations here...
	/// </remarks>
	[TaskName( "Provider Selector" )]
	public class ProviderSelectorTask : ProviderBrowserTask, ISelectorBrowser
	{
		/// <summary>
		/// Parameter name for Practice ID to select providers within a given practice ID.
		/// </summary>
		private const string ParamPracticeID = "PracticeID";

		/// <summary>
		/// The keyboard shortcut name for the selectors.
		/// </summary>
		private const string SHORTCUT_NAME = "Provider";

        /// <summary>
        /// Constructor.
        /// </summary>
        public ProviderSelectorTask( GeneralParameters param ) : base( param )
        {
        }

		/// <summary>
		/// Initialize the browser.
		/// </summary>
		protected override void InitBrowser()
		{
            // The selector keeps New and Edit, so a missing provider can be created without
            // leaving the selection.
            AddButtons( BrowserButtons.New | BrowserButtons.Edit 
                | BrowserButtons.OK | BrowserButtons.Cancel, SHORTCUT_NAME );
		}
	}
}
