using Norvavo.Windows.UI.Controls.Tasks;
using System;
using System.Threading;
using Norvavo.Windows.Tasks;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Xml;

namespace Norvavo.Windows.UI.Controllers
{
    /// <summary>
    /// This class is designed to support a top-level control of the Norvavo UI system.  
    ///
    /// If the VB enhancements are required, it's possible that many of these functions and overrideable methods
    /// need to become protected methods that the VB version supports.
    /// </summary>
    public class MainController
    {
        /// <summary>
        /// Holds WindowController instances in the order they were opened; its count is also used
        /// to tell whether any window exists yet.
        /// </summary>
        protected ArrayList _openWindows;
        /// <summary>
        /// One window per section; a second Add for the same section would throw, so sections must
        /// go through AddRunningSection.
        /// </summary>
        protected Dictionary<GenericSectionController, WindowController> _sectionWindows = new Dictionary<GenericSectionController, WindowController>();
        /// <summary>
        /// Shared across all windows, so the task whose handlers are unhooked may belong to a
        /// different window than the one now being updated.
        /// </summary>
        private TaskDescription _currentTask;
        private ArrayList _runningSections;
        private List<ShortcutEntry> _shortcuts = new List<ShortcutEntry>();

        /// <summary>
        /// Nullable so that null means "don't push a mode to tasks"; BindFullScreenEvent and
        /// OnFullScreenChanged skip tasks while it is null.
        /// </summary>
        protected bool? FullscreenOn { get; set; }

        public MainController()
        {
            _openWindows = new ArrayList();
            _runningSections = new ArrayList();
            FullscreenOn = false;
        }

        /// <summary>
        /// A derived class should override this to create a WindowController with a custom-made window
        /// </summary>
        protected virtual WindowController CreateWindowControler(ILogHelper exceptionHandler)
        {
            WindowController controller = new WindowController();
            controller.Init(exceptionHandler);
            return controller;
        }

        /// <summary>
        /// Returns a copy, so callers can't add to or remove from the running list through it.
        /// </summary>
        protected GenericSectionController[] RunningSections
        {
            //Note: we could use a generic but for VB interop we don't..  This note is here in case someone 
            //doesn't understand why we use ToArray.
            get { return (GenericSectionController[])_runningSections.ToArray(typeof(GenericSectionController)); }
        }

        /// <summary>
        /// Add a shortcut for purposes of placing in the Hotkeys dictionary after OnCreate
        /// </summary>
        protected void RegisterShortcut(ShortcutEntry entry)
        {
            // Entries added before any window opens are picked up later by BindStaticShortcuts in
            // ShowSectionInWindow.
            _shortcuts.Add(entry);        

            //if we've already started create-time setup, go ahead and bind these in
            if (this._openWindows.Count > 0)
            {
                // Rebinds every open window, not just one, because application shortcuts are
                // shared by all of them.
                foreach (WindowController window in _openWindows)
                {
                    BindStaticShortcuts(window);
                }
            }
        }

        /// <summary>
        /// call this function when you want to open a new window.  This happens from Main.Load any
        /// time there are no active windows.
        /// </summary>
        private void OpenNewWindow(GenericSectionController section, ILogHelper exceptionHandler)
        {
            //Give the current thread a name so pending errors will describe the error stream
            //that this thread represents.
            if (Thread.CurrentThread.Name == null) { Thread.CurrentThread.Name = "Main Thread"; }

            // Goes through the virtual factory so a derived controller can supply its own window
            // type.
            WindowController window = CreateWindowControler(exceptionHandler);
            window.Section = section;
            window.Sidebar.Configuration = "sidebar";
            window.Menus.SwapTask += Event_TaskSwap;
            
            window.Content.CloseTask += Content_CloseTask;
            window.Content.ShowHelp += Content_ShowHelp;
            window.Content.Layout += Content_Layout;

            window.Closing += Window_Closing;
            window.Closed += Window_Closed;
            window.ExitApplication += Window_ExitApplication;
            window.NewWindow += Window_NewWindow;
            window.Sidebar.WindowSelected += Sidebar_WindowSelected;

            // Runs before the window is registered or shown, so an override can't find it in
            // _openWindows or _sectionWindows yet.
            OnWindowCreated(window);

            _openWindows.Add(window);
            // Must be in the map before ShowSectionInWindow, which looks the window up by section
            // and would throw otherwise.
            _sectionWindows.Add(section, window);

            // The form is shown before its content is bound, so the first task appears after the
            // window is already visible.
            window.Window.Show();

            ShowSectionInWindow(section);
        }

        protected virtual void OnWindowCreated(WindowController window)
        {

        }

        private void CloseWindow(WindowController window)
        {
            // Marked before Close so the window can tell this close came from the controller
            // rather than the user.
            window.ExplicitClose = true;
            _openWindows.Remove(window);
            _sectionWindows.Remove(window.Section);
            window.Window.Close();
            // Both lists are cleared first; Window_Closed later sees the reduced count and exits
            // the application once it reaches zero.
            window.Dispose();
        }

        /// <summary>
        /// Call this in-place of GetSection in the event handlers for SelectXXXX menus and buttons.
        /// </summary>
        protected XmlElement GetSectionConfiguration(Type sectionType, XmlElement tasks)
        {
            // With no tasks document there is no section configuration; callers get null instead
            // of an exception.
            if (tasks == null) 
            { 
                return null; 
            }

            // The type's string form goes straight into the XPath, so the attribute must match the
            // type name exactly as Type.ToString prints it.
            return tasks.SelectSingleNode(string.Format("//section[@type='{0}']", sectionType)) as XmlElement;
        }

        /// <summary>
        /// Call this in your derived application.  Really this should probably become part of the 
        /// RunSection so that any code that needs to fire up a section causes the window for it to
        /// automatically open.  The first time you open a section, it opens its window with it.
        /// </summary>
        protected void AddRunningSection(GenericSectionController section, ILogHelper exceptionHandler)
        {
            //we don't want to have two copies of the section.  But it is allowable to not have the
            //windows thing open with the section, since the first time the section runs the OpenNewWindow
            //replaces it in the list but there's no window for it.
            if (!_runningSections.Contains(section))
            {
                // Fullscreen handlers are bound before the window opens, so a task that asks for
                // fullscreen during the first show finds its window in the map.
                _runningSections.Add(section);
                BindFullScreenEvent(section);
                OpenNewWindow(section, exceptionHandler);
            }
        }

        protected void ShowTaskInWindow(TaskDescription newTask, WindowController window)
        {
            // Detaches the previous task first, so each task receives these handlers from only one
            // window at a time.
            if (_currentTask != null && _currentTask.Task != null)
            {
                WindowController previousWindow;
                if (!_sectionWindows.TryGetValue(_currentTask.Task.Section, out previousWindow))
                {
                    previousWindow = window;
                }
                _currentTask.Task.StartWaiting -= previousWindow.Sidebar.StartWait;
                _currentTask.Task.StopWaiting -= previousWindow.Sidebar.StopWait;
                _currentTask.Task.TitleChanged -= Task_TitleChanged;
                _currentTask.Task.LayoutIsCustomizableChanged -= Task_LayoutIsCustomizableChanged;
                if (_currentTask.Task.LayoutIsConfigurable)
                {
                    // Leaves layout-editing mode on the outgoing task so it doesn't stay in edit
                    // mode while hidden.
                    _currentTask.Task.ModifyLayout(false);
                }
            }
            _currentTask = newTask;

            // Everything from here down reads newTask.Task without a null check, so a
            // TaskDescription with no task throws.
            window.SetControl(newTask.Task.Title, newTask.Task.Control, newTask.Task);
            window.Content.SetCloseable(newTask.Task.Closeable);
            window.Content.ShowHelpIcon(!string.IsNullOrWhiteSpace(newTask.Task.HelpTopicId) || !string.IsNullOrWhiteSpace(newTask.Task.HelpTopicUrl));
            window.Content.SetLayout(newTask.Task.LayoutIsConfigurable);

            UpdateTaskList(newTask.Task.Section.TaskList, window);
            // Copied so later changes to the task's own list don't change the menu's stored list
            // without going through the setter.
            window.Menus.TaskShortcuts = new List<ShortcutEntry>(newTask.Task.Shortcuts);

            newTask.Task.StartWaiting += window.Sidebar.StartWait;
            newTask.Task.StopWaiting += window.Sidebar.StopWait;
            newTask.Task.TitleChanged += Task_TitleChanged;
            newTask.Task.LayoutIsCustomizableChanged += Task_LayoutIsCustomizableChanged;
        }

        private void Task_LayoutIsCustomizableChanged(object sender, EventArgs e)
        {
        }

        protected virtual void Section_TitleChanged(object sender, EventArgs args)
        {
            GenericSectionController section = sender as GenericSectionController;

            // Throws KeyNotFoundException if the section has no window, for example after its
            // window was closed while the handler stayed attached.
            WindowController window = _sectionWindows[section];
            window.WindowTitle = section.Title;
        }

        protected void ShowSectionInWindow(GenericSectionController section)
        {
            WindowController window = _sectionWindows[section];
                                
            // These subscriptions are never removed here; only Updated is detached, in
            // Window_Closing, so calling this twice for one section doubles the handlers.
            section.Updated += TaskList_Updated;
            section.TitleChanged += Section_TitleChanged;

            section.ShortcutsChanged += Section_ShortcutsChanged;
            section.LinkLabelsChanged += Section_LinkLabelsChanged;
            section.SidebarVisibleChanged += Section_SidebarVisibleChanged;

            window.Sidebar.BackColor = Norvavo.Windows.Styling.Controller.Instance.GetNamedColor(Norvavo.Windows.Styling.Colors.DefaultTaskBackground);
            
            // Shortcuts are bound before the task so the task's own shortcuts are processed
            // against the section and application lists already in place.
            BindStaticShortcuts(window);
            UpdateBindings(section);
        }

        protected void BindStaticShortcuts(WindowController window)
        {
            // A new list each time lets MenuController compare it against its stored list and
            // assign only the changes.
            window.Menus.ApplicationShortcuts = new List<ShortcutEntry>(_shortcuts);

            // Validation removes entries from the list it is given, and that list is the section's
            // own Shortcuts, so rejected entries are gone from the section too.
            window.Menus.SectionShortcuts = new List<ShortcutEntry>(ValidateShortcutLocations(window, window.Section.Shortcuts));

            // The sidebar gets section and application shortcuts unfiltered, so validation only
            // affects menus and toolbars.
            List<ShortcutEntry> additionalHotkeys = new List<ShortcutEntry>();
            additionalHotkeys.AddRange(window.Section.Shortcuts);
            additionalHotkeys.AddRange(_shortcuts);

            //reassigns an array
            window.Sidebar.Shortcuts = additionalHotkeys;

            window.Sidebar.LinkLabels = window.Section.LinkLabels;
        }

        /// <summary>
        /// A function to disable shortcuts from being put on buttons/menus located on places 
        /// they don't make sense.  An interpretted language applcation might find it useful
        /// to override this.
        /// </summary>
        protected virtual List<ShortcutEntry> ValidateShortcutLocations(WindowController window, List<ShortcutEntry> shortcuts)
        {
            //this is ugly, but we are iterating over the collection we're going to be mutting.
            List<ShortcutEntry> unwanted = new List<ShortcutEntry>();

            foreach (ShortcutEntry shortcut in shortcuts)
            {
                if(!ValidateShortcutLocations(window, shortcut))
                {
                    unwanted.Add(shortcut);
                }
            }

            foreach (ShortcutEntry entry in unwanted)
            {
                shortcuts.Remove(entry);
            }

            // Returns the same list instance it was given, now with the rejected entries removed.
            return shortcuts;
        }

        /// <summary>
        /// Implement this to tell it whether menu items are permitted in the consumer application.  This allows
        /// applications that want to forbid the use of certain shortcuts which is not allowed in the UI definitions
        /// xml but which would be problematic when both shortkeys bound to the same key.
        /// </summary>
        /// <remarks>
        /// We recently encountered the problem where we declared Control-N was a tool to perform a "duplicate" on
        /// the menu.  When we went to run, what actually happened is that Control-N was what the "New" command was
        /// looking for, so we had a conflict.  I don't know how that makes sense.  I mean if they want to manually
        /// bind into the same key twice they can do that and it should work.  Draw the binds in the UIDefinitions
        /// and then the key combinations appear in the menus, but the bindings aren't handled in the central controller.
        /// That seems less-than-ideal.  For now we've eliminated the control-n from appearing as a shortcut.
        /// 
        /// We may want to implement a slot here that applications can connect two so that shortcuts can be specified in
        /// code.
        /// </remarks>
        protected virtual bool ValidateShortcutLocations(WindowController window, ShortcutEntry shortcut)
        {
            // Default accepts every shortcut; override to keep one off the menus, as with a key
            // combination already used elsewhere.
            return true;
        }

        protected void UpdateBindings(GenericSectionController section)
        {
            TaskDescription newTask = section.CurrentTask;
            if (_sectionWindows.ContainsKey(section))
            {
                WindowController window = _sectionWindows[section];
                // Unbinds even when the section has no current task, leaving the window empty
                // instead of showing a stale task.
                window.UnbindFromTask();
                //the new Task is the current task in the section
                if (newTask != null)
                {
                    ShowTaskInWindow(newTask, window);
                }
            }
        }

        /// <summary>
        /// This is called when a section's window is closing.  It gives subclasses the opportunity to cancel an
        /// attempt to close the section and its window.
        /// </summary>
        protected virtual bool OnSectionClosing(GenericSectionController section)
        {
            return true;
        }

        private void UnbindFullScreenEvent(GenericSectionController section)
        {
            foreach (TaskDescription task in section.TaskList)
            {
                task.Task.TaskRequestedFullScreen -= Task_TaskRequestedFullScreen;
            }
        }

        private void BindFullScreenEvent(GenericSectionController section)
        {
            foreach (TaskDescription task in section.TaskList)
            {
                // Removing first keeps the handler from being attached twice when this runs again
                // on TaskList_Updated.
                task.Task.TaskRequestedFullScreen -= Task_TaskRequestedFullScreen;
                if (task.Task.MayRequestFullScreen)
                {
                    task.Task.TaskRequestedFullScreen += Task_TaskRequestedFullScreen;
                    if (FullscreenOn != null)
                    {
                        task.Task.FullscreenMode = FullscreenOn;
                        // Pushes the current mode to new tasks so a task added while fullscreen is
                        // on starts in the same state.
                        task.Task.OnFullScreenChanged(FullscreenOn.Value);
                    }
                }
            }
        }

        //This is accessed within a subclass when full-screening a control outside a Win32 window that isn't a Task
        protected void OnFullScreenChanged(bool fullscreenOn)
        {
            // Stored so sections or tasks bound later pick up the same mode through
            // BindFullScreenEvent.
            FullscreenOn = fullscreenOn;
            foreach (GenericSectionController section in _runningSections)
            {
                foreach (TaskDescription task in section.TaskList)
                {
                    if (task.Task.MayRequestFullScreen && FullscreenOn != null)
                    {
                        task.Task.FullscreenMode = FullscreenOn;
                        task.Task.OnFullScreenChanged(FullscreenOn.Value);
                    }
                }
            }
        }

        // Turn on the Task into fullscreen mode
        protected virtual void OnTaskRequestedFullScreen(bool fullscreenOn, WindowController wondow, bool dontResizeWindow)
        {
        }

        private void Task_TaskRequestedFullScreen(object sender, FullScreenEventArgs e)
        {
            // Throws if e.Section has no open window.
            OnTaskRequestedFullScreen(e.FullscreenOn, _sectionWindows[e.Section], e.DontResizeWindow);
        }

        protected virtual void TaskList_Updated(object sender, EventArgs e)
        {
            // Uses a failed cast, so a sender that is not a GenericSectionController ends in a
            // NullReferenceException inside UpdateBindings.
            UpdateBindings(sender as GenericSectionController);
            BindFullScreenEvent(sender as GenericSectionController);
        }

        protected virtual void UpdateTaskList(List<TaskDescription> tasks, WindowController window)
        {
            window.Sidebar.Windows = tasks.ToArray();
        }

        private void CloseSection(GenericSectionController section)
        {
            //the application has already certified in Window_Closing that it's vaild to close this
            //window, so the section and its window are closed here.
            // Fullscreen handlers come off before the window goes, so tasks no longer call
            // back into a closed window.
            UnbindFullScreenEvent(section);

            _runningSections.Remove(section);
            // Looked up before CloseWindow, which removes the section from the map.
            WindowController window = _sectionWindows[section];
            CloseWindow(window);
        }

        private void Task_TitleChanged(object sender, EventArgs e)
        {
            GenericTaskController task = sender as GenericTaskController;

            if (task == null)
            {
                return;
            }

            GenericSectionController section = task.Section;
            // Task_TitleChanged stays attached only to the task that was shown last, so this
            // normally runs for a visible task.
            WindowController window = _sectionWindows[section];
            window.Content.SetTitle(task.Title);
            UpdateTaskList(task.Section.TaskList, window);
        }

        //in response to a swap via the dropdown or Prev/Next buttons, we call this to do the master update.
        private void Event_TaskSwap(TaskDescription task, ParametersObject parameters)
        {
            task.Task.Section.SwapTo(task, parameters);
        }

        private void Content_CloseTask(object sender, EventArgs e)
        {
            try
            {
                ContentController content = sender as ContentController;
                content.Window.Section.CurrentTask.Task.TitleChanged-= Task_TitleChanged;
                content.Window.Section.CurrentTask.Task.LayoutIsCustomizableChanged -= Task_LayoutIsCustomizableChanged;
                // Marks the task as cancelled before Close so its result reads as dismissed rather
                // than confirmed.
                content.Window.Section.CurrentTask.Task.DialogResult = DialogResult.Cancel;
                // Any exception, including a null content or a section with no current task, is
                // swallowed, and the close request does nothing.
                content.Window.Section.CurrentTask.Task.Close();
            }
            catch
            { }
        }

        private void Content_ShowHelp(object sender, EventArgs e)
        {
            ContentController content = sender as ContentController;
            content.Window.ShowHelpByTopic(content);
        }

        private void Content_Layout(object sender, EventArgs e)
        {
            ContentController content = sender as ContentController;
            content.Window.Section.CurrentTask.Task.ModifyLayout(true);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            WindowController controller = sender as WindowController;

            // If any task or the application refuses to close, the whole window stays open and no task is closed.
            if (!controller.Section.OkToCloseAllTasks() || !OnSectionClosing(controller.Section))
            {
                e.Cancel = true;
                return;
            }
            else
            {
                controller.Section.CloseAllTasks();
            }

            //we need to disconnect this content window from receiving any update events from the Tasks
            //we just closed.
            controller.Section.Updated -= TaskList_Updated;

            // OnSectionClosing was already asked above, so the section and its window close here.
            CloseSection(controller.Section);
        }

        /// <summary>
        /// A hook for the creation of windows; Event allows implementer ot run individual window
        /// creation code.
        /// </summary>
        protected virtual void OnNewWindow(GenericSectionController requester)
        {
        }

        /// <summary>
        /// Override for user-specific shutdown path.  defaults to closing every open window.
        /// </summary>
        protected virtual void CloseAllWindows()
        {
            // Iterates a copy because CloseWindow removes each window from _openWindows.
            ArrayList windows = new ArrayList(_openWindows);
            foreach (WindowController window in windows)
            {
                CloseWindow(window);
            }
        }

        // A derived class should override this
        protected virtual void SetSidebarVisible(WindowController window, bool visible)
        {
            window.SidebarVisible = visible;
        }

        // A derived class should override this
        protected virtual void SetMenuVisible(WindowController window, bool visible)
        {
            window.ShowMenuAndToolbar(visible);
        }

        //window EVENT handlers-----------------------------------------------------

        private void Window_NewWindow(object sender, EventArgs e)
        {
            OnNewWindow(((WindowController)sender).Section);
        }

        private void Window_ExitApplication(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            WindowController controller = sender as WindowController;

            controller.Menus.SwapTask -= Event_TaskSwap;
            controller.Content.CloseTask -= Content_CloseTask;
            controller.Content.ShowHelp -= Content_ShowHelp;
            controller.Content.Layout -= Content_Layout;
            controller.Closing -= Window_Closing;
            controller.Closed -= Window_Closed;
            controller.ExitApplication -= Window_ExitApplication;
            controller.NewWindow -= Window_NewWindow;
            controller.Sidebar.WindowSelected -= Sidebar_WindowSelected;

            // Counts what is left after CloseWindow already removed this window, so closing the
            // last one exits the application.
            if (_openWindows.Count < 1)
            {
                Application.Exit();
            }
        }

        private void Sidebar_WindowSelected(object sender, DataEventArgs args)
        {
            // Assumes the sidebar always sends a TaskDescription; any other data throws at
            // description.Task.
            TaskDescription description = args.Data as TaskDescription;
            description.Task.Section.SwapTo(description, description.Parameters);
        }

        private void Section_ShortcutsChanged(object sender, EventArgs e)
        {
            GenericSectionController section = sender as GenericSectionController;
            WindowController window = _sectionWindows[section];
            BindStaticShortcuts(window);
        }

        private void Section_LinkLabelsChanged(object sender, EventArgs e)
        {
            GenericSectionController section = sender as GenericSectionController;
            WindowController window = _sectionWindows[section];
            BindStaticShortcuts(window);
        }

        private void Section_SidebarVisibleChanged(object sender, EventArgs e)
        {
            GenericSectionController section = sender as GenericSectionController;
            WindowController window = _sectionWindows[section];
            this.SetSidebarVisible(window, section.SidebarVisible);
        }

        public Form[] Windows
        {
            get
            {
                ArrayList windows = new ArrayList();
                foreach (WindowController window in this._openWindows)
                {
                    windows.Add(window.Window);
                }

                // Returns a fresh array, so callers can't change the open-window list through it.
                return (Form[])windows.ToArray(typeof(Form));
            }
        }
    }
}
