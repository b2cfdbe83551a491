/*
 * Sets up the company settings area. The constructor stores the practice starter and practice id,
 * registers six task controller types and adds the Company menu entries. When a task is requested,
 * StartTask picks a controller by the full name of the request's type and passes the shared
 * practice starter to the practice browser and detail controllers. It then wraps the controller in
 * a task description that is linked back to the request and tracked as running. Menu entries
 * either start tasks through Event_StartTask with a TaskRequest in their Tag, or call the practice
 * starter directly.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Admin.Practices;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    public class CompanyArea : AreaBase
    {
        /// <summary>
        /// Shared by the practice browser and detail controllers and by the New Practice menu
        /// entry, so all of them start practices through the same object.
        /// </summary>
        private IStartPractice _practiceStarter;
        private int _practiceId;

        public CompanyArea(IStartPractice practiceStarter, int practiceId)
        {
            _practiceStarter = practiceStarter;
            _practiceId = practiceId;

            // Each type registered here needs a matching case in StartTask, because a type name
            // with no matching case ends in the default branch's exception.
            RegisterTask(typeof(PracticeBrowserTaskController));
            RegisterTask(typeof(PracticeSelectorTask));
            RegisterTask(typeof(PracticeDetailTaskController));
            RegisterTask(typeof(ClearinghouseReportDetailTask));
            RegisterTask(typeof(ClaimSettingsModeTask));
            RegisterTask(typeof(ProviderTaxonomySelectorTask));
            SetupShortcuts();
        }
        protected override TaskDescription StartTask(TaskRequest request)
        {
            TaskDescription task = null;
            GenericTaskController controller = null;
            // Type.ToString gives the namespace-qualified name, so each case string must match the
            // full name; renaming or moving a class sends its requests to the default branch.
            switch (request.Type.ToString())
            {
                case "Norvavo.Superbill.Windows.Tasks.Admin.Practices.PracticeBrowserTaskController":
                    controller = new PracticeBrowserTaskController(_practiceStarter);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Practices.PracticeSelectorTask":
                    GeneralParameters parms = request.Parameters as GeneralParameters;
                    // The parameterized constructor is used only when a GeneralParameters object
                    // arrives with at least one entry; a missing, differently typed or empty
                    // parameter object falls back to the default constructor.
                    if (parms != null && parms.Parameters.Count > 0)
                        controller = new PracticeSelectorTask(parms);
                    else
                        controller = new PracticeSelectorTask();
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Practices.PracticeDetailTaskController":
                    SimpleDetailParameters param = request.Parameters as SimpleDetailParameters;
                    controller = new PracticeDetailTaskController(param.Id, param.Edit, _practiceStarter);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.ClearinghouseReportDetailTask":
                    GeneralParameters parameters = request.Parameters as GeneralParameters;
                    controller = new ClearinghouseReportDetailTask(parameters);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.ClaimSettingsModeTask":
                    controller = new ClaimSettingsModeTask();
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ProviderTaxonomySelectorTask":
                    controller = new ProviderTaxonomySelectorTask();
                    break;             
                default:
                    throw new TypeLoadException("Could not find or launch task type " + request.Type.ToString());
            }
            
            if (controller != null)
            {
                // Setting request.RunningTask and adding the description to _runningTasks lets the
                // area keep track of the task it launched.
                task = GetTaskDescription(controller, request);
                request.RunningTask = task;
                _runningTasks.Add(task);
            }
            return task;
        }

        private void SetupShortcuts()
        {
            // This entry has a null handler and acts as the parent node at
            // settings/settings-company; the other entries extend that path by one segment so they
            // appear under it. The ampersand marks the mnemonic letter.
            RegisterShortcut(
                new ShortcutEntry("Compan&y",null, Shortcut.None, new ShortcutLocation("menubar", new string[]{"settings", "settings-company"})));
                
            ShortcutEntry find = new ShortcutEntry("&Find Practice...", new EventHandler(Event_StartTask), Shortcut.None, 
                new ShortcutLocation("menubar", new string[] { "settings", "settings-company", "practice-find" }));
            // Event_StartTask takes the request from the Tag, so an entry without a Tag, like New
            // Practice, uses its own handler instead.
            find.Tag = new TaskRequest("Practice Browser");
            find.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");

            EventHandler newPractice = delegate(object o, System.EventArgs e) { _practiceStarter.NewPractice(); };
            ShortcutEntry create = new ShortcutEntry("&New Practice...", newPractice, Shortcut.None, 
                new ShortcutLocation("menubar", new string[]{"settings", "settings-company","practice-new"}));
            create.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Practice_New");

            ShortcutEntry claimSettings = new ShortcutEntry("Claim &Settings Mode", new EventHandler(Event_StartTask), Shortcut.None,
               new ShortcutLocation("menubar", new string[] { "settings", "settings-company", "claimsettingmode" }));
            claimSettings.Tag = new TaskRequest("Claim Setting Mode");
            RegisterShortcut(create);
            RegisterShortcut(find);
            RegisterShortcut(claimSettings);
        }

        void New_Click(object o, EventArgs e)
        {
            _practiceStarter.NewPractice();
        }
    }
}
