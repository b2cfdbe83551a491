using System;
using System.Collections.Generic;
using System.Xml;

namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// One window's worth of work: its task areas, the task manager that runs their tasks, and the
    /// title, shortcuts and sidebar state the window shows.
    /// </summary>
    public class GenericSectionController
    {
        public event EventHandler Updated;
        public event EventHandler TitleChanged;
        public event EventHandler ShortcutsChanged;
        public event EventHandler LinkLabelsChanged;
        public event EventHandler SidebarVisibleChanged;

        private XmlElement _configuration;
        private TaskManager _taskManager = new TaskManager();
        private List<GenericAreaController> _areas = new List<GenericAreaController>();
        private List<ShortcutEntry> _shortcuts = new List<ShortcutEntry>();
        private List<ShortcutEntry> _linkLabels = new List<ShortcutEntry>();
        private string _title = string.Empty;
        private bool _sidebarVisible;

        public GenericSectionController(XmlElement configuration)
        {
            _configuration = configuration;
            _taskManager.Updated += TaskManager_Updated;
        }

        /// <summary>
        /// The section's element of the application setup; its "default" attribute names the first task.
        /// </summary>
        public XmlElement Configuration
        {
            get { return _configuration; }
        }

        public string Title
        {
            get { return _title; }
        }

        public List<ShortcutEntry> Shortcuts
        {
            get { return _shortcuts; }
        }

        public List<ShortcutEntry> LinkLabels
        {
            get { return _linkLabels; }
        }

        public bool SidebarVisible
        {
            get { return _sidebarVisible; }
        }

        public TaskDescription CurrentTask
        {
            get { return _taskManager.CurrentTask; }
            set { _taskManager.CurrentTask = value; }
        }

        public List<TaskDescription> TaskList
        {
            get { return _taskManager.TaskList; }
        }

        public void RegisterTaskArea(GenericAreaController area)
        {
            _areas.Add(area);
            area.Section = this;
            _taskManager.RegisterArea(area);
            if (area.Shortcuts.Count > 0)
            {
                _shortcuts.AddRange(area.Shortcuts);
                OnShortcutsChanged();
            }
        }

        /// <summary>
        /// Registers the area in place of an area of the same type registered before.
        /// </summary>
        public void RegisterOrReplaceArea(GenericAreaController area)
        {
            GenericAreaController old = _areas.Find(a => a.GetType() == area.GetType());
            if (old != null)
            {
                _areas.Remove(old);
                _taskManager.UnregisterArea(old);
                foreach (ShortcutEntry entry in old.Shortcuts)
                {
                    _shortcuts.Remove(entry);
                }
                old.Section = null;
            }
            RegisterTaskArea(area);
        }

        public void RegisterShortcut(ShortcutEntry entry)
        {
            _shortcuts.Add(entry);
            OnShortcutsChanged();
        }

        public void UnregisterShortcut(ShortcutEntry entry)
        {
            if (_shortcuts.Remove(entry)) OnShortcutsChanged();
        }

        /// <summary>
        /// Starts the requested task or swaps to it when it already runs.
        /// </summary>
        public void SwitchTo(TaskRequest request)
        {
            _taskManager.SwitchTo(request);
        }

        public void SwapTo(TaskDescription task, ParametersObject parameters)
        {
            _taskManager.SwapTo(task, parameters);
        }

        /// <summary>
        /// Starts the task named by the configuration's "default" attribute.
        /// </summary>
        public virtual void StartDefaultTask()
        {
            SwitchTo(new TaskRequest(_configuration.GetAttribute("default")));
        }

        /// <summary>
        /// True when every running task may close.
        /// </summary>
        public virtual bool OkToCloseAllTasks()
        {
            foreach (TaskDescription task in TaskList.ToArray())
            {
                if (!task.Task.OkToClose()) return false;
            }
            return true;
        }

        public void CloseAllTasks()
        {
            foreach (TaskDescription task in TaskList.ToArray())
            {
                // Asked already by OkToCloseAllTasks, so the closing message is not shown again.
                if (task.Task.ClosingMessage != null)
                    task.Task.ClosingMessage.ShowMessage = false;
                task.Task.Blocked = false;
                task.Task.Close();
            }
        }

        protected void SetTitle(string title)
        {
            _title = title;
            if (TitleChanged != null) TitleChanged(this, EventArgs.Empty);
        }

        protected void SetSidebarVisible(bool visible)
        {
            _sidebarVisible = visible;
            if (SidebarVisibleChanged != null) SidebarVisibleChanged(this, EventArgs.Empty);
        }

        protected virtual void OnUpdated()
        {
            if (Updated != null) Updated(this, EventArgs.Empty);
        }

        protected void OnShortcutsChanged()
        {
            if (ShortcutsChanged != null) ShortcutsChanged(this, EventArgs.Empty);
        }

        private void TaskManager_Updated(object sender, EventArgs e)
        {
            OnUpdated();
        }
    }
}
