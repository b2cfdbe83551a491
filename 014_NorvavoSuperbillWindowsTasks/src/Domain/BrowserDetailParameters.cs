namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>
	/// Summary description for BrowserDetailParameters.
	/// </summary>
	public class BrowserDetailParameters
	{
		/// <summary>
		/// Key for the search criteria handed to a browser screen.
		/// </summary>
		public const string SearchCriteria = "SearchCriteria";
    }
}
