/*
 * Registers the clearinghouse report browser and detail tasks for one practice and starts them
 * from task requests by full type name. It also adds a menu-bar shortcut that opens the browser.
 * The practice id given to the constructor is passed to every browser task this area creates.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Clearinghouse {
	public class ClearinghouseArea : AreaBase {
		private int _practiceId;
		public ClearinghouseArea(int practiceId) :
			base() {
            _practiceId = practiceId;
            RegisterTask(typeof(ClearinghouseReportBrowserTask));
            RegisterTask(typeof(ClearinghouseReportDetailTask));
			SetupShortcuts();
		}

		/// <summary>
		/// The detail task's type lives in the Practice.Claims namespace, so its case matches that
		/// full name. An unmatched type throws TypeLoadException before any description is
		/// recorded.
		/// </summary>
		protected override TaskDescription StartTask(TaskRequest request) {
			TaskDescription result = null;
			GenericTaskController task = null;
			switch (request.Type.ToString()) {
				case "Norvavo.Superbill.Windows.Tasks.Admin.Clearinghouse.ClearinghouseReportBrowserTask":
                    task = new ClearinghouseReportBrowserTask(this._practiceId);
					break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.ClearinghouseReportDetailTask":
					GeneralParameters parameters = request.Parameters as GeneralParameters;
					task = new ClearinghouseReportDetailTask(parameters);
					break;
			}
			if (task == null) {
				throw new TypeLoadException("Could not find or launch task type " + request.Type.ToString());
			}
			if (task != null) {
				result = GetTaskDescription(task, request);
				request.RunningTask = result;
				_runningTasks.Add(result);
			}
			return result;
		}
		private void SetupShortcuts() {
			ShortcutEntry clearinghouseBrowserSC = new ShortcutEntry("Manage &Clearinghouse Reports...",
				new EventHandler(Event_StartTask), Shortcut.None,
				new ShortcutLocation("menubar", new string[] { "insurance", "clearinghouse-find" }));
			// The request carries only the task name and no parameters, so the browser task
			// depends solely on the area's practice id.
			clearinghouseBrowserSC.Tag = new TaskRequest("Company Clearinghouse Report Browser");
			clearinghouseBrowserSC.Icon = ResourceLoader.LoadIconFromResourceAsIcon("ClearinghouseReport_Find");
			RegisterShortcut(clearinghouseBrowserSC);
		}
	}
}
