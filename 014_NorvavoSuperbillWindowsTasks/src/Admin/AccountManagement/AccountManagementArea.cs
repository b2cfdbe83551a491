/*
 * Registers the deactivate and activate detail tasks and starts either one from a task request by
 * matching the request's full type name. When the user holds the required permission, it also adds
 * a menu-bar shortcut for cancelling the current customer account. That shortcut carries a
 * prepared request whose parameters set the topic and the id to deactivate.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement {
	public class AccountManagementArea : AreaBase {
		public AccountManagementArea() :
			base() {
			RegisterTask(typeof(DeactivateDetailTask));
			RegisterTask(typeof(ActivateDetailTask));
			SetupShortcuts();
		}

		/// <summary>
		/// Builds the task for the request, records its description on the request and in the
		/// running-task list, and returns that description. A type that matches neither case throws
		/// TypeLoadException.
		/// </summary>
		protected override TaskDescription StartTask(TaskRequest request) {
			TaskDescription result = null;
			GenericTaskController task = null;
			switch (request.Type.ToString()) {
				case "Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.DeactivateDetailTask":
					// The as cast yields null when the parameters are not GeneralParameters. The
					// task constructor then fails reading from null, and it catches and reports
					// that failure itself.
					GeneralParameters deactParams = request.Parameters as GeneralParameters;
					task = new DeactivateDetailTask(deactParams);
					break;
				case "Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.ActivateDetailTask":
					GeneralParameters actParams = request.Parameters as GeneralParameters;
					task = new ActivateDetailTask(actParams);
					break;
			}
			if (task == null) {
				throw new TypeLoadException("Could not find or launch task of type " + request.Type.ToString());
			}
			if (task != null) {
				result = GetTaskDescription(task, request);
				request.RunningTask = result;
				_runningTasks.Add(result);
			}
			return result;
		}
		private void SetupShortcuts() {

			//cancel account
			if (SystemSettingsController.HasPermission((SecurityPermission)239)) {
				ShortcutEntry cancelAcctSC = new ShortcutEntry("Cancel &My Account",
					new EventHandler(Event_StartTask), Shortcut.None,
					new ShortcutLocation("menubar", new string[] { "help", "manage-account", "cancel-account" }));
				TaskRequest cancelAcctReq = new TaskRequest("Deactivate Detail");
				GeneralParameters cancelAcctParams = new GeneralParameters();
				// The topic decides which resource text the task loads and which broker call it
				// later makes. The second permission switches the shortcut from the
				// cancel-my-account topic to the customer topic.
				if (SystemSettingsController.HasPermission((SecurityPermission)424)) {
					cancelAcctParams.Add("TopicType", "Customer");
				}
				else {
					cancelAcctParams.Add("TopicType", "CancelMyAccount");
				}
				cancelAcctParams.Add("IdToDeactivate", SystemSettingsController.CustomerId);
				cancelAcctReq.Parameters = cancelAcctParams;
				cancelAcctSC.Tag = cancelAcctReq;
				RegisterShortcut(cancelAcctSC);
			}
		}
	}
}
