//
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
	[TaskName("Service Location Selector")]
	public class ServiceLocationSelectorTask : ServiceLocationBrowserTask, ISelectorBrowser
	{
		private const string SHORTCUT_NAME = "Location";

		public override void AddButtons()
		{
			// Asks for just the OK and Cancel buttons, combined as bit flags, and passes the
			// Location shortcut name along with them.
			AddButtons(BrowserButtons.OK | BrowserButtons.Cancel, SHORTCUT_NAME);
		}

		/// <summary>
		/// The practice ID goes unchanged to the browser base; this class adds no state of its own.
		/// </summary>
		public ServiceLocationSelectorTask(int practiceId)
			: base(practiceId)
		{ }
	}
}
