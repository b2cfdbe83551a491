/*
 * Builds the codes administration area: the constructor registers the code maintenance task types
 * and then builds the menu and toolbar shortcuts for them. When a request arrives, StartTask picks
 * a controller by the request type's full name and unpacks any parameters into the controller's
 * constructor. It then records the resulting description on the request and in the area's
 * running-task list. PracticeId is the one piece of state the area keeps between requests, and it
 * is passed to the diagnosis browser and crosswalk tasks as 0 when it is unset.
 */
using System;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes
{
    public class CodesArea : AreaBase
    {
        /// <summary>
        /// Nullable practice id; null means no practice has been set, and the tasks that need one
        /// then receive 0 instead (see the DiagnosisBrowserTask and DiagnosisCrosswalkTask cases).
        /// </summary>
        private int? _practiceId = null;
        public int? PracticeId { get { return _practiceId; } set { _practiceId = value; } }

        /// <summary>
        /// Task types are registered first and shortcuts afterwards, so every task type is
        /// registered before SetupShortcuts builds the entries whose TaskRequests name them.
        /// </summary>
        public CodesArea()
        {
            RegisterTask(typeof(CodesHomeTask));
            RegisterTask(typeof(DiagnosisBrowserTask));
            RegisterTask(typeof(ProcedureBrowserTask));           
            RegisterTask(typeof(DiagnosisDetailTask));
            RegisterTask(typeof(ProcedureDetailTask));
            RegisterTask(typeof(AdjustmentBrowserTask));
            RegisterTask(typeof(AdjustmentDetailTask));
            RegisterTask(typeof(ModifierBrowserTask));
            RegisterTask(typeof(ModifierDetailTask));
            RegisterTask(typeof(ProcedureCodeCategorySelectorTask));
            RegisterTask(typeof(ProcedureCodeCategoryBrowserTask));
            RegisterTask(typeof(ProcedureCodeCategoryDetailTask));
            RegisterTask(typeof(DiagnosisCrosswalkTask));
          
            SetupShortcuts();
        }

        /// <summary>
        /// Picks the controller by comparing the request type's namespace-qualified name as a
        /// string, so a moved or renamed class no longer matches its case and falls to the default
        /// throw. The method returns null, with nothing tracked, only when the Diagnosis Detail
        /// case gets parameters of neither accepted kind.
        /// </summary>
        protected override TaskDescription StartTask(TaskRequest request)
        {
            TaskDescription taskDesc = null;

            GenericTaskController task = null;

            // Each type registered in the constructor needs a case here; any type without a case
            // reaches the default branch and throws.
            switch (request.Type.ToString())
            {
                case "Norvavo.Superbill.Windows.Tasks.Admin.Codes.CodesHomeTask":
                    task = new CodesHomeTask();                    
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Codes.DiagnosisBrowserTask":
                    // Example: PracticeId 12 gives 12, and PracticeId null gives 0.
                    int practiceId = _practiceId ?? 0;
                    task = new DiagnosisBrowserTask(practiceId);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Codes.ProcedureBrowserTask":
                    task = new ProcedureBrowserTask();
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Codes.DiagnosisDetailTask":
                    // The GeneralParameters overload is tried first. SimpleDetailParameters, which
                    // the New Diagnosis shortcut sends as (-1, false), is only used when the
                    // parameters are not GeneralParameters.
                    GeneralParameters gParameters = request.Parameters as GeneralParameters;
                    if (gParameters != null)
                    {
                        task = new DiagnosisDetailTask(gParameters);
                        break;
                    }
                    SimpleDetailParameters sdParameters = request.Parameters as SimpleDetailParameters;
                    if (sdParameters != null)
                    {
                        task = new DiagnosisDetailTask(sdParameters.Id, sdParameters.Edit);
                        break;
                    }
                    // Reached only when neither cast succeeded, which leaves task null, so the
                    // method returns null without starting anything.
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Codes.ProcedureDetailTask":
                    SimpleDetailParameters spParameters = request.Parameters as SimpleDetailParameters;
                    // Id and Edit are read from SimpleDetailParameters; the New Procedure shortcut
                    // supplies Id -1 with Edit false.
                    task = new ProcedureDetailTask(spParameters.Id, spParameters.Edit);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Codes.ProcedureCodeCategoryBrowserTask":
                    var currentParams = request.Parameters as ProcedureCodeCategoryBrowserParameters;
                    task = new ProcedureCodeCategoryBrowserTask();
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Codes.ProcedureCodeCategorySelectorTask":
                    var args = request.Parameters as ProcedureCodeCategoryBrowserParameters;
                    task = new ProcedureCodeCategorySelectorTask();
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Codes.ProcedureCodeCategoryDetailTask":
                    var parameters = request.Parameters as SimpleDetailParameters;
                    // The New Procedure Category shortcut sets no Parameters, so the cast yields
                    // null and the task starts with id -1 and Edit false.
                    var id = parameters != null ? parameters.Id : -1;
                    task = new ProcedureCodeCategoryDetailTask(id, parameters != null && parameters.Edit);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Codes.AdjustmentBrowserTask":
                    task = new AdjustmentBrowserTask();
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Codes.AdjustmentDetailTask":
                    CodeDetailParameters adjParameters = request.Parameters as CodeDetailParameters;
                    // Adjustments are identified by a code string rather than a numeric id; the
                    // New Adjustment Code shortcut passes an empty code with Edit false.
                    task = new AdjustmentDetailTask(adjParameters.Code, adjParameters.Edit);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Codes.ModifierBrowserTask":
                    task = new ModifierBrowserTask();
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Codes.ModifierDetailTask":
                    CodeDetailParameters modParameters = request.Parameters as CodeDetailParameters;
                    task = new ModifierDetailTask(modParameters.Code, modParameters.Edit);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Codes.DiagnosisCrosswalkTask":
                    // The crosswalk needs both the customer id from system settings and the
                    // practice id, and the practice id falls back to 0 when unset.
                    var contId = Controllers.SystemSettingsController.CustomerId;
                    var practId = _practiceId ?? 0;
                    task = new DiagnosisCrosswalkTask(contId, practId);
                    break;
                default:
                    throw new TypeLoadException("Could not find or launch task of type " + request.Type);
            }

            // The description is built from the new controller and the request. It is stored on
            // the request as RunningTask so the caller can reach it, and appended to the area's
            // running-task list.
            if (task != null)
            {

                taskDesc = GetTaskDescription(task, request);

                request.RunningTask = taskDesc;

                _runningTasks.Add(taskDesc);
            }

            return taskDesc;
        }

        /// <summary>
        /// Each actionable entry gets Event_StartTask as its click handler and a TaskRequest in Tag
        /// naming the task to start. Detail entries also carry starting parameters, either (-1,
        /// false) or an empty code with false, except the category entry, which carries none.
        /// </summary>
        private void SetupShortcuts()
        {

            // The parent "&Codes" menu has no handler; the other entries place themselves under it
            // through the same "menubar/settings/settings-codes" location path plus their own key.
            ShortcutEntry codesMenu = new ShortcutEntry("&Codes", null, System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-codes"));

            codesMenu.Icon = Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");

            // Two locations place the same entry in both the menu bar and the toolbar; the
            // modifier, category, crosswalk and adjustment entries give only a menu location.
            ShortcutEntry procedureNew = new ShortcutEntry("&New Procedure...", Event_StartTask,
                System.Windows.Forms.Shortcut.None, new ShortcutLocation("menubar", "settings", "settings-codes", "procedure-new"),
                new ShortcutLocation("toolbar", "procedure-new"));

            var newProcedureTask = new TaskRequest("Procedure Detail");
            newProcedureTask.Parameters = new SimpleDetailParameters(-1, false);
            procedureNew.Tag = newProcedureTask;
            procedureNew.Icon = Controllers.ResourceLoader.LoadIconFromResourceAsIcon("New");

            ShortcutEntry procedureFind = new ShortcutEntry("Find &Procedures...", Event_StartTask, System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-codes", "procedure-find"),
                new ShortcutLocation("toolbar", "procedure-find"));

            procedureFind.Tag = new TaskRequest("Procedure Browser");
            procedureFind.Icon = Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Find");

            ShortcutEntry procedureModNew = new ShortcutEntry("New Procedure &Modifier...",
                Event_StartTask, System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-codes", "procedure-modifier-new"));

            var newModifierTask = new TaskRequest("Modifier Detail");
            newModifierTask.Parameters = new CodeDetailParameters("", false);
            procedureModNew.Tag = newModifierTask;
            procedureModNew.Icon = Controllers.ResourceLoader.LoadIconFromResourceAsIcon("New");

            ShortcutEntry procedureModFind = new ShortcutEntry("Find Procedure M&odifiers...",
                Event_StartTask, System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-codes", "procedure-modifier-find"));
            procedureModFind.Tag = new TaskRequest("Modifier Browser");
            procedureModFind.Icon = Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Find");

            // No Parameters are set on this request; StartTask's ProcedureCodeCategoryDetailTask
            // case handles that by using id -1 and Edit false.
            var procedureCodeCategoryNewTask = new TaskRequest("Procedure Code Category Detail Task");
            ShortcutEntry procedureCodeCategoryNew = new ShortcutEntry("New Procedure &Category...",
                Event_StartTask, System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-codes", "procedure-code-category-new"));
            
            procedureCodeCategoryNew.Tag = procedureCodeCategoryNewTask;
            procedureCodeCategoryNew.Icon = Controllers.ResourceLoader.LoadIconFromResourceAsIcon("New");

            var procedureCodeCategoryBrowserTask = new TaskRequest("Procedure Code Category Browser Task");
            ShortcutEntry procedureCodeCategoryFind = new ShortcutEntry("Find Procedure Categor&ies...",
                Event_StartTask, System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-codes", "procedure-code-category-find"));
            procedureCodeCategoryFind.Tag = procedureCodeCategoryBrowserTask;
            procedureCodeCategoryFind.Icon = Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Find");

            ShortcutEntry diagnosisNew = new ShortcutEntry("New &Diagnosis...", Event_StartTask,
                System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-codes", "diagnosis-new"),
                new ShortcutLocation("toolbar", "diagnosis-new"));

            var newDiagnosisTask = new TaskRequest("Diagnosis Detail");
            newDiagnosisTask.Parameters = new SimpleDetailParameters(-1, false);
            diagnosisNew.Tag = newDiagnosisTask;
            diagnosisNew.Icon = Controllers.ResourceLoader.LoadIconFromResourceAsIcon("New");

            ShortcutEntry diagnosisFind = new ShortcutEntry("Find Dia&gnoses...", Event_StartTask,
                System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-codes", "diagnosis-find"),
                new ShortcutLocation("toolbar", "diagnosis-find"));
            diagnosisFind.Tag = new TaskRequest("Diagnosis Browser");
            diagnosisFind.Icon = Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Find");

            // This entry is the only one built here without an icon.
            ShortcutEntry diagnosisCrosswalk = new ShortcutEntry("Diagnosis Crosswalk...", Event_StartTask,
                System.Windows.Forms.Shortcut.None, new ShortcutLocation("menubar", "settings", "settings-codes",
                    "diagnosis-crosswalk"));
            diagnosisCrosswalk.Tag = new TaskRequest("Diagnosis Crosswalk");

            ShortcutEntry adjustmentNew = new ShortcutEntry("New &Adjustment Code...",
                Event_StartTask, System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-codes", "adjustment-code-new"));

            var newAdjustmentTask = new TaskRequest("Adjustment Detail");
            newAdjustmentTask.Parameters = new CodeDetailParameters("", false);
            adjustmentNew.Tag = newAdjustmentTask;
            adjustmentNew.Icon = Controllers.ResourceLoader.LoadIconFromResourceAsIcon("New");

            ShortcutEntry adjustmentFind = new ShortcutEntry("Find Adj&ustment Codes...",
                Event_StartTask, System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-codes", "adjustment-code-find"));
            adjustmentFind.Tag = new TaskRequest("Adjustment Browser");
            adjustmentFind.Icon = Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Find");

            //now register all of these
            RegisterShortcut(codesMenu);

            // The parent Codes menu is registered before any of the entries whose locations point
            // into it.
            RegisterShortcut(procedureFind);

            RegisterShortcut(procedureNew);

            RegisterShortcut(procedureModFind);

            RegisterShortcut(procedureModNew);

            RegisterShortcut(diagnosisFind);

            RegisterShortcut(diagnosisCrosswalk);

            RegisterShortcut(diagnosisNew);

            RegisterShortcut(adjustmentFind);

            RegisterShortcut(adjustmentNew);

            RegisterShortcut(procedureCodeCategoryNew);
            RegisterShortcut(procedureCodeCategoryFind);
        }

    }
}
