using System;
using System.Collections;
using System.Collections.Generic;

namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// A group of tasks: registers the task types it handles by task name, builds them on request
    /// (StartTask) and passes their switch, unload and result traffic to the task manager.
    /// </summary>
    public class GenericAreaController : ITaskSwitcher
    {
        public event TaskSwitchHandler SwitchTo;

        /// <summary>
        /// Raised with the unloading TaskDescription as sender.
        /// </summary>
        public event EventHandler Unload;

        protected ArrayList _handledTasks = new ArrayList();
        protected Hashtable _taskTypes = new Hashtable();
        protected List<TaskDescription> _runningTasks = new List<TaskDescription>();
        protected List<ShortcutEntry> _shortcuts = new List<ShortcutEntry>();

        private GenericSectionController _section;
        private Dictionary<GenericTaskController, TaskDescription> _descriptions = new Dictionary<GenericTaskController, TaskDescription>();

        public GenericAreaController()
        {
        }

        public GenericAreaController(int customerId, int userId)
        {
        }

        /// <summary>
        /// The task names this area starts.
        /// </summary>
        public string[] HandledTasks
        {
            get { return (string[])_handledTasks.ToArray(typeof(string)); }
        }

        public List<ShortcutEntry> Shortcuts
        {
            get { return _shortcuts; }
        }

        /// <summary>
        /// The tasks this area started that are still open, in the order they were started.
        /// </summary>
        public List<TaskDescription> RunningTasks
        {
            get { return _runningTasks; }
        }

        /// <summary>
        /// Set when the section registers the area; the area's shortcuts join the section's.
        /// </summary>
        public virtual GenericSectionController Section
        {
            get { return _section; }
            set { _section = value; }
        }

        protected void RegisterTask(Type taskType)
        {
            string name = TaskNameAttribute.GetName(taskType);
            if (!_handledTasks.Contains(name)) _handledTasks.Add(name);
            _taskTypes[name] = taskType;
        }

        protected void RegisterShortcut(ShortcutEntry entry)
        {
            _shortcuts.Add(entry);
            if (_section != null) _section.RegisterShortcut(entry);
        }

        protected void UnregisterShortcut(ShortcutEntry entry)
        {
            _shortcuts.Remove(entry);
            if (_section != null) _section.UnregisterShortcut(entry);
        }

        /// <summary>
        /// Called by the task manager for a task this area handles that is not running yet. A task
        /// that closed itself while starting is dropped and null returned.
        /// </summary>
        public TaskDescription LoadTask(TaskRequest request)
        {
            request.Type = _taskTypes[request.TaskName] as Type;
            TaskDescription description = StartTask(request);
            if (description == null) return null;

            if (description.Task.IsClosed)
            {
                _descriptions.Remove(description.Task);
                _runningTasks.Remove(description);
                request.RunningTask = null;
                return null;
            }

            description.Task.OnLoadTask();
            return description;
        }

        /// <summary>
        /// Called by the task manager after it swapped to the running task of this request.
        /// </summary>
        public void LoadExistingTask(TaskRequest request)
        {
            request.Type = _taskTypes[request.TaskName] as Type;
            if (request.ResultHandler != null && request.RunningTask != null)
            {
                // The new requester waits for the running task's result too.
                request.RunningTask.Task.Result -= request.ResultHandler;
                request.RunningTask.Task.Result += request.ResultHandler;
            }
            StartExistingTask(request);
        }

        /// <summary>
        /// Builds the task of request.Type; areas override this for the tasks they register.
        /// </summary>
        protected virtual TaskDescription StartTask(TaskRequest request)
        {
            GenericTaskController task = (GenericTaskController)Activator.CreateInstance(request.Type);
            TaskDescription description = GetTaskDescription(task, request);
            request.RunningTask = description;
            _runningTasks.Add(description);
            return description;
        }

        /// <summary>
        /// Lets an area pass the new request's values to a task that is already running.
        /// </summary>
        protected virtual void StartExistingTask(TaskRequest request)
        {
        }

        /// <summary>
        /// Describes a new task and connects it to this area, its section and the request's result
        /// handler.
        /// </summary>
        protected TaskDescription GetTaskDescription(GenericTaskController task, TaskRequest request)
        {
            TaskDescription description = new TaskDescription(request.TaskName, task, request.Parameters);
            _descriptions[task] = description;
            task.Section = _section;
            task.SwitchTo += Task_SwitchTo;
            task.Unload += Task_Unload;
            if (request.ResultHandler != null) task.Result += request.ResultHandler;
            return description;
        }

        /// <summary>
        /// Passes a task request up to the task manager.
        /// </summary>
        protected bool OnSwitchTo(TaskRequest request)
        {
            return (SwitchTo != null) && SwitchTo(request);
        }

        /// <summary>
        /// Shortcut handler that starts the TaskRequest kept in the entry's Tag.
        /// </summary>
        protected void Event_StartTask(object sender, EventArgs e)
        {
            ShortcutEntry entry = sender as ShortcutEntry;
            TaskRequest request = entry != null ? entry.Tag as TaskRequest : null;
            if (request != null)
            {
                OnSwitchTo(request);
            }
        }

        private bool Task_SwitchTo(TaskRequest request)
        {
            return OnSwitchTo(request);
        }

        private void Task_Unload(object sender, EventArgs e)
        {
            GenericTaskController task = (GenericTaskController)sender;
            task.SwitchTo -= Task_SwitchTo;
            task.Unload -= Task_Unload;
            TaskDescription description;
            if (!_descriptions.TryGetValue(task, out description)) return;

            _descriptions.Remove(task);
            _runningTasks.Remove(description);
            if (Unload != null) Unload(description, EventArgs.Empty);
        }
    }
}
