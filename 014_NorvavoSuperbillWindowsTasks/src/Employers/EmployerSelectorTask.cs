/*
 * Employer browser used as a picker. It adds OK and Cancel buttons, then runs the base setup in
 * selector mode, which keeps New but leaves out Edit and Delete.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Employers {
	/// <summary>
	/// Selector browser for employers.
	/// </summary>
    [TaskName("Employer Selector")]
	public class EmployerSelectorTask : EmployerBrowserTaskController, ISelectorBrowser {
		private const string SHORTCUT_NAME = "Employer";

		public EmployerSelectorTask(string taskName, int id): base() { }

		public EmployerSelectorTask(GeneralParameters parameters)
			: base(parameters) { }

		/// <summary>
		/// OK and Cancel are added before the base adds New.
		/// </summary>
		protected override void InitBrowser() {
			this.AddButtons(BrowserButtons.OK | BrowserButtons.Cancel, SHORTCUT_NAME);
			base.InitBrowser(true);
		}
	}
}
