using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
	/// <summary>
	/// Provider Taxonomy Selector
	/// </summary>
	[TaskName( "Provider Taxonomy Selector" )]
	public class ProviderTaxonomySelectorTask : ProviderTaxonomyBrowserTask, Controllers.ISelectorBrowser
	{
		/// <summary>
		/// The keyboard shortcut name for the selectors.
		/// </summary>
		private const string SHORTCUT_NAME = "Provider Taxonomy";

		/// <summary>
		/// Constructor for Browser.
		/// </summary>
		public ProviderTaxonomySelectorTask()
		{
		}

		/// <summary>
		/// Creates buttons and shortcuts for Selector mode.
		/// </summary>
		protected override void InitBrowser()
		{
			// Selector buttons are added before the base setup, which adds no buttons of its own.
			this.AddButtons( Controllers.BrowserButtons.OK | Controllers.BrowserButtons.Cancel, SHORTCUT_NAME );
			base.InitBrowser();
		}
	}
}
