/*
 * Hosts the task area for one practice. The constructor registers six task controller types and
 * builds the menu and toolbar shortcuts. StartTask then turns each incoming TaskRequest into a
 * controller by matching the request's full type name. Each shortcut except the top-level menu
 * entry stores a prebuilt TaskRequest in its Tag and uses Event_StartTask as its handler, and the
 * parameter shapes set on those requests match what StartTask casts to. The practice id captured
 * at construction goes to every controller and also drives the feature checks that decide which
 * shortcuts appear.
 */
using System;
using System.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task
{
    /// <summary>
    /// Summary description for UserTaskArea.
    /// </summary>
    public class UserTaskArea
        : AreaBase
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor and passed to every controller that StartTask creates and to
        /// the per-practice feature checks in SetupShortcuts.
        /// </summary>
        private int _practiceId;

        #endregion

        #region Constructors
        
        public UserTaskArea( int practiceId)
        {
            _practiceId = practiceId;
            // One type is registered for each case in StartTask's switch; a requested type that
            // has no case there falls to the default branch and throws.
            RegisterTask(typeof(UserTaskDetailTask));
            RegisterTask(typeof(UserTaskBrowserTask));
            RegisterTask(typeof(PracticeUserSelectorTask));
            RegisterTask(typeof(NewMedicalBillingTaskTask));
            RegisterTask(typeof(MedicalBillingTasksTask));
            RegisterTask(typeof(MessagesTask));
            // Runs after _practiceId is assigned, because the feature checks inside SetupShortcuts
            // read it.
            SetupShortcuts();
        }

        #endregion

        #region Public Methods
        #endregion

        #region Private/Protected Methods

        /// <summary>
        /// Builds the controller for request.Type, wraps it through GetTaskDescription, links the
        /// description back onto the request and records it as running. Every matching case assigns
        /// a controller and the default throws, so a description is returned whenever the method
        /// returns.
        /// </summary>
        protected override TaskDescription StartTask( TaskRequest request)
        {
            TaskDescription taskDescription = null;
            GenericTaskController taskController = null;
            
            // Dispatch compares the full type name as a string, so renaming or moving a controller
            // class without updating its case sends it to the default branch.
            switch ( request.Type.ToString())
            {
                case "Norvavo.Superbill.Windows.Tasks.Plugins.Task.UserTaskDetailTask":
                {
                    bool edit;
                    int id;
                    int recordTypeID = 0;
                    int recordID = 0;
                    // Detail requests come in two shapes: ComplexDetailParameters adds an optional
                    // record link in its Parameters table, and any other value is cast to
                    // SimpleDetailParameters, which fails for a different type.
                    if ( request.Parameters is ComplexDetailParameters)
                    {
                        ComplexDetailParameters parameters = (ComplexDetailParameters)request.Parameters;
                        edit = parameters.Edit;
                        id = parameters.Id;
                        // A missing key leaves the link at 0. A present value is unboxed to int,
                        // which works for a boxed int or for an enum whose underlying type is int,
                        // such as the DMSRecordType the container plugin stores.
                        recordTypeID = parameters.Parameters.ContainsKey("RecordTypeID") ? (int)parameters.Parameters["RecordTypeID"] : 0;
                        recordID = parameters.Parameters.ContainsKey("RecordID") ? (int)parameters.Parameters["RecordID"] : 0;
                    }
                    else
                    {
                        SimpleDetailParameters parameters = (SimpleDetailParameters)request.Parameters;
                        edit = parameters.Edit;
                        id = parameters.Id;
                    }
                    // For example, the container plugin's Add button sends
                    // ComplexDetailParameters(-1, false, …) with RecordTypeID and RecordID, so
                    // this controller receives id -1, edit false and that record's type and id.
                    taskController = new UserTaskDetailTask( edit, id, _practiceId, recordTypeID, recordID);
                    
                    break;
                }
                case "Norvavo.Superbill.Windows.Tasks.Plugins.Task.UserTaskBrowserTask":
                {
                    // -1 is the mode used when the request has no parameters; when parameters are
                    // present, their Id carries the due-date mode rather than a record id.
                    int dueDateMode = -1;
                    
                    if (request.Parameters != null)
                    {
                        // The Find Tasks shortcut passes SimpleDetailParameters(-1, false), so its
                        // Id of -1 gives the same mode as a request with no parameters.
                        SimpleDetailParameters parameters = (SimpleDetailParameters)request.Parameters;
                        dueDateMode = parameters.Id;
                    }
                    else
                    {
                        // The request is given parameters built from the practice id so that it
                        // carries them afterwards; dueDateMode for this start stays -1 because it
                        // was set before this branch.
                        request.Parameters = new SimpleDetailParameters(_practiceId, false);
                    }
                    
                    taskController = new UserTaskBrowserTask( _practiceId, dueDateMode);
                    break;
                }
                case "Norvavo.Superbill.Windows.Tasks.Plugins.Task.PracticeUserSelectorTask":
                    taskController = new PracticeUserSelectorTask(_practiceId);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Plugins.Task.NewMedicalBillingTaskTask":
                {
                    // The as-cast yields null for a missing or differently typed value instead of
                    // throwing, leaving the controller to handle null parameters.
                    GeneralParameters parameters = request.Parameters as GeneralParameters;
                    taskController = new NewMedicalBillingTaskTask(_practiceId, parameters);
                    break;
                }
                case "Norvavo.Superbill.Windows.Tasks.Plugins.Task.MedicalBillingTasksTask":
                {
                    GeneralParameters parameters = request.Parameters as GeneralParameters;
                    taskController = new MedicalBillingTasksTask(_practiceId, parameters);
                    break;
                }
                case "Norvavo.Superbill.Windows.Tasks.Plugins.Task.MessagesTask":
                {
                    GeneralParameters parameters = request.Parameters as GeneralParameters;
                    taskController = new MessagesTask(_practiceId, parameters);
                    break;
                }
                default:
                    throw new TypeLoadException( "Could not find or launch task type " + request.Type);
            }
            // True after every matching case, since each one assigns a controller.
            if ( taskController != null)
            {
                taskDescription = GetTaskDescription( taskController, request);
                // The request keeps a reference to its running task, and the same description is
                // added to the base class's _runningTasks.
                request.RunningTask = taskDescription;
                _runningTasks.Add( taskDescription);
            }
            return taskDescription;
        }

        /// <summary>
        /// Builds seven shortcut entries, gives each one except the top-level menu entry the
        /// TaskRequest its click should start through Tag, then registers five of them
        /// unconditionally and two only when their checks pass.
        /// </summary>
        private void SetupShortcuts()
        {
            string tasksMenuName = "&Tasks";
            // In a Windows Forms menu a single '&' marks the access key and '&&' shows a literal
            // ampersand, so the KMB caption displays one '&' between the words.
            tasksMenuName = CustomerSettingsController.IsKMBCustomer ? "&Tasks && Messages" : tasksMenuName;
            
            // The top-level entry has no Tag or icon; the entries below place themselves under its
            // "tasks" menubar path.
            ShortcutEntry tasksEntry = new ShortcutEntry(
                tasksMenuName,
                new EventHandler(Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "tasks" })
                );

            ShortcutEntry newTaskEntry = new ShortcutEntry(
                "&New Task...",
                new EventHandler(Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new String[] { "tasks", "new-task" })
                );
            // Id -1 with edit false is the new-task form of SimpleDetailParameters that
            // StartTask's detail case unpacks.
            TaskRequest tr = new TaskRequest("User Task Detail");
            tr.Parameters = new SimpleDetailParameters(-1, false);
            newTaskEntry.Tag = tr;
            newTaskEntry.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Tasks_New");

            ShortcutEntry searchTaskEntry = new ShortcutEntry(
                "&Find Tasks...",
                new EventHandler(Event_StartTask),
                Shortcut.F12,
                new ShortcutLocation("menubar", new string[] { "tasks", "find-tasks" }),
                new ShortcutLocation("toolbar", new string[] { "find-tasks" })
                );
            TaskRequest tr1 = new TaskRequest("User Task Browser");
            tr1.Parameters = new SimpleDetailParameters(-1, false);
            searchTaskEntry.Tag = tr1;
            searchTaskEntry.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Tasks_Find");

            ShortcutEntry newMedicalBillingTaskEntry = new ShortcutEntry(
                "Ne&w Medical Billing Task...",
                new EventHandler(Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new String[] { "tasks", "new-medical-billing-task" }),
                new ShortcutLocation("toolbar", new string[] { "new-medical-billing-task" })
                );
            // This request, like the other medical billing request below, starts with an empty
            // GeneralParameters, so its controller receives a non-null but empty set.
            TaskRequest tr2 = new TaskRequest( "new-medical-billing-task-task");
            tr2.Parameters = new GeneralParameters();
            newMedicalBillingTaskEntry.Tag = tr2;

            ShortcutEntry medicalBillingTasksSearchEntry = new ShortcutEntry(
                "&Medical Billing Tasks...",
                new EventHandler(Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "tasks", "medical-billing-tasks" }),
                new ShortcutLocation("toolbar", new string[] { "medical-billing-tasks" })
                );
            TaskRequest tr3 = new TaskRequest("medical-billing-tasks-task");
            tr3.Parameters = new GeneralParameters();
            medicalBillingTasksSearchEntry.Tag = tr3;

            ShortcutEntry newMessageEntry = new ShortcutEntry(
                "New Message...",
                new EventHandler(Event_StartTask),
                Shortcut.CtrlShiftN,
                new ShortcutLocation("menubar", new String[] { "tasks", "new-message" }),
                new ShortcutLocation("toolbar", new string[] { "new-message" })
                );
            
            TaskRequest tr4 = new TaskRequest("messages-task");
            GeneralParameters parameters = new GeneralParameters();
            // Both message shortcuts request the same "messages-task"; only this flag separates
            // New Message from View Messages, and the key must be matched exactly as written.
            parameters.Add("CreateNewMessageWithtoutReference", true);
            tr4.Parameters = parameters;
            newMessageEntry.Tag = tr4;
            newMessageEntry.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Message_New");

            ShortcutEntry messageBrowserTaskEntry = new ShortcutEntry(
                "View Messages...",
                new EventHandler(Event_StartTask),
                Shortcut.ShiftF12,
                new ShortcutLocation("menubar", new String[] { "tasks", "view-messages" })
                );

            TaskRequest tr5 = new TaskRequest("messages-task");
            tr5.Parameters = new GeneralParameters();            
            messageBrowserTaskEntry.Tag = tr5;
            messageBrowserTaskEntry.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Message");
            

            // The top-level tasks entry is registered before the entries whose menubar paths sit
            // under it.
            RegisterShortcut(tasksEntry);
            RegisterShortcut(newTaskEntry);
            RegisterShortcut(searchTaskEntry);

            // The new medical billing task shortcut needs all three conditions: the permission,
            // the KMB customer check and the per-practice feature flag. The && operators
            // short-circuit, so the feature lookup runs only when the first two pass.
            if (SystemSettingsController.HasPermission( SecurityPermission.MedicalBillingTaskWorkQueueViewAndCompleteAllTasksInPracticeAndOU) &&
                        (CustomerSettingsController.IsKMBCustomer) && 
                        (CustomerSettingsController.IsFeatureEnabled(_practiceId, "dark-feature.kmb.cwq-pm-newtask")))
            { RegisterShortcut(newMedicalBillingTaskEntry); }

            // The browse shortcut depends only on a different per-practice flag and has no
            // permission or customer check, so it can appear without the new-task entry.
            if (CustomerSettingsController.IsFeatureEnabled(_practiceId, "dark-feature.kmb.cwq-pm"))
            { RegisterShortcut(medicalBillingTasksSearchEntry); }
            

            // Both message shortcuts are registered for every practice, with no permission or
            // feature check.
            RegisterShortcut(newMessageEntry);
            RegisterShortcut(messageBrowserTaskEntry);

            
        }

        #endregion        
    }

}
