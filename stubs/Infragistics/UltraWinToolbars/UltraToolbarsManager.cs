// Stands in for Infragistics' UltraToolbarsManager, UltraToolbar and UltraToolbarsDockArea: each toolbar is a Windows Forms ToolStrip
// (a MenuStrip for the main menu bar) docked in the dock area, and tool clicks come back as ToolClick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public class UltraToolbar
    {
        private ToolStrip _strip;
        private bool _visible = true;
        private int _dockedRow;
        private int _dockedColumn;

        internal UltraToolbar(UltraToolbarsManager manager, string key)
        {
            ToolbarsManager = manager;
            Key = key;
            Tools = new ToolsCollection(Tool_Added);
            Settings = new ToolbarSettings();
            ShowInToolbarList = true;
        }

        public string Key { get; private set; }
        public UltraToolbarsManager ToolbarsManager { get; private set; }
        public ToolsCollection Tools { get; private set; }
        public ToolbarSettings Settings { get; private set; }

        public bool IsMainMenuBar { get; set; }
        public bool ShowInToolbarList { get; set; }
        public string Text { get; set; }

        public int DockedRow { get { return _dockedRow; } set { _dockedRow = value; ToolbarsManager.OnLayoutChanged(); } }
        public int DockedColumn { get { return _dockedColumn; } set { _dockedColumn = value; ToolbarsManager.OnLayoutChanged(); } }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                if (_strip != null) _strip.Visible = value;
                ToolbarsManager.OnLayoutChanged();
            }
        }

        internal bool HasStrip { get { return _strip != null; } }

        /// <summary>
        /// Created with the first tool, so IsMainMenuBar set before that decides its kind.
        /// </summary>
        internal ToolStrip Strip
        {
            get
            {
                if (_strip == null)
                {
                    _strip = IsMainMenuBar ? new MenuStrip() : new ToolStrip();
                    _strip.Dock = DockStyle.Top;
                    _strip.GripStyle = ToolStripGripStyle.Hidden;
                    _strip.Text = Text;
                    _strip.Visible = _visible;
                    ApplyAppearance();
                    foreach (ToolBase tool in Tools) tool.Place(_strip.Items, IsMainMenuBar);
                    ToolbarsManager.OnLayoutChanged();
                }
                return _strip;
            }
        }

        internal void ApplyAppearance()
        {
            if (_strip == null) return;
            Appearance appearance = Settings.Appearance ?? ToolbarsManager.ToolbarSettings.Appearance;
            if (appearance != null && !appearance.BackColor.IsEmpty) _strip.BackColor = appearance.BackColor;
            if (appearance != null && !appearance.ForeColor.IsEmpty) _strip.ForeColor = appearance.ForeColor;
            int size = !IsMainMenuBar && ToolbarsManager.UseLargeImagesOnToolbar ? 24 : 16;
            _strip.ImageScalingSize = new Size(size, size);
            foreach (ToolBase tool in Tools) tool.Refresh();
        }

        private void Tool_Added(ToolBase tool)
        {
            if (tool.ToolbarsManager == null) tool.ToolbarsManager = ToolbarsManager;
            // A strip created now places every tool, this one included.
            if (_strip == null) Strip.PerformLayout();
            else tool.Place(_strip.Items, IsMainMenuBar);
        }
    }

    public class UltraToolbarsCollection : IEnumerable
    {
        private readonly List<UltraToolbar> _toolbars = new List<UltraToolbar>();
        private readonly UltraToolbarsManager _manager;

        internal UltraToolbarsCollection(UltraToolbarsManager manager) { _manager = manager; }

        public UltraToolbar this[string key] { get { return _toolbars.Find(t => t.Key == key); } }

        /// <summary>
        /// Keys are unique within a manager; a second toolbar with the same key throws.
        /// </summary>
        public UltraToolbar AddToolbar(string key)
        {
            if (this[key] != null) throw new ArgumentException("A toolbar with key '" + key + "' already exists.");
            UltraToolbar toolbar = new UltraToolbar(_manager, key);
            _toolbars.Add(toolbar);
            return toolbar;
        }

        public IEnumerator GetEnumerator() { return _toolbars.GetEnumerator(); }
    }

    public class UltraToolbarsManager : Component
    {
        private bool _useLargeImagesOnToolbar;

        public UltraToolbarsManager()
        {
            Tools = new ToolsCollection(Tool_Added);
            Toolbars = new UltraToolbarsCollection(this);
            ToolbarSettings = new ToolbarSettings();
        }

        public ToolsCollection Tools { get; private set; }
        public UltraToolbarsCollection Toolbars { get; private set; }
        public ToolbarSettings ToolbarSettings { get; private set; }
        /// <summary>
        /// Only stored: the dock area never paints itself with this appearance. In Infragistics, it
        /// sets the dock area's colours.
        /// </summary>
        public Appearance DockAreaAppearance { get; set; }
        /// <summary>
        /// ShowFullMenusDelay, Style, LockToolbars, AlwaysShowFullMenus and MenuAnimationStyle are
        /// only stored and change nothing here. In Infragistics, Style sets the toolbars' look and
        /// LockToolbars keeps users from moving toolbars.
        /// </summary>
        public int ShowFullMenusDelay { get; set; }
        public ToolbarStyle Style { get; set; }
        public bool LockToolbars { get; set; }
        public bool AlwaysShowFullMenus { get; set; }
        public MenuAnimationStyle MenuAnimationStyle { get; set; }
        public Control DockWithinContainer { get; set; }

        public bool UseLargeImagesOnToolbar
        {
            get { return _useLargeImagesOnToolbar; }
            set
            {
                _useLargeImagesOnToolbar = value;
                foreach (UltraToolbar toolbar in Toolbars) toolbar.ApplyAppearance();
                OnLayoutChanged();
            }
        }

        public event ToolClickEventHandler ToolClick;
        public event BeforeToolbarListDropdownEventHandler BeforeToolbarListDropdown;

        internal event EventHandler LayoutChanged;

        internal void OnLayoutChanged()
        {
            if (LayoutChanged != null) LayoutChanged(this, EventArgs.Empty);
        }

        internal void OnToolClick(ToolClickEventArgs e)
        {
            if (ToolClick != null) ToolClick(this, e);
        }

        internal bool OnBeforeToolbarListDropdown()
        {
            BeforeToolbarListDropdownEventArgs e = new BeforeToolbarListDropdownEventArgs();
            if (BeforeToolbarListDropdown != null) BeforeToolbarListDropdown(this, e);
            return !e.Cancel;
        }

        private void Tool_Added(ToolBase tool)
        {
            if (Tools.Count > 1 && Tools[tool.Key] != tool) throw new ArgumentException("A tool with key '" + tool.Key + "' already exists.");
            tool.ToolbarsManager = this;
        }
    }

    /// <summary>
    /// Holds the manager's toolbars stacked by DockedRow (row 0 on top) and sizes itself to them; a right
    /// click offers the toolbar list unless BeforeToolbarListDropdown cancels it.
    /// </summary>
    public class UltraToolbarsDockArea : Control
    {
        private UltraToolbarsManager _manager;
        private readonly HashSet<ToolStrip> _hooked = new HashSet<ToolStrip>();

        public UltraToolbarsDockArea(DockedPosition position)
        {
            // The position argument is ignored, and the area always docks at the top. In
            // Infragistics, the dock area docks at the side its DockedPosition names.
            Dock = DockStyle.Top;
        }

        public UltraToolbarsManager ToolbarsManager
        {
            get { return _manager; }
            set
            {
                if (_manager != null) _manager.LayoutChanged -= Manager_LayoutChanged;
                _manager = value;
                if (_manager != null) _manager.LayoutChanged += Manager_LayoutChanged;
                Relayout();
            }
        }

        private void Manager_LayoutChanged(object sender, EventArgs e)
        {
            Relayout();
        }

        private void Relayout()
        {
            if (IsDisposed) return;
            SuspendLayout();
            Controls.Clear();
            if (_manager != null)
            {
                List<UltraToolbar> toolbars = new List<UltraToolbar>();
                foreach (UltraToolbar toolbar in _manager.Toolbars)
                {
                    if (toolbar.HasStrip) toolbars.Add(toolbar);
                }
                // Docking places the last added control outermost, so the lowest row is added last.
                toolbars.Sort((a, b) => a.DockedRow != b.DockedRow ? b.DockedRow.CompareTo(a.DockedRow) : b.DockedColumn.CompareTo(a.DockedColumn));
                foreach (UltraToolbar toolbar in toolbars)
                {
                    ToolStrip strip = toolbar.Strip;
                    Controls.Add(strip);
                    if (_hooked.Add(strip)) strip.SizeChanged += delegate { UpdateSize(); };
                    Form form = _manager.DockWithinContainer as Form;
                    if (toolbar.IsMainMenuBar && form != null) form.MainMenuStrip = strip as MenuStrip;
                }
            }
            ResumeLayout();
            UpdateSize();
        }

        private void UpdateSize()
        {
            if (_manager == null) return;
            int size = 0;
            foreach (UltraToolbar toolbar in _manager.Toolbars)
            {
                if (toolbar.Visible && toolbar.HasStrip) size += toolbar.Strip.Height;
            }
            Height = size;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right || _manager == null || !_manager.OnBeforeToolbarListDropdown()) return;
            ContextMenuStrip list = new ContextMenuStrip();
            foreach (UltraToolbar toolbar in _manager.Toolbars)
            {
                if (!toolbar.ShowInToolbarList) continue;
                UltraToolbar bar = toolbar;
                ToolStripMenuItem item = new ToolStripMenuItem(bar.Text ?? bar.Key) { Checked = bar.Visible };
                item.Click += delegate { bar.Visible = !bar.Visible; };
                list.Items.Add(item);
            }
            list.Show(this, e.Location);
        }
    }
}
