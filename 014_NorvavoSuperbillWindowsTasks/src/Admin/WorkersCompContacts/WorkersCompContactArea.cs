/*
 * Registers the workers' comp office browser and detail tasks with the application and adds their
 * settings-menu shortcuts. When a task is requested, StartTask builds the matching controller from
 * the request's type name. It fills in default detail parameters when none are given, then records
 * the started task as running on the request and in the area's running list.
 */
using System;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Admin;

using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Admin.WorkersCompContacts
{
    public class WorkersCompContactArea : AreaBase
    {
        /// <summary>
        /// Both task types are registered before shortcuts, so the requests the shortcuts carry can
        /// resolve.
        /// </summary>
        public WorkersCompContactArea()
        {
            RegisterTask(typeof(WorkersCompContactBrowserTask));
            RegisterTask(typeof(WorkersCompContactDetailTaskController));

            SetupShortcuts();
        }

        protected override TaskDescription StartTask(TaskRequest request)
        {
            TaskDescription desc = null;
            GenericTaskController task = null;
            // Matches on the full type name, so renaming or moving either task class requires
            // updating these case strings.
            switch (request.Type.ToString())
            {
                case "Norvavo.Superbill.Windows.Tasks.Admin.WorkersCompContacts.WorkersCompContactBrowserTask":
                    GeneralParameters paramsBrowser = new GeneralParameters();
                    task = new WorkersCompContactBrowserTask(paramsBrowser);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.WorkersCompContacts.WorkersCompContactDetailTaskController":
                    #region detail task
                    // Without parameters the detail task opens for a new record, with ID -1 and
                    // not editing.
                    int WorkersCompContactInfoID = -1;
                    bool editing = false;
                    if (request.Parameters != null)
                    {
                        WorkersCompContactInfoID = ((SimpleDetailParameters)request.Parameters).Id;
                        editing = ((SimpleDetailParameters)request.Parameters).Edit;
                    }
                    else
                    {
                        // The defaults are written back so later readers of the request see the
                        // same ID and mode the task was built with.
                        request.Parameters = new SimpleDetailParameters(WorkersCompContactInfoID, editing);
                    }
                    task = new WorkersCompContactDetailTaskController(WorkersCompContactInfoID, editing);
                    #endregion
                    break;
                default:
                    // Any other registered or requested type fails loudly instead of returning a
                    // null description.
                    throw (new TypeLoadException("Could not find or launch task type " + request.Type.ToString()));
            }

            if (task != null)
            {
                // The description is linked to the request and added to _runningTasks so the area
                // can track the open task.
                desc = GetTaskDescription(task, request);
                request.RunningTask = desc;
                _runningTasks.Add(desc);
            }

            return desc;
        }

        /// <summary>
        /// Creates three entries under the settings menu's workers' comp group; only the find and
        /// new items carry a TaskRequest Tag naming the task to start.
        /// </summary>
        private void SetupShortcuts()
        {
            ShortcutEntry entry = new ShortcutEntry("&Workers' Compensation Offices", new EventHandler(this.Event_StartTask), System.Windows.Forms.Shortcut.None, new ShortcutLocation("menubar", "settings", "workerscompcontacts"));
            entry.Icon = ResourceLoader.LoadIconFromResourceAsIcon("PracticeSettings");
            ShortcutEntry entryFind = new ShortcutEntry("&Find Workers' Compensation Office...", new EventHandler(this.Event_StartTask), System.Windows.Forms.Shortcut.None, new ShortcutLocation("menubar", "settings", "workerscompcontacts", "workerscompcontact-find"));
            // This name matches the browser task's TaskName attribute.
            entryFind.Tag = new TaskRequest("Workers Comp Contact Browser");
            entryFind.Icon = ResourceLoader.LoadIconFromResourceAsIcon("PracticeSettings");
            ShortcutEntry entryNew = new ShortcutEntry("&New Workers' Compensation Office...", new EventHandler(this.Event_StartTask), System.Windows.Forms.Shortcut.None, new ShortcutLocation("menubar", "settings", "workerscompcontacts", "workerscompcontact-new"));
            // The same task name the browser uses for both its New and Edit actions.
            entryNew.Tag = new TaskRequest("Workers Comp Contact Detail");
            entryNew.Icon = ResourceLoader.LoadIconFromResourceAsIcon("PracticeSettings");

            RegisterShortcut(entry);
            RegisterShortcut(entryFind);
            RegisterShortcut(entryNew);
        }
    }
}
