/*
 * Reuses the connection browser as a selector by adding OK and Cancel buttons ahead of the New,
 * Edit and Delete buttons the base adds.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse
{
	[TaskName( "Clearinghouse Connection Selector" )]
	/// <summary>
	/// Clearinghouse browser.. This is the magic.. work done in base is all that is needed..
	/// </summary>
	public class ClearinghouseConnectionSelectorTask : ClearinghouseConnectionBrowserTask, ISelectorBrowser
	{
		const string ParamClearinghouseConnectionID = "ClearinghouseConnectionID";
        private const string SHORTCUT_NAME = "Clearinghouse Connection Selector";

        public ClearinghouseConnectionSelectorTask()
            : base()
		{
		}

		/// <summary>
		/// The base constructor calls this override before this class's constructor body runs, so
		/// it uses only a constant and base members.
		/// </summary>
		protected override void InitBrowser()
		{
			AddButtons(BrowserButtons.OK | BrowserButtons.Cancel, SHORTCUT_NAME);
			base.InitBrowser();
		}
	}
}
