/*
 * Builds the admin Insurance area: the constructor registers the payer task types, and StartTask
 * turns a request's task type into a new controller. StartTask matches the type's full name,
 * passes each controller the admin-selected practice ID held in _practiceID, and unpacks the
 * request parameters for detail and selector tasks. The controller is wrapped in a
 * TaskDescription, linked back onto the request and tracked in _runningTasks. SetupShortcuts
 * rebuilds the Settings > Insurance menu from the user's permissions and the practice ID at call
 * time, and each entry carries a TaskRequest tag that Event_StartTask launches.
 */
namespace Norvavo.Superbill.Windows.Tasks.Admin.Payers
{
	using System;
	using System.Windows.Forms;
	using Norvavo.Superbill.BrokerServer.Definition;
	using Norvavo.Superbill.Windows.Tasks.Controllers;
	using Norvavo.Superbill.Windows.Tasks.Domain;
	using Norvavo.Superbill.Windows.Tasks.Practice.Payers;
	using Norvavo.Superbill.Windows.Tasks.Practice.Settings;
	using Norvavo.Windows.Tasks;

	/// <summary>
	/// The Admin.Payers Area. Manages all the Payers-related tasks in the Admin application.
	/// </summary>
	public class PayersArea : AreaBase
	{
		/// <summary>
		/// Internal data store for <see cref="PracticeID"/>.
		/// </summary>
		protected int _practiceID = -1;

		/// <summary>
		/// Creates an instance of PayersArea.
		/// </summary>
		public PayersArea()
		{
			// Register task mappings.
			RegisterTask(typeof (PayersHomeTask));
			// Each type listed here also needs a case, keyed by its full type name, in StartTask's
			// switch; a registered type without one falls to the default branch and throws.
			RegisterTask(typeof (InsuranceCompanySelectorTask));
			RegisterTask(typeof (InsuranceCompanyBrowserTask));
			RegisterTask(typeof (InsuranceCompanyDetailTask));
			RegisterTask(typeof (InsuranceCompanyDetailGalvatronTask));
			RegisterTask(typeof (InsuranceCompanyMergeBrowserTaskAdmin));
			RegisterTask(typeof (InsuranceCompanyMergeDetailTaskAdmin));
			RegisterTask(typeof (PlanSelectorTask));
			RegisterTask(typeof (PlanBrowserTask));
			RegisterTask(typeof (PlanDetailTask));
			RegisterTask(typeof (PlanMergeBrowserTaskAdmin));
			RegisterTask(typeof (PlanMergeDetailTaskAdmin));
			RegisterTask(typeof (ClearinghousePayerSelectorTask));
			RegisterTask(typeof (EnrollmentsTask));
		}

		/// <summary>
		/// PracticeID that the Admin has currently selected.
		/// </summary>
		public int PracticeID
		{
			get { return _practiceID; }
			// A value of -1 means no practice is selected. The value is read when StartTask
			// creates a controller and when SetupShortcuts runs, so changing it does not alter
			// tasks already started or shortcuts already built.
			set { _practiceID = value; }
		}

		/// <summary>
		/// Creates the controller for a request, records it as running and returns its description;
		/// a type with no case throws instead of returning.
		/// </summary>
		protected override TaskDescription StartTask(TaskRequest request)
		{
			TaskDescription runningTask = null;

			GenericTaskController controller;
			// Matching is on the full type name, so moving a task to another namespace breaks its
			// case. For example, a request for PlanBrowserTask gives
			// "Norvavo.Superbill.Windows.Tasks.Practice.Payers.PlanBrowserTask" and builds a
			// PlanBrowserTask for the current practice.
			switch (request.Type.ToString())
			{
				case "Norvavo.Superbill.Windows.Tasks.Admin.Payers.PayersHomeTask":
					controller = new PayersHomeTask();
					break;
				case "Norvavo.Superbill.Windows.Tasks.Practice.Payers.InsuranceCompanyBrowserTask":
					controller = new InsuranceCompanyBrowserTask(_practiceID);
					break;
				case "Norvavo.Superbill.Windows.Tasks.Practice.Payers.InsuranceCompanySelectorTask":
					controller = new InsuranceCompanySelectorTask(_practiceID);
					break;
				case "Norvavo.Superbill.Windows.Tasks.Practice.Payers.InsuranceCompanyDetailTask":
					{
						// The request must carry SimpleDetailParameters or a derived type; any
						// other parameter type yields null here, and the Id access below then
						// throws.
						var tmp = request.Parameters as SimpleDetailParameters;
						EventHandler EditOnSave = null;
						// OnEdit is forwarded as the save handler only when the parameters are
						// InsuranceCompanyParameters; otherwise the detail task receives null.
						if (request.Parameters is InsuranceCompanyParameters)
						{
							EditOnSave = ((InsuranceCompanyParameters)request.Parameters).OnEdit;
						}
						// The feature flag is checked for the selected practice each time the task
						// is launched, not cached.
						controller = new InsuranceCompanyDetailTask(_practiceID, tmp.Id, tmp.Edit, CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.pm-insurance-all-practice-warning"), EditOnSave);
						break;
					}

				case "Norvavo.Superbill.Windows.Tasks.Practice.Payers.InsuranceCompanyDetailGalvatronTask":
					// Request parameters are ignored for this task, and the flag passed is always
					// false.
					controller = new InsuranceCompanyDetailGalvatronTask(_practiceID, false);
					break;

				case "Norvavo.Superbill.Windows.Tasks.Admin.Payers.InsuranceCompanyMergeBrowserTaskAdmin":
					controller = new InsuranceCompanyMergeBrowserTaskAdmin(_practiceID);
					break;
				case "Norvavo.Superbill.Windows.Tasks.Admin.Payers.InsuranceCompanyMergeDetailTaskAdmin":
					{
						// Only the OutputView of the bound parameters is forwarded; the merge
						// detail controllers receive no practice ID.
						var tmp = request.Parameters as DataBoundDetailParameters;
						controller = new InsuranceCompanyMergeDetailTaskAdmin(tmp.OutputView);
						break;
					}
				case "Norvavo.Superbill.Windows.Tasks.Practice.Payers.PlanBrowserTask":
					controller = new PlanBrowserTask(_practiceID);
					break;
				case "Norvavo.Superbill.Windows.Tasks.Practice.Payers.PlanSelectorTask":
					{
						// The parameters are passed through unchanged and are null if the request
						// carries a different parameter type.
						var tmp = request.Parameters as GeneralParameters;
						controller = new PlanSelectorTask(_practiceID, tmp);
						break;
					}

				case "Norvavo.Superbill.Windows.Tasks.Practice.Payers.PlanDetailTask":
					{
						var tmp = request.Parameters as SimpleDetailParameters;
						controller = new PlanDetailTask(_practiceID, tmp.Id, tmp.Edit);
						break;
					}

				case "Norvavo.Superbill.Windows.Tasks.Admin.Payers.PlanMergeBrowserTaskAdmin":
					controller = new PlanMergeBrowserTaskAdmin(_practiceID);
					break;
				case "Norvavo.Superbill.Windows.Tasks.Admin.Payers.PlanMergeDetailTaskAdmin":
					{
						var tmp = request.Parameters as DataBoundDetailParameters;
						controller = new PlanMergeDetailTaskAdmin(tmp.OutputView);
						break;
					}
				case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ClearinghousePayerSelectorTask":
					{
						var tmp = request.Parameters as SelectorParameters;
						// This selector is keyed by the Id from the selector parameters rather
						// than by the practice ID.
						controller = new ClearinghousePayerSelectorTask(tmp.Id);
						break;
					}

				case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.EnrollmentsTask":
					controller = new EnrollmentsTask(_practiceID, true);
					break;

				default:
					// The exception message includes the requested type name, which helps trace a
					// request sent to the wrong area.
					throw new TypeLoadException(@"Could not find or launch task of type " + request.Type.ToString());
			}

			if (controller != null)
			{
				// Setting RunningTask on the request lets the caller reach the started task, and
				// adding it to _runningTasks keeps the area's own list of open tasks.
				runningTask = GetTaskDescription(controller, request);

				request.RunningTask = runningTask;
				_runningTasks.Add(runningTask);
			}

			return runningTask;
		}

		/// <summary>
		/// Sets up shortcuts for Admin Payers Area.
		/// </summary>
		public void SetupShortcuts()
		{
			// Clearing first lets this method be called again, for example after PracticeID
			// changes, without leaving duplicate or stale entries.
			_shortcuts.Clear();
			SecurityPermissions permissions = new SecurityPermissions();
			// Holds every permission that unlocks at least one entry below; a user with none of
			// them gets no Insurance menu at all.
			permissions.Add(SecurityPermission.InsurancePayerCreate, SecurityPermission.EditCustomerInsuranceData, SecurityPermission.InsurancePayerAccess, SecurityPermission.InsurancePayerMerge, SecurityPermission.InsurancePlanCreate, SecurityPermission.InsurancePlanAccess, SecurityPermission.InsurancePlanMerge, SecurityPermission.AccessEnrollmentSystem);
			if (SystemSettingsController.HasAnyPermission(permissions))
			{
				// The parent menu entry has no handler; the entries below are placed under its
				// "settings-insurance" location.
				RegisterShortcut(new ShortcutEntry("&Insurance", null, Shortcut.None, new ShortcutLocation("menubar", "settings", "settings-insurance")));

				//Insurance Company - New
				if (SystemSettingsController.HasPermission(SecurityPermission.InsurancePayerCreate))
				{
					// Creating and finding entries also require either the
					// EditCustomerInsuranceData permission or a selected practice. For example,
					// with _practiceID at -1 and only InsurancePayerCreate, no New Insurance
					// Company entry is added.
					if (SystemSettingsController.HasPermission(SecurityPermission.EditCustomerInsuranceData) || _practiceID > -1)
					{
						ShortcutEntry newCompanyShortcut = new ShortcutEntry("&New Insurance Company...", this.Event_StartTask, Shortcut.None, new ShortcutLocation("menubar", "settings", "settings-insurance", "insurance-company-new"));
						TaskRequest newCompanyTaskRequest = new TaskRequest("Insurance Company Detail");
						// StartTask hands the Id of -1 and the edit flag of false to the
						// InsuranceCompanyDetailTask constructor.
						newCompanyTaskRequest.Parameters = new SimpleDetailParameters(-1, false);
						newCompanyShortcut.Tag = newCompanyTaskRequest;
						newCompanyShortcut.Icon = ResourceLoader.LoadIconFromResourceAsIcon(@"InsuranceCompany_New");
						RegisterShortcut(newCompanyShortcut);
					}
				}

				//Insurance Company - Find
				if (SystemSettingsController.HasPermission(SecurityPermission.InsurancePayerAccess))
				{
					if (SystemSettingsController.HasPermission(SecurityPermission.EditCustomerInsuranceData) || _practiceID > -1)
					{
						ShortcutEntry findCompanyShortcut = new ShortcutEntry("Find &Insurance Company...", this.Event_StartTask, Shortcut.None, new ShortcutLocation("menubar", "settings", "settings-insurance", "insurance-company-find"));
						findCompanyShortcut.Tag = new TaskRequest("Insurance Company Browser");
						findCompanyShortcut.Icon = ResourceLoader.LoadIconFromResourceAsIcon(@"InsuranceCompany_Find");
						RegisterShortcut(findCompanyShortcut);
					}
				}

				//Plan - Find
				if (SystemSettingsController.HasPermission(SecurityPermission.InsurancePlanAccess))
				{
					if (SystemSettingsController.HasPermission(SecurityPermission.EditCustomerInsuranceData) || _practiceID > -1)
					{
						ShortcutEntry findPlanShortcut = new ShortcutEntry("Find Insurance &Plan...", this.Event_StartTask, Shortcut.None, new ShortcutLocation("menubar", "settings", "settings-insurance", "insurance-plan-find"));
						findPlanShortcut.Tag = new TaskRequest("Insurance Plan Browser");
						findPlanShortcut.Icon = ResourceLoader.LoadIconFromResourceAsIcon(@"InsurancePlan_Find");
						RegisterShortcut(findPlanShortcut);
					}
				}

				//Plan - New
				if (SystemSettingsController.HasPermission(SecurityPermission.InsurancePlanCreate))
				{
					if (SystemSettingsController.HasPermission(SecurityPermission.EditCustomerInsuranceData) || _practiceID > -1)
					{
						ShortcutEntry newPlanShortcut = new ShortcutEntry("New Insurance &Plan...", this.Event_StartTask, Shortcut.None, new ShortcutLocation("menubar", "settings", "settings-insurance", "insurance-plan-new"));
						TaskRequest newPlanTaskRequest = new TaskRequest("Insurance Plan Detail");
						// Same parameters as the new company entry; StartTask passes -1 and false
						// into PlanDetailTask.
						newPlanTaskRequest.Parameters = new SimpleDetailParameters(-1, false);
						newPlanShortcut.Tag = newPlanTaskRequest;
						newPlanShortcut.Icon = ResourceLoader.LoadIconFromResourceAsIcon(@"InsurancePlan_New");
						RegisterShortcut(newPlanShortcut);
					}
				}

				// Enrollments
				if (SystemSettingsController.HasPermissions(SecurityPermission.AccessClearinghousesSetup, SecurityPermission.InsurancePayerAccess))
				{
					// Unlike the entries above, this one is not gated on the practice selection or
					// on EditCustomerInsuranceData, and it is built through CreateMenuItem.
					this.CreateMenuItem("Insurance Companies", "enrollments-task", "InsuranceCompany", "insurance-companies");
				}

				//Insurance Company - Merge
				if (SystemSettingsController.HasPermission(SecurityPermission.InsurancePayerMerge))
				{
					// The merge entries depend only on their own merge permission, with no
					// practice or customer-data check.
					ShortcutEntry mergeCompanyShortcut = new ShortcutEntry("&Merge Insurance Company...", this.Event_StartTask, Shortcut.None, new ShortcutLocation("menubar", "settings", "settings-insurance", "insurance-company-merge"));
					mergeCompanyShortcut.Tag = new TaskRequest("Insurance Company Merge Browser Admin");
					mergeCompanyShortcut.Icon = ResourceLoader.LoadIconFromResourceAsIcon(@"InsuranceCompany_Merge");
					RegisterShortcut(mergeCompanyShortcut);
				}

				//Plan - Merge
				if (SystemSettingsController.HasPermission(SecurityPermission.InsurancePlanMerge))
				{
					ShortcutEntry mergePlanShortcut = new ShortcutEntry("Merge Insur&ance Plan...", this.Event_StartTask, Shortcut.None, new ShortcutLocation("menubar", "settings", "settings-insurance", "insurance-plan-merge"));
					mergePlanShortcut.Tag = new TaskRequest("Insurance Plan Merge Browser Admin");
					mergePlanShortcut.Icon = ResourceLoader.LoadIconFromResourceAsIcon(@"InsurancePlan_Merge");
					RegisterShortcut(mergePlanShortcut);
				}
			}
		}

		/// <summary>
		/// Builds a menu entry under menubar/settings/settings-insurance, using location as the
		/// last path segment. Its tag requests taskName and its icon is loaded from resources by
		/// iconName.
		/// </summary>
		private void CreateMenuItem(string menuText, string taskName, string iconName, string location)
		{
			var running = new ShortcutEntry(
				menuText,
				this.Event_StartTask,
				Shortcut.None,
				new ShortcutLocation("menubar", "settings", "settings-insurance", location))
			{
				Tag = new TaskRequest(taskName),
				Icon = ResourceLoader.LoadIconFromResourceAsIcon(iconName),
			};

			// Registered the same way as the entries built inline in SetupShortcuts, so
			// Event_StartTask launches the tagged request.
			RegisterShortcut(running);
		}
	}
}
