/*
 * Builds and runs one application window: a Form holding menus, a status bar, a resizable sidebar
 * and a content area, each driven by its own controller. Init creates the controllers through
 * overridable factory methods, then lays out the panels and wires each controller into them, so
 * any settings copied during Init must be assigned beforehand. Key presses are matched against the
 * menu controller's hotkey table, and some shortcuts fire only when a matching control exists in
 * the content area. Closing goes through a cancelable Closing event, unbinds the current task and
 * raises Closed once the form has gone.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using Norvavo.Windows.Styling;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;


namespace Norvavo.Windows.UI.Controllers {
    public enum ExitReason
    {
        Logout = 0,
        AppExit = 1
    }

    /// <summary>
    /// Owns the form and its controllers; Dispose releases the menu, sidebar and content
    /// controllers and then the form.
    /// </summary>
    public class WindowController : IDisposable {
        protected Form _window;
        protected Panel _menuPanel;
        protected Panel _mainPanel;
        protected Panel _taskPanel;
        protected Panel _sidePanel;
        protected Panel _contentsPanel;
        protected Panel _statusPanel;

        protected MenuController _menuController;
        protected StatusbarController _statusController;
        protected SidebarController _sidebarController;
        protected ContentController _contentController;

        protected GenericSectionController _section;
        /// <summary>
        /// Starts as AppExit and nothing in this class changes it, so ExitCode reports AppExit
        /// unless a derived class assigns Logout.
        /// </summary>
        protected ExitReason _exitCode = ExitReason.AppExit;
        protected XmlElement _configuration;
        /// <summary>
        /// Set by CloseWindow before it closes the form, so that Window_Closed does not raise
        /// Closing or unbind the task a second time.
        /// </summary>
        protected bool _explicitClose;
        /// <summary>
        /// Copied into the sidebar controller during Init, so only a value set before Init reaches
        /// the sidebar.
        /// </summary>
        protected bool _includeDynamicDisplay;
        ResizeHandler _contentPanelResizeHandler;
        ILogHelper _exceptionHandler;

        public event CancelEventHandler Closing;
        public event EventHandler Closed;
        public event EventHandler ExitApplication;
        public event EventHandler NewWindow;
        public event ShortcutLocationEventHandler AddingShortcutLocation;

        /// <summary>
        /// Forwarded to the sidebar controller in Init when non-null, so it must be assigned before
        /// Init to take effect.
        /// </summary>
        public Action<Exception> DynamicDisplayInstantiationException;

        public Form Window {
            get { return _window; }
        }

        public GenericSectionController Section {
            get { return _section; }
            set { _section = value; }
        }

        public ExitReason ExitCode {
            get { return _exitCode; }
        }

        public XmlElement Configuration {
            get { return _configuration; }
            // The menu controller is created in Init, so this setter needs Init to have run;
            // before that _menuController is null and the assignment throws.
            set {
                _configuration = value;
                _menuController.Configuration = _configuration;
            }
        }

        public SidebarController Sidebar {
            get { return _sidebarController; }
        }

        public ContentController Content {
            get { return _contentController; }
        }

        public StatusbarController Statusbar {
            get { return _statusController; }
        }

        public MenuController Menus {
            get { return _menuController; }
        }

        public virtual string WindowTitle
        {
            get { return _window.Text; }
            set { _window.Text = value; }
        }

        public bool ExplicitClose {
            get { return _explicitClose; }
            set { _explicitClose = value; }
        }

        public bool SidebarVisible {
            get { return _sidePanel.Visible; }
            set { _sidePanel.Visible = value; }
        }

        /// <summary>
        /// Does nothing before Init, when no menu controller exists yet; otherwise it hides or
        /// shows the menus and toolbar together with the content title.
        /// </summary>
        public void ShowMenuAndToolbar(bool show){
            if (_menuController == null) {
                return;
            }
            _menuController.SetMenuAndToolbarVisible(show);
            _contentController.TitleVisible = show;
        }

        public bool IncludeDynamicDisplay {
            get { return _includeDynamicDisplay; }
            set { _includeDynamicDisplay = value; }
        }

        /// <summary>
        /// Factory hooks that Init calls once each, in the order menu, status bar, sidebar,
        /// content; derived classes override them to supply their own controllers.
        /// </summary>
        protected virtual MenuController CreateMenuController() {
            return new MenuController(_exceptionHandler);
        }

        protected virtual StatusbarController CreateStatusbarController() {
            return new StatusbarController();
        }

        protected virtual SidebarController CreateSidebarController() {
            return new SidebarController(this);
        }

        protected virtual ContentController CreateContentController()
        { 
            return new ContentController();
        }

        public WindowController(){}

        public virtual void Init(ILogHelper exceptionHandler){
            // The form is created here rather than in the constructor, so Window is null until
            // Init runs.
            _window = new Form() { Font = Controller.Instance.GetTasksFont() };
            _exceptionHandler = exceptionHandler;

            // CreateMenuController reads _exceptionHandler, so the helper must be stored on the
            // line above first.
            _menuController = CreateMenuController();
            _statusController = CreateStatusbarController();
            _sidebarController = CreateSidebarController();
            _sidebarController.IncludeDynamicDisplay = _includeDynamicDisplay;
            if (DynamicDisplayInstantiationException != null)
            {
                // The handler is wrapped in a new delegate, and delegates are immutable, so
                // reassigning this field later does not change what the sidebar holds.
                _sidebarController.DynamicDisplayInstantiationException = new Action<Exception>(DynamicDisplayInstantiationException);
            }
            _sidebarController.Init();
            _contentController = CreateContentController();

            // SetupFrame must run before SetupSidebar and SetupContent because it creates the
            // panels they add their controls to.
            SetupWindow();
            SetupFrame();
            SetupMenus();
            SetupStatusbar();
            SetupSidebar();
            SetupContent();
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases resources only when called from Dispose(); the false path does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                _menuController.Dispose();
                _sidebarController.Dispose();
                _contentController.Dispose();
                _window.Dispose();
            }
        }

        /// <summary>
        /// Raises Closing first; if a subscriber cancels, the window stays open and the task stays
        /// bound.
        /// </summary>
        public void CloseWindow() {
            if (OnClosing()) {
                UnbindFromTask();
                // Set before Close so that Window_Closed skips its own Closing and unbind step.
                _explicitClose = true;
                _window.Close();
            }
        }

        public virtual void ShowHelpByTopic(ContentController content)
        {
           
        }

        /// <summary>
        /// Shows the control in the content area, then tells the task it is active; the task must
        /// not be null.
        /// </summary>
        public void SetControl(string title, Control control, GenericTaskController task) {
            _contentController.SetControl(title, control);
            task.OnTaskActivated();
        }

        public void UnbindFromTask () {
            _contentController.UnbindControl();
            _sidebarController.StopWait();
        }

        private void SetupWindow ()
        {
            // Default size of 1024x768 with a floor of 640x400; MakeFullScreen restores the same
            // values.
            _window.Size = new System.Drawing.Size(1024, 768);
            _window.MinimumSize = new System.Drawing.Size(640, 400);

            // KeyPreview lets the form see a key press before the focused child control does, so
            // hotkeys work anywhere in the window.
            _window.KeyPreview = true;
            _window.KeyDown += new KeyEventHandler(Window_KeyDown);
            _window.Closed += new EventHandler (Window_Closed);
        }

        private void SetupFrame () {
            _mainPanel = new Panel();
            _mainPanel.Dock = DockStyle.Fill;

            _taskPanel = new Panel();
            _taskPanel.Dock = DockStyle.Fill;

            _sidePanel = new Panel();
            _sidePanel.Dock = DockStyle.Left;

            _contentsPanel = new Panel();
            _contentsPanel.Dock = DockStyle.Fill;

            _contentPanelResizeHandler = new ResizeHandler(_contentsPanel);

            _window.Controls.Add (_mainPanel);
            _mainPanel.Controls.Add (_taskPanel);
            _taskPanel.Controls.Add (_contentsPanel);

            Splitter sideSplitter = new Splitter();
            sideSplitter.Dock = DockStyle.Left;
            sideSplitter.Width = 5;
            sideSplitter.BackColor = AppearanceManager.Colors ["framework.window.background"];
            _taskPanel.Controls.Add (sideSplitter);
            // Within the task panel the control added last docks first, so the side panel takes
            // the left edge, the 5-pixel splitter sits to its right and the contents panel fills
            // the rest; swapping these two Add calls would put the splitter outside the sidebar.
            _taskPanel.Controls.Add (_sidePanel);
        }

        protected virtual void SetupMenus() {
            _menuController.Window = _window;
            // Shortcut-location requests from the menu controller are raised again by this window
            // through _menuController_AddingShortcutLocation.
            _menuController.AddingShortcutLocation += new ShortcutLocationEventHandler (_menuController_AddingShortcutLocation);
        }

        /// <summary>
        /// Passes this window as the sender whatever window argument arrived, and reuses the same
        /// CancelEventArgs so that a subscriber's Cancel reaches the menu controller.
        /// </summary>
        void _menuController_AddingShortcutLocation(WindowController window, ShortcutLocation location, CancelEventArgs args) {
            if (AddingShortcutLocation != null) {
                AddingShortcutLocation (this, location, args);
            }
        }

        private void SetupStatusbar ()
        {
            // The status bar goes straight onto the form next to the main panel and stays hidden
            // until something makes it visible.
            _window.Controls.Add(_statusController.Statusbar);
        }

        private void SetupSidebar () {
            _sidePanel.Controls.Add(_sidebarController.Sidebar);
            // The side panel is sized to the sidebar control's width at this moment; the splitter
            // can change it afterwards.
            _sidePanel.Width = _sidebarController.Sidebar.Width;
        }

        private void SetupContent ()
        {
            _contentController.Window = this;
            _contentsPanel.Controls.Add (_contentController.Content);
        }

        protected void OnNewWindow () {
            if (NewWindow != null) {
                NewWindow (this, new EventArgs ());
            }
        }

        /// <summary>
        /// Returns true when there are no subscribers or none of them sets Cancel; each call
        /// creates fresh arguments.
        /// </summary>
        protected bool OnClosing ()
        {
            if (Closing != null) {
                CancelEventArgs args = new CancelEventArgs();
                Closing (this, args);
                if (args.Cancel) {
                    return false;
                }
                else {
                    return true;
                }
            }
            else {
                return true;
            }
        }

        protected void OnExitApplication () {
            if (ExitApplication != null) {
                ExitApplication (this, new EventArgs ());
            }
        }

        /// <summary>
        /// Searches the control tree depth-first for a control of exactly the given type whose
        /// attached shortcut equals the hotkey; if that control is enabled and visible it gets
        /// focus and the search ends with true. A control of the given type is never searched
        /// inside, even when its shortcut differs or it is disabled. For example, a grid bound to
        /// CtrlS inside a nested panel is found by recursing through the panel, but if the grid is
        /// hidden the search moves on to its siblings.
        /// </summary>
        private bool ControlCanFire(Type type, Shortcut hotkey, Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                if (control.GetType().Equals(type))
                {
                    // The interface is looked up by name, so only a type implementing an interface
                    // named IShortcutControl gets past this check to the cast.
                    if ((control.GetType().GetInterface("IShortcutControl") != null) && ((IShortcutControl) control).AttachedShortcut == hotkey) {
                        if (control.Enabled && control.Visible) {    
                            control.Focus();
                            return true;
                        }
                    }
                    continue;
                }
                if (ControlCanFire(type, hotkey, control.Controls))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Looks the pressed key combination up in the menu controller's hotkey table; for example
        /// Ctrl+S gives KeyData Keys.Control | Keys.S, which casts to Shortcut.CtrlS. A found entry
        /// with no control type fires at once; otherwise it fires only when ControlCanFire finds
        /// and focuses a matching control in the contents panel.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            Form theForm = sender as Form;
            if (theForm != null)
            {
                try {
                    if (Menus.Hotkeys.ContainsKey ((Shortcut)e.KeyData)) {
                        ShortcutEntry shortcutEntry = Menus.Hotkeys [(Shortcut)e.KeyData];
                        // If the shortcut doesn't care about the control, let it fire
                        //If the shortcut does care about the control type, make sure we've got one selected
                        if (shortcutEntry.ShortcutControlType == null || (shortcutEntry.ShortcutControlType != null && ControlCanFire(shortcutEntry.ShortcutControlType, shortcutEntry.Hotkey, _contentsPanel.Controls)))
                        {
                            // Marking the key handled keeps it from reaching the focused control
                            // once the shortcut has run.
                            e.Handled = true;
                            shortcutEntry.Invoke();
                        }
                    }
                }
                catch (Exception ex) {
                    // Any failure in the lookup or in the shortcut's action is shown to the user
                    // as the full exception text instead of leaving the key handler.
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        void Window_Closed(object sender, EventArgs e)
        {
            // When the form is closed some other way than CloseWindow, Closing is raised here too;
            // the form is already closing, so a cancel only skips unbinding the task.
            if (!_explicitClose && OnClosing()) {
                UnbindFromTask();
            }

            // Detaching the handlers means no further key or close events from this form reach
            // this controller.
            _window.KeyDown -= new KeyEventHandler(Window_KeyDown);
            _window.Closed -= new EventHandler(Window_Closed);
            _menuController.Dispose();

            // Guarded because the form may already be disposed by the time Closed is handled.
            if (!_window.IsDisposed) {
                _window.Dispose();
            }

            if (Closed != null)
            {
                Closed (this, new EventArgs());
            }
        }
            
        /// <summary>
        /// Switches between a borderless maximised window with no control box and a normal sizable
        /// one; leaving full screen resets the size and minimum size to the SetupWindow defaults.
        /// Hiding the form and showing it again makes it reappear with the new border and state.
        /// </summary>
        public void MakeFullScreen(bool yes) {
            _window.FormBorderStyle = yes ? FormBorderStyle.None : FormBorderStyle.Sizable;
            _window.ControlBox = !yes;
            _window.WindowState = yes ? FormWindowState.Maximized : FormWindowState.Normal;
            if(!yes)
            {
                _window.Size = new System.Drawing.Size(1024, 768);
                _window.MinimumSize = new System.Drawing.Size(640, 400);
            }
            _window.Hide();
            _window.Refresh();
            _window.Show();
        }


        private delegate void InvokeDelegate ();
    }
}
