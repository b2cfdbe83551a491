/*
 * Hosts the practice list-maintenance tasks (attorneys, employers, payer scenarios, workers'
 * compensation contacts and collection categories) and their menu entries. The constructor
 * registers each controller type with AreaBase and then builds the menu shortcuts. Each shortcut's
 * Tag holds a TaskRequest and its handler is Event_StartTask. When asked to start a task,
 * StartTask matches the request's type name, builds the controller from values taken from or
 * defaulted into request.Parameters, wraps it in a TaskDescription and records it as running.
 */
using System;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Employers;
using Norvavo.Windows.Tasks;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings;
using Norvavo.Superbill.Windows.Tasks.Admin.WorkersCompContacts;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    /// <summary>
    /// Areas that allow access to settings tuned by practice.
    /// </summary>
    public class ListsArea : AreaBase
    {
        /// <summary>
        /// Initalize those tasks, predominantly though the Shortcut for doing all the data entry needs.
        /// </summary>
        public ListsArea()
        {
            // Eleven controller types are registered here, and StartTask has one case for each of
            // them.
            RegisterTask(typeof(AttorneyBrowserTask));
            RegisterTask(typeof(AttorneyDetailTask));
            RegisterTask(typeof(EmployerBrowserTaskController));
            RegisterTask(typeof(EmployerSelectorTask));
            RegisterTask(typeof(EmployerDetailTaskController));
            RegisterTask(typeof(PayerScenarioBrowserTask));
            RegisterTask(typeof(PayerScenarioDetailTask));
            RegisterTask(typeof(WorkersCompContactBrowserTask));
            RegisterTask(typeof(CollectionCategoryBrowserTask));
            RegisterTask(typeof(WorkersCompContactDetailTaskController));
            RegisterTask(typeof(CollectionCategoryDetailTask));

            SetupShortcuts();
        }

        /// <summary>
        /// Builds the controller for the requested type, links the resulting description to the
        /// request and adds it to the running tasks. An unrecognised type throws TypeLoadException
        /// rather than returning.
        /// </summary>
        protected override TaskDescription StartTask(TaskRequest request)
        {
            TaskDescription description = null;
            GenericTaskController controller = null;

            // Matching uses the full namespace-qualified type name. A class moved to another
            // namespace or renamed would fall through to the default branch even while it is still
            // registered.
            switch (request.Type.ToString())
            {
                case "Norvavo.Superbill.Windows.Tasks.Practice.Patients.AttorneyBrowserTask":
                    controller = new AttorneyBrowserTask();
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Patients.AttorneyDetailTask":
                    // The as cast yields null when Parameters is missing or of another type, and
                    // the next line dereferences it. Requests for this task must therefore carry
                    // SimpleDetailParameters.
                    var attorneyDetailParameters = request.Parameters as SimpleDetailParameters;
                    controller = new AttorneyDetailTask(attorneyDetailParameters.Id, attorneyDetailParameters.Edit);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Employers.EmployerBrowserTaskController":
                    controller = new EmployerBrowserTaskController();
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Employers.EmployerSelectorTask":
                    // A GeneralParameters value is passed through unchanged. Any other value,
                    // including null, opens the selector with an empty filter text and the ShowAll
                    // employer filter.
                    if (request.Parameters is Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters)
                    {
                        controller = new EmployerSelectorTask(request.Parameters as Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters);
                    }
                    else
                    {
                        controller = new EmployerSelectorTask("", Norvavo.Superbill.BrokerServer.Definition.EmployerFilterValues.ShowAll);
                    }
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Employers.EmployerDetailTaskController":
                    // This case has the same precondition as the attorney detail case. The Id and
                    // Edit values of the SimpleDetailParameters go to the controller unchanged.
                    var employerDetailParameters = request.Parameters as Norvavo.Superbill.Windows.Tasks.Domain.SimpleDetailParameters;
                    int employerID = employerDetailParameters.Id;
                    bool employerInEditMode = employerDetailParameters.Edit;
                    controller = new EmployerDetailTaskController(employerID, employerInEditMode);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.PayerScenarioBrowserTask":
                    controller = new PayerScenarioBrowserTask();
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.PayerScenarioDetailTask":
                    {
                        var paymentScenarioDetailParameters = request.Parameters as Norvavo.Superbill.Windows.Tasks.Domain.SimpleDetailParameters;
                        // A missing or mistyped Parameters is replaced here by (-1, false) and
                        // written back into the request. Anything that reads request.Parameters
                        // later then sees the values the controller was actually built with.
                        if (paymentScenarioDetailParameters == null)
                        {
                            int id = -1;
                            bool edit = false;
                            request.Parameters = paymentScenarioDetailParameters = new Norvavo.Superbill.Windows.Tasks.Domain.SimpleDetailParameters(id, edit);
                        }

                        controller = new PayerScenarioDetailTask(paymentScenarioDetailParameters.Id, paymentScenarioDetailParameters.Edit);
                    }
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Admin.WorkersCompContacts.WorkersCompContactBrowserTask":
                    {
                        // Any parameters on the request are ignored, and the browser always starts
                        // from an empty GeneralParameters.
                        var workersCompContactBrowserParameters = new Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters();
                        controller = new WorkersCompContactBrowserTask(workersCompContactBrowserParameters);
                    }
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Admin.WorkersCompContacts.WorkersCompContactDetailTaskController":
                    {
                        int workersCompContactID = -1;
                        bool workersCompContactEdit = false;

                        // A non-null Parameters is cast directly, so a value that is not
                        // SimpleDetailParameters throws InvalidCastException here. The payer
                        // scenario case falls back to defaults instead.
                        if (request.Parameters != null)
                        {
                            workersCompContactID = ((Norvavo.Superbill.Windows.Tasks.Domain.SimpleDetailParameters)request.Parameters).Id;
                            workersCompContactEdit = ((Norvavo.Superbill.Windows.Tasks.Domain.SimpleDetailParameters)request.Parameters).Edit;
                        }
                        else
                        {
                            // With no parameters, the defaults (-1, false) are stored back on the
                            // request so that it matches the controller built below.
                            request.Parameters = new Norvavo.Superbill.Windows.Tasks.Domain.SimpleDetailParameters(workersCompContactID, workersCompContactEdit);
                        }

                        controller = new WorkersCompContactDetailTaskController(workersCompContactID, workersCompContactEdit);
                        break;
                    }
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.CollectionCategoryBrowserTask":
                     {
                         // Request parameters are ignored here too, and a fresh empty
                         // GeneralParameters is passed.
                         var workersCompContactBrowserParameters = new Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters();
                         controller = new CollectionCategoryBrowserTask(workersCompContactBrowserParameters);
                     }
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.CollectionCategoryDetailTask":
                    {
                        // The request must carry SimpleDetailParameters. The New Collection
                        // Category shortcut's request carries (-1, false).
                        var collectionCategoryDetailParameters = request.Parameters as Norvavo.Superbill.Windows.Tasks.Domain.SimpleDetailParameters;
                        controller = new CollectionCategoryDetailTask(collectionCategoryDetailParameters.Id, collectionCategoryDetailParameters.Edit);
                    }
                    break;

                default:
                    // This branch is reached for any type name not listed above, and the message
                    // names the requested type.
                    throw new TypeLoadException("Could not find or launch task of type " + request.Type);
            }

            if (controller != null)
            {
                // The same description object is stored on the request and in the inherited
                // _runningTasks list.
                description = GetTaskDescription(controller, request);
                request.RunningTask = description;
                _runningTasks.Add(description);
            }

            return description;
        }

        /// <summary>
        /// Setup shortcuts for the pages located here.
        /// </summary>
        private void SetupShortcuts()
        {
            // These two entries have no click handler. The four-part locations of the employer,
            // payer scenario and collection category entries below extend the Other Lists path by
            // one segment. The ampersand in each label marks the menu access key.
            RegisterShortcut(new ShortcutEntry("&Other Lists", null, Shortcut.None, new ShortcutLocation("menubar", "settings", "settings-otherlists")));
            RegisterShortcut(new ShortcutEntry("Ma&nage Account", null, Shortcut.None, new ShortcutLocation("menubar", "help", "manage-account")));

            var emplNewShortcut = new ShortcutEntry("New &Employer...", new EventHandler(Event_StartTask), Shortcut.None, new ShortcutLocation("menubar", "settings", "settings-otherlists", "employer-new"));
            // New entries attach SimpleDetailParameters(-1, false) to their TaskRequest, while
            // Find entries attach no parameters.
            emplNewShortcut.Tag = new TaskRequest("Employer Detail")
            {
                Parameters = new Norvavo.Superbill.Windows.Tasks.Domain.SimpleDetailParameters(-1, false),
            };

            var emplFindShortcut = new ShortcutEntry("Find Emp&loyers...", new EventHandler(Event_StartTask), Shortcut.None, new ShortcutLocation("menubar", "settings", "settings-otherlists", "employer-find"));
            emplFindShortcut.Tag = new TaskRequest("Employer Browser");

            var payerNewShortcut = new ShortcutEntry("New &Payer Scenario...", new EventHandler(Event_StartTask), Shortcut.None, new ShortcutLocation("menubar", "settings", "settings-otherlists", "payerscenarios-new"));
            // No Parameters are set here, unlike the other New entries. The
            // PayerScenarioDetailTask case in StartTask supplies (-1, false) when parameters are
            // absent.
            payerNewShortcut.Tag = new TaskRequest("Payer Scenario Detail");

            var payerFindShortcut = new ShortcutEntry("Find Payer &Scenarios...", new EventHandler(Event_StartTask), Shortcut.None, new ShortcutLocation("menubar", "settings", "settings-otherlists", "payerscenarios-find"));
            payerFindShortcut.Tag = new TaskRequest("Payer Scenario Browser");

            var collectionCategoryNewShortcut = new ShortcutEntry("New C&ollection Category...", new EventHandler(Event_StartTask), Shortcut.None, new ShortcutLocation("menubar", "settings", "settings-otherlists", "collectioncategory-new"));
            collectionCategoryNewShortcut.Tag = new TaskRequest("Collection Category Detail Task");
            // The Tag is read back and cast to set Parameters after construction. The result is
            // the same (-1, false) request the employer entry builds with an object initializer.
            var collectionCategoryRequest = (TaskRequest)collectionCategoryNewShortcut.Tag;
            collectionCategoryRequest.Parameters = new Norvavo.Superbill.Windows.Tasks.Domain.SimpleDetailParameters(-1, false);

            var collectionCategoryFindShortcut = new ShortcutEntry("F&ind Collection Categories...", new EventHandler(Event_StartTask), Shortcut.None, new ShortcutLocation("menubar", "settings", "settings-otherlists", "collectioncategory-find"));
            collectionCategoryFindShortcut.Tag = new TaskRequest("Collection Category Browser Task");

            // For the payer scenario pair, Find is registered before New, which is the reverse of
            // the order they were built in.
            RegisterShortcut(emplNewShortcut);
            RegisterShortcut(emplFindShortcut);
            RegisterShortcut(payerFindShortcut);
            RegisterShortcut(payerNewShortcut);
            RegisterShortcut(collectionCategoryNewShortcut);
            RegisterShortcut(collectionCategoryFindShortcut);
        }
    }
}
