// Stands in for the Infragistics tool property holders (SharedProps, InstanceProps, AppearancesHolder, ToolbarSettings).
using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public class AppearancesHolder
    {
        private Appearance _appearance;
        internal event EventHandler Changed;

        public Appearance Appearance
        {
            get
            {
                if (_appearance == null) Appearance = new Appearance();
                return _appearance;
            }
            set
            {
                if (_appearance != null) _appearance.Changed -= Appearance_Changed;
                _appearance = value;
                if (_appearance != null) _appearance.Changed += Appearance_Changed;
                Appearance_Changed(this, EventArgs.Empty);
            }
        }

        private void Appearance_Changed(object sender, EventArgs e)
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Properties shared by every instance of a tool; each change repaints the tool.
    /// </summary>
    public class SharedProps
    {
        private readonly ToolBase _tool;
        private string _caption = string.Empty;
        private bool _visible = true;
        private Shortcut _shortcut = Shortcut.None;

        internal SharedProps(ToolBase tool)
        {
            _tool = tool;
            AppearancesSmall = new AppearancesHolder();
            AppearancesLarge = new AppearancesHolder();
            AppearancesSmall.Changed += delegate { _tool.Refresh(); };
            AppearancesLarge.Changed += delegate { _tool.Refresh(); };
            AllowMultipleInstances = true;
        }

        public string Caption { get { return _caption; } set { _caption = value ?? string.Empty; _tool.Refresh(); } }
        public bool Visible { get { return _visible; } set { _visible = value; _tool.Refresh(); } }
        public Shortcut Shortcut { get { return _shortcut; } set { _shortcut = value; _tool.Refresh(); } }
        public bool AllowMultipleInstances { get; set; }
        public int MinWidth { get; set; }

        private int _width;
        public int Width { get { return _width; } set { _width = value; _tool.Refresh(); } }

        public AppearancesHolder AppearancesSmall { get; private set; }
        public AppearancesHolder AppearancesLarge { get; private set; }
    }

    public class InstanceProps
    {
        private readonly ToolBase _tool;
        private bool _isFirstInGroup;

        internal InstanceProps(ToolBase tool) { _tool = tool; }

        public bool IsFirstInGroup { get { return _isFirstInGroup; } set { _isFirstInGroup = value; _tool.Refresh(); } }
    }

    public class ToolbarSettings
    {
        public DefaultableBoolean AllowCustomize { get; set; }
        public DefaultableBoolean AllowDockBottom { get; set; }
        public DefaultableBoolean AllowDockLeft { get; set; }
        public DefaultableBoolean AllowDockRight { get; set; }
        public DefaultableBoolean AllowFloating { get; set; }
        public DefaultableBoolean AllowHiding { get; set; }
        public DefaultableBoolean FillEntireRow { get; set; }
        public GrabHandleStyle GrabHandleStyle { get; set; }
        /// <summary>
        /// These four appearances are plain auto-properties that stay null until assigned, unlike
        /// Infragistics, which creates an Appearance on first get, as AppearancesHolder above does.
        /// </summary>
        public Appearance Appearance { get; set; }
        public Appearance EditAppearance { get; set; }
        public Appearance HotTrackAppearance { get; set; }
        public Appearance PressedAppearance { get; set; }
    }
}
