/*
 * Registers the three employer task types, builds their menu shortcuts and creates a task on
 * request. StartTask matches on the request type's full name. The browser takes no parameters, the
 * detail task needs SimpleDetailParameters for its id and edit mode, and the selector uses
 * GeneralParameters when they are supplied. Each started task's description is stored on the
 * request and in the running-task list.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Employers {
	/// <summary>
	/// The employers package.
	/// </summary>
	public class EmployersArea : AreaBase {
		
		#region Constructors
		public EmployersArea() {
			RegisterTask(typeof(Norvavo.Superbill.Windows.Tasks.Employers.EmployerBrowserTaskController));
			RegisterTask(typeof(Norvavo.Superbill.Windows.Tasks.Employers.EmployerDetailTaskController));
			RegisterTask(typeof(Norvavo.Superbill.Windows.Tasks.Employers.EmployerSelectorTask));

			SetupShortcuts();
		}
		#endregion

		#region Member Methods
		protected override TaskDescription StartTask(TaskRequest request) {
			TaskDescription tdesc = null;

			GenericTaskController task = null;
			switch (request.Type.ToString()) {
				case "Norvavo.Superbill.Windows.Tasks.Employers.EmployerBrowserTaskController":
					task = new EmployerBrowserTaskController();
					break;
				case "Norvavo.Superbill.Windows.Tasks.Employers.EmployerDetailTaskController":
					// Requests for the detail task must carry SimpleDetailParameters, or reading
					// Id fails.
					SimpleDetailParameters parameters = request.Parameters as SimpleDetailParameters;
					int id = parameters.Id;
					bool edit = parameters.Edit;

					task = new EmployerDetailTaskController(id, edit);
					break;
				case "Norvavo.Superbill.Windows.Tasks.Employers.EmployerSelectorTask":
					if (request.Parameters is GeneralParameters) {
						task = new EmployerSelectorTask(request.Parameters as GeneralParameters);
					} else {
						task = new EmployerSelectorTask("", 0);
					}
					break;
				default:
					// Any other type throws TypeLoadException instead of returning null.
					throw (new TypeLoadException("Could not find or launch task type " + request.Type.ToString()));
			}

			if (task != null) {
				tdesc = GetTaskDescription(task, request);

				// Remember the request in the TaskDescription.
				request.RunningTask = tdesc;
				_runningTasks.Add(tdesc);
			}

			return tdesc;
		}

		#region Shortcut Methods.
		/// <summary>
		/// Builds three menu entries under settings then employers: a parent "Employers" with no
		/// Tag, Find, which opens the browser, and New, which opens the detail task. The ampersand
		/// marks each entry's access key.
		/// </summary>
		private void SetupShortcuts() {
			ShortcutEntry shortcut = new ShortcutEntry(("Em&ployers"), new System.EventHandler(this.Event_StartTask), Shortcut.None,
				new ShortcutLocation[] {
						new ShortcutLocation("menubar", new string[] { "settings", "employers" }), 
					});
			shortcut.Icon = ResourceLoader.LoadIconFromResourceAsIcon("PracticeSettings");

			ShortcutEntry shortcutfind = new ShortcutEntry(("&Find Employer..."), new System.EventHandler(this.Event_StartTask), Shortcut.None,
				new ShortcutLocation[] {
						new ShortcutLocation("menubar", new string[] { "settings", "employers", "employer-find" }), 
					});
			shortcutfind.Tag = new TaskRequest("Employer Browser");
			shortcutfind.Icon = ResourceLoader.LoadIconFromResourceAsIcon("PracticeSettings");

			ShortcutEntry shortcutnew = new ShortcutEntry(("&New Employer..."), new System.EventHandler(this.Event_StartTask), Shortcut.None,
				new ShortcutLocation[] {
						new ShortcutLocation("menubar", new string[] { "settings", "employers", "employer-new" }), 
					});
			TaskRequest req2 = new TaskRequest("Employer Detail");
			// Id -1 with edit false takes the detail task's new-employer path, where the id is
			// ignored and replaced by the blank row's id.
			req2.Parameters = new SimpleDetailParameters(-1, false);
			shortcutnew.Tag = req2;
			shortcutnew.Icon = ResourceLoader.LoadIconFromResourceAsIcon("PracticeSettings");

			RegisterShortcut(shortcut);
			RegisterShortcut(shortcutnew);
			RegisterShortcut(shortcutfind);
		}
		#endregion
		#endregion

	}
}
