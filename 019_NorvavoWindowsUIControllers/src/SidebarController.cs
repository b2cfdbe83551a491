/*
 * Builds and runs a Windows Forms navigation sidebar: a header, a shortcut list filtered by the
 * current configuration, an open-windows list, optional link labels, a wait indicator, a side
 * message docked to the bottom, and optionally an HTML5 display. Init must run before the property
 * setters, because Shortcuts, Windows, LinkLabels and the rest write into controls that Init
 * creates. IncludeDynamicDisplay must be set before Init, and Configuration before Shortcuts,
 * because each is read only at that point. Clicks and selections in child controls come back
 * through private handlers, which either invoke a shortcut directly or re-raise one of the public
 * events. Dispose unhooks the dynamic display and tears down the whole control tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Tasks;
using System.Drawing;
using Norvavo.Windows.Styling;

namespace Norvavo.Windows.UI.Controllers
{
    /// <summary>
    /// Keeps references to the child controls it creates, so setters and handlers can reach them
    /// after Init; a host places the control tree by taking the Sidebar property.
    /// </summary>
    public class SidebarController : IDisposable
    {
        /// <summary>
        /// Base heading text; the Windows setter appends the item count, for example "Open Windows
        /// (3)".
        /// </summary>
        private const string OPEN_WINDOWS_LABEL_TEXT = "Open Windows"; 
        /// <summary>
        /// Used as the sidebar body width, the height of the window list, and part of the link
        /// panel's vertical offset, so changing it moves layout as well as width.
        /// </summary>
        protected const int _width = 200;

        /// <summary>
        /// Outermost panel, returned by Sidebar; disposing it in Dispose disposes everything added
        /// beneath it.
        /// </summary>
        private Panel _enclosure;
        private List<ShortcutEntry> _shortcuts;
        private List<ShortcutEntry> _linkLabels;
        private TaskDescription[] _windows;
        private Label _openWindowsLabel = new Label();
        /// <summary>
        /// Each shortcut location's formatted path is compared with this string, and only shortcuts
        /// with a match are listed.
        /// </summary>
        private string _configuration;

        /// <summary>
        /// RetrieveColors, the first step of Init, reassigns this and every other color field from
        /// the appearance theme.
        /// </summary>
        private Color _DefaultBackColor = Color.FromArgb(193, 207, 226);
        private Color _ShortcutBackColor = Color.FromArgb(231, 236, 243);
        private Color _ShortcutHighlightColor = Color.Yellow;
        private Color _ShortcutHighlightColor2 = Color.FromArgb(255, 145, 0);
        private Color _HeaderBackColor = Color.FromArgb(115, 164, 233);
        private Color _HeaderBackColor2 = Color.FromArgb(65, 113, 177);
        private Color _HeaderForeColor = Color.White;
        private Color _BorderColor = Color.FromArgb(124, 124, 124);
        protected Color _DefaultSideMessagePersistentMessageForeColor = System.Drawing.SystemColors.ControlText;
        protected Color _DefaultSideMessagePersistentMessageBackColor = System.Drawing.SystemColors.ControlLight;
        protected Color _DefaultSideMessageHeaderForeColor = System.Drawing.SystemColors.ControlText;
        protected Color _DefaultSideMessageHeaderBackColor = System.Drawing.SystemColors.Control;
        protected Color _DefaultSideMessageHeaderBackColor2 = System.Drawing.SystemColors.ControlDark;
        protected Color _DefaultSideMessageContentForeColor = System.Drawing.SystemColors.ControlText;
        protected Color _DefaultSideMessageContentBackColor = System.Drawing.SystemColors.ControlDark;

        protected GradientPanel _sideBar;
        protected AdvancedListBox _shortcutControl;
        protected AdvancedListBox _windowlistControl;
        protected Panel _linkLabelPanel;
        protected WaitDisplay _waitDisplay;
        protected SideMessage _sideMessage;
        protected WindowController _window;
        protected GenericHtml5Control _dynamicDisplay;
        /// <summary>
        /// Read only inside Init, so changing it afterwards does not add or remove the dynamic
        /// display.
        /// </summary>
        protected bool _includeDynamicDisplay;

        /// <summary>
        /// Raised with this controller as sender; the side message and popup events use the owning
        /// WindowController instead.
        /// </summary>
        public event DataEventHandler WindowSelected;
        public event EventHandler SideMessageMessageDismissed;
        public event EventHandler SideMessageMessageClicked;
        public event EventHandler SideMessagePersistentMessageClicked;
        public event DataEventHandler DynamicDisplayPopup;
        public event EventHandler DynamicDisplayOnInitialized;
        public event BeforeBrowseHandler DynamicDisplayOnBeforeBrowse;
        public event DataEventHandler<string> DynamicDisplayOnBrowserError;
        /// <summary>
        /// Passed to GenericHtml5Control.NewInstance when the dynamic display is created.
        /// </summary>
        public Action<Exception> DynamicDisplayInstantiationException; 

        /// <summary>
        /// Only stores the owning window; no controls exist until Init runs.
        /// </summary>
        public SidebarController(WindowController window)
        {
            _window = window;
        }

        public void Init()
        {
            // Colors must be loaded before any control below is colored.
            RetrieveColors();
            _enclosure = new Panel();
            _enclosure.Dock = DockStyle.Fill;
            // Padding is 5 px on the top, left and bottom, and none on the right.
            _enclosure.DockPadding.All = 5;
            _enclosure.DockPadding.Right = 0;
            _enclosure.BackColor = Controllers.AppearanceManager.Colors["framework.window.background"];

            // A border panel containing the sidebar
            ColoredBorderPanel sidebar_bordered = new ColoredBorderPanel();
            sidebar_bordered.BorderColor = _BorderColor;
            sidebar_bordered.Dock = DockStyle.Fill;
            // The 1 px padding leaves a one-pixel strip of this panel exposed around the docked
            // sidebar body.
            sidebar_bordered.DockPadding.All = 1;

            // The actual body of the sidebar
            _sideBar = new GradientPanel();
            _sideBar.Dock = DockStyle.Fill;
            _sideBar.Width = _width;
            _sideBar.BackColor = _DefaultBackColor;

            // The "Navigation" header on the sidebar
            HeaderPanel navigation_panel = new HeaderPanel();
            // Sizes the header to the font: the measured height of a sample string with tall and
            // descending letters, truncated, plus 6. A height of 13.8 gives 19 px. The Graphics
            // object is released by the using block.
            using (Graphics graphics = navigation_panel.CreateGraphics())
            {
                SizeF size = graphics.MeasureString("AaQq", navigation_panel.Font);
                navigation_panel.Height = (int)size.Height + 6;
            }
            navigation_panel.Dock = DockStyle.Top;
            navigation_panel.Text = "Navigation";
            navigation_panel.Closeable = false;
            navigation_panel.BackColor = _HeaderBackColor;
            navigation_panel.BackColor2 = _HeaderBackColor2;
            navigation_panel.ForeColor = _HeaderForeColor;

            _sideBar.Controls.Add(navigation_panel);
            
            Label navigationPanelBorder = new Label();
            navigationPanelBorder.BorderStyle = BorderStyle.FixedSingle;
            navigationPanelBorder.Width = 1;
            navigationPanelBorder.Dock = DockStyle.Right;

            // Add the "Shortcuts" label
            Label shortcutLabel = new Label();
            shortcutLabel.Text = "Shortcuts";
            shortcutLabel.AutoSize = true;
        
            // Add the "Open Windows" label
            _openWindowsLabel.Text = OPEN_WINDOWS_LABEL_TEXT;
            _openWindowsLabel.AutoSize = true;
            
            // Layout is absolute: the shortcut list sits 20 px below the label at y 35, and the
            // window list sits 20 px below the label at y 265.
            shortcutLabel.Location = new Point(5, 35);
            _openWindowsLabel.Location = new Point(5, 265);

            // Add the shortcuts list        
            ColoredBorderPanel shortcutsBordered = new ColoredBorderPanel();
            shortcutsBordered.BorderColor = _BorderColor;
            shortcutsBordered.DockPadding.All = 1;

            // Add the open windows list
            ColoredBorderPanel windowsBordered = new ColoredBorderPanel();
            windowsBordered.BorderColor = _BorderColor;
            windowsBordered.DockPadding.All = 1;

            // Now add the labels to the sidebar
            _sideBar.Controls.Add(shortcutLabel);
            _sideBar.Controls.Add(_openWindowsLabel);

            // add controls to the shortcut list
            _shortcutControl = new AdvancedListBox();
            _windowlistControl = new AdvancedListBox();
            _shortcutControl.BorderColor = Controller.Instance.GetNamedColor(Colors.ButtonOutline);
            _windowlistControl.BorderColor = Controller.Instance.GetNamedColor(Colors.ButtonOutline);
            shortcutsBordered.Controls.Add(_shortcutControl);
            shortcutsBordered.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;

            // The list starts at y 55 and is 202 px tall, so it ends at 257, 8 px above the "Open
            // Windows" label.
            shortcutsBordered.Location = new Point(5, shortcutLabel.Top + 20);
            shortcutsBordered.Size = new Size(190, 202);
            _shortcutControl.Dock = DockStyle.Fill;

            _sideBar.Controls.Add(shortcutsBordered);
            // Selecting a shortcut invokes it directly; no public event is raised.
            _shortcutControl.ItemSelected += new DataEventHandler(Shortcuts_ItemSelected);
            _shortcutControl.BackColor = _ShortcutBackColor;
            _shortcutControl.HighlightColor = _ShortcutHighlightColor;
            _shortcutControl.HighlightColor2 = _ShortcutHighlightColor2;

           
            windowsBordered.Controls.Add(_windowlistControl);
            windowsBordered.Location = new Point(5, _openWindowsLabel.Top + 20);
            // The window list runs from y 285 to 485, with its height taken from _width.
            windowsBordered.Size = new Size(190, _width);
            windowsBordered.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            _windowlistControl.Dock = DockStyle.Fill;
            _windowlistControl.Font = Controller.Instance.GetTasksFont();
            _sideBar.Controls.Add(windowsBordered);
            _windowlistControl.BackColor = _ShortcutBackColor;
            _windowlistControl.HighlightColor = _ShortcutHighlightColor;
            _windowlistControl.HighlightColor2 = _ShortcutHighlightColor2;
            // Selections here are forwarded to subscribers of WindowSelected.
            _windowlistControl.ItemSelected += new DataEventHandler(Windows_ItemSelected);


            // add the wait display
            _waitDisplay = new WaitDisplay();
            _sideBar.Controls.Add(_waitDisplay);
            // Placed 10 px below the window list, at y 495. FillLinkLabelPanel moves it below the
            // link labels when there are any.
            _waitDisplay.Location = new Point(10, windowsBordered.Top + windowsBordered.Height + 10);
            _waitDisplay.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            _waitDisplay.Size = new Size(180, 10);
            // Hidden until StartWait.
            _waitDisplay.Visible = false;

            // add the SideMessage control
            _sideMessage = new SideMessage();
            _sideBar.Controls.Add(_sideMessage);
            // Docked to the bottom and sized to its content; the top-anchored controls above keep
            // their fixed positions.
            _sideMessage.Dock = DockStyle.Bottom;
            _sideMessage.AutoSize = true;
            _sideMessage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _sideMessage.PersistentMessageBackColor = _DefaultSideMessagePersistentMessageBackColor;
            _sideMessage.PersistentMessageForeColor = _DefaultSideMessagePersistentMessageForeColor;
            _sideMessage.HeaderBackColor = _DefaultSideMessageHeaderBackColor;
            _sideMessage.HeaderForeColor = _DefaultSideMessageHeaderForeColor;
            _sideMessage.HeaderBackColor2 = _DefaultSideMessageHeaderBackColor2;
            _sideMessage.ContentForeColor = _DefaultSideMessageContentForeColor;
            _sideMessage.ContentBackColor = _DefaultSideMessageContentBackColor;

            // add the dynamic display if the flag is enabled
            if (_includeDynamicDisplay)
            {
                // A null result means no display is added and no handlers are attached; Dispose
                // checks for null for the same reason.
                _dynamicDisplay = GenericHtml5Control.NewInstance(DynamicDisplayInstantiationException);
                if (_dynamicDisplay != null)
                {
                    _sideBar.Controls.Add(_dynamicDisplay);

                    _dynamicDisplay.VerticalScroll.Enabled = false;
                    _dynamicDisplay.HorizontalScroll.Enabled = false;
                    _dynamicDisplay.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;


                    // Placed 20 px below the wait display: 495 + 10 + 20 = 525.
                    _dynamicDisplay.Location = new Point(5, _waitDisplay.Top + _waitDisplay.Height + 20);
                    _dynamicDisplay.Size = new Size(190, 112);
                    _dynamicDisplay.OnInitalized += DynamicDisplay_OnInitialized;
                    _dynamicDisplay.PopupClicked += DynamicDisplay_PopupClicked;
                    _dynamicDisplay.BeforeBrowse += DynamicDisplay_OnBeforeBrowse;
                    _dynamicDisplay.OnBrowserError += DynamicDisplay_OnBrowserError;
                }
            } 

            // add the sidebar to the enclosure panel and add the enclosure panel to the window
            sidebar_bordered.Controls.Add(_sideBar);
            _enclosure.Controls.Add(sidebar_bordered);

            // Starts hidden; callers reach it through the SideMessage property to show it.
            _sideMessage.Visible = false;

            _sideMessage.MessageClicked += new EventHandler(SideMessage_MessageClicked);
            _sideMessage.MessageDismissed += new EventHandler(SideMessage_MessageDismissed);
            _sideMessage.PersistentMessageClicked += new EventHandler(SideMessage_PersistentMessageClicked);
        }

        /// <summary>
        /// Standard dispose pattern: managed cleanup, then finalization is suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The four handlers are detached before the display is disposed. _enclosure is disposed
        /// without a null check, so Init must have run first.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_dynamicDisplay != null)
                {
                    _dynamicDisplay.OnInitalized -= DynamicDisplay_OnInitialized;
                    _dynamicDisplay.PopupClicked -= DynamicDisplay_PopupClicked;
                    _dynamicDisplay.BeforeBrowse -= DynamicDisplay_OnBeforeBrowse;
                    _dynamicDisplay.OnBrowserError -= DynamicDisplay_OnBrowserError;
                    _dynamicDisplay.Dispose();
                }
                _enclosure.Dispose();
            }
        }

        /// <summary>
        /// Returns the enclosure rather than the inner sidebar body, and is null before Init.
        /// </summary>
        public Control Sidebar
        {
            get { return _enclosure; }
        }

        public SideMessage SideMessage
        {
            get { return _sideMessage; }
        }

        /// <summary>
        /// Adds only entries with at least one location whose formatted path equals _configuration,
        /// with icons scaled to 16x16. Each added entry also gets a TextChanged subscription that
        /// refreshes its row. Layout is suspended while items are added, and the display is updated
        /// once at the end.
        /// </summary>
        private void FillShortcutList(AdvancedListBox list, List<ShortcutEntry> shortcuts)
        {
            list.SuspendLayout();
            bool shouldAdd;

            foreach (ShortcutEntry entry in shortcuts)
            {
                shouldAdd = false;

                foreach (ShortcutLocation loc in entry.Locations)
                {
                    // Plain string equality, so a null configuration matches only a location whose
                    // formatted path is also null.
                    if (_configuration == loc.GetFormattedPath("{0}", "{0}"))
                    {
                        shouldAdd = true;
                        break;
                    }
                }

                if (shouldAdd)
                {
                    Icon icon = null;
                    if (null != entry.Icon)
                    {
                        // Builds a new 16x16 icon from the entry's icon.
                        icon = new Icon(entry.Icon, 16, 16);
                    }
                    list.AddItem(entry, icon);
                    // Each handler captures its own entry through this local.
                    ShortcutEntry thisEntry = entry;
                    // When the event fires off the list's UI thread, the update is queued with
                    // BeginInvoke and the handler returns at once; otherwise the row is updated
                    // inline.
                    entry.TextChanged += delegate(object sender, EventArgs args) { MethodInvoker method = null; if (list.InvokeRequired) { list.BeginInvoke(method ?? (method = () => { list.UpdateItem(thisEntry); })); return; } list.UpdateItem(thisEntry); };
                }
            }
            list.UpdateDisplay();
            list.ResumeLayout();
        }

        /// <summary>
        /// Setting clears the list, then refills it from the new value; null leaves the list empty.
        /// </summary>
        public List<ShortcutEntry> Shortcuts
        {
            get { return _shortcuts; }
            set
            {
                _shortcuts = value;
                _shortcutControl.ClearItems();
                if (null != value)
                {
                    FillShortcutList(_shortcutControl, _shortcuts);
                }
            }
        }

        /// <summary>
        /// Stacks one centred LinkLabel per entry inside the panel. The whole text is the clickable
        /// link, and the entry is stored in the link's Tag for linkLabel_LinkClicked. Afterwards
        /// the wait display is moved below the panel.
        /// </summary>
        private void FillLinkLabelPanel(Panel _linkLabelPanel, List<ShortcutEntry> _linkLabels)
        {
            LinkLabel linkLabel;
            LinkLabel.Link linkData;
            foreach (ShortcutEntry entry in _linkLabels)
            {
                linkLabel = new LinkLabel();
                linkLabel.LinkColor = Color.FromArgb(255, 76, 76, 76);
                linkLabel.Width = _linkLabelPanel.Width;
                linkLabel.Text = entry.Text;
                linkLabel.TextAlign = ContentAlignment.MiddleCenter;
                linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);
                // The link covers the text from index 0 to its full length.
                linkData = new LinkLabel.Link(0, entry.Text.Length);
                linkData.Tag = entry;
                linkLabel.Links.Add(linkData);

                // 4px margin at the top of each one.
                linkLabel.Location = new Point(0, _linkLabelPanel.Controls.Count * linkLabel.Height + 4);
                _linkLabelPanel.Controls.Add(linkLabel);
                // After three labels of height 23, the panel height is 3*23 + 2*4 = 77.
                _linkLabelPanel.Height = _linkLabelPanel.Controls.Count * linkLabel.Height + (_linkLabelPanel.Controls.Count - 1) * 4;
            }
            // The wait display follows 10 px below the panel's bottom edge.
            _waitDisplay.Location = new Point(10, _linkLabelPanel.Top + _linkLabelPanel.Height + 10);
        }

        /// <summary>
        /// Replaces any previous link panel with a fresh, zero-height one. Its top is at
        /// _openWindowsLabel.Top + 20 + _width, which is 485, the bottom of the window list.
        /// </summary>
        private void InitLinkLabelPanel()
        {
            if (_linkLabelPanel != null)
            {
                _linkLabelPanel.Dispose();
                _sideBar.Controls.Remove(_linkLabelPanel);
            }

            _linkLabelPanel = new Panel();
            _linkLabelPanel.Location = new Point(5, _openWindowsLabel.Top + 20 + _width);
            _linkLabelPanel.Size = new Size(_linkLabelPanel.Width - 20, 0);
            _sideBar.Controls.Add(_linkLabelPanel);
        }

        /// <summary>
        /// Setting always rebuilds the panel, even for null or empty lists, but only fills it when
        /// there is at least one entry; in that case the wait display stays where it was.
        /// </summary>
        public List<ShortcutEntry> LinkLabels
        {
            get { return _linkLabels; }
            set
            {
                _linkLabels = value;
                InitLinkLabelPanel();
                if (null != value && _linkLabels.Count > 0)
                {
                    FillLinkLabelPanel(_linkLabelPanel, _linkLabels);
                }
            }
        }

        /// <summary>
        /// Setting clears and refills the window list. The heading always shows the list control's
        /// ItemCount afterwards, including when the value is null.
        /// </summary>
        public TaskDescription[] Windows
        {
            get { return _windows; }
            set
            {
                _windows = value;
                _windowlistControl.ClearItems();

                if (null != value)
                {
                    _windowlistControl.SuspendLayout();
                    foreach (TaskDescription window in _windows)
                    {
                        _windowlistControl.AddItem(window);
                    }
                    _windowlistControl.UpdateDisplay();
                    _windowlistControl.ResumeLayout();
                }
                _openWindowsLabel.Text = string.Format("{0} ({1})", OPEN_WINDOWS_LABEL_TEXT, Convert.ToString(_windowlistControl.ItemCount));

            }
        }

        /// <summary>
        /// Only read when shortcuts are filled, so a change takes effect on the next Shortcuts
        /// assignment.
        /// </summary>
        public string Configuration
        {
            get { return _configuration; }
            set { _configuration = value; }
        }

        /// <summary>
        /// Write-only; Color.Empty restores the theme's default sidebar color.
        /// </summary>
        public Color BackColor
        {
            set
            {
                if (Color.Empty == value)
                    _sideBar.BackColor = _DefaultBackColor;
                else
                    _sideBar.BackColor = value;
            }
        }

        /// <summary>
        /// The indicator is made visible before it starts.
        /// </summary>
        public void StartWait()
        {
            _waitDisplay.Visible = true;
            _waitDisplay.Start();
        }

        /// <summary>
        /// The indicator is stopped before it is hidden, the reverse of StartWait.
        /// </summary>
        public void StopWait()
        {
            _waitDisplay.Stop();
            _waitDisplay.Visible = false;
        }

        public bool IncludeDynamicDisplay
        {
            get { return _includeDynamicDisplay; }
            set { _includeDynamicDisplay = value; }
        }

        /// <summary>
        /// Reads every themed color by key from AppearanceManager; the keys are fixed strings.
        /// </summary>
        private void RetrieveColors()
        {
            _HeaderBackColor = Controllers.AppearanceManager.Colors["framework.header.backcolor"];
            _HeaderBackColor2 = Controllers.AppearanceManager.Colors["framework.header.backcolor2"];
            _HeaderForeColor = Controllers.AppearanceManager.Colors["framework.header.forecolor"];
            _BorderColor = Controllers.AppearanceManager.Colors["framework.frame.bordercolor"];
            _DefaultBackColor = Controllers.AppearanceManager.Colors["framework.sidebar.backcolor"];
            _ShortcutBackColor = Controllers.AppearanceManager.Colors["framework.sidebar.shortcutlink.backcolor"];
            _ShortcutHighlightColor = Controllers.AppearanceManager.Colors["framework.sidebar.shortcutlink.highlightcolor"];
            _ShortcutHighlightColor2 = Controllers.AppearanceManager.Colors["framework.sidebar.shortcutlink.highlightcolor2"];
            _DefaultSideMessagePersistentMessageForeColor = Controllers.AppearanceManager.Colors["framework.sidemessage.persistentmessage.forecolor"];
            _DefaultSideMessagePersistentMessageBackColor = Controllers.AppearanceManager.Colors["framework.sidemessage.persistentmessage.backcolor"];
            _DefaultSideMessageHeaderForeColor = Controllers.AppearanceManager.Colors["framework.sidemessage.header.forecolor"];
            _DefaultSideMessageHeaderBackColor = Controllers.AppearanceManager.Colors["framework.sidemessage.header.backcolor"];
            _DefaultSideMessageHeaderBackColor2 = Controllers.AppearanceManager.Colors["framework.sidemessage.header.backcolor2"];
            _DefaultSideMessageContentForeColor = Controllers.AppearanceManager.Colors["framework.sidemessage.content.forecolor"];
            _DefaultSideMessageContentBackColor = Controllers.AppearanceManager.Colors["framework.sidemessage.content.backcolor"];

        }

        /// <summary>
        /// Marks the invocation source as "sidebar" before invoking the entry. Link label clicks
        /// invoke their entry without setting InvokedFrom.
        /// </summary>
        private void Shortcuts_ItemSelected(object sender, DataEventArgs args)
        {
            var shortcutEntry = args.Data as ShortcutEntry;
            shortcutEntry.InvokedFrom = "sidebar";
            shortcutEntry.Invoke();
        }

        /// <summary>
        /// Re-raises the selected item wrapped in a new DataEventArgs, with the controller as
        /// sender.
        /// </summary>
        private void Windows_ItemSelected(object sender, DataEventArgs args)
        {
            if (null != WindowSelected)
            {
                WindowSelected(this, new DataEventArgs(args.Data));
            }
        }

        /// <summary>
        /// The Tag was set to the entry in FillLinkLabelPanel.
        /// </summary>
        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ShortcutEntry shortcutEntry = (ShortcutEntry)e.Link.Tag;
            shortcutEntry.Invoke();
        }

        /// <summary>
        /// The three side message handlers drop the original sender and arguments, and raise with
        /// the owning window and EventArgs.Empty.
        /// </summary>
        private void SideMessage_PersistentMessageClicked(object sender, EventArgs e)
        {
            if (null != SideMessagePersistentMessageClicked)
            {
                SideMessagePersistentMessageClicked(_window, EventArgs.Empty);
            }
        }

        private void SideMessage_MessageDismissed(object sender, EventArgs e)
        {
            if (null != SideMessageMessageDismissed)
            {
                SideMessageMessageDismissed(_window, EventArgs.Empty);
            }
        }

        private void SideMessage_MessageClicked(object sender, EventArgs e)
        {
            if (null != SideMessageMessageClicked)
            {
                SideMessageMessageClicked(_window, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The popup data is converted to its string form before being forwarded.
        /// </summary>
        private void DynamicDisplay_PopupClicked(object sender, DataEventArgs e)
        {
            if (null != DynamicDisplayPopup)
            {
                DynamicDisplayPopup(_window, new DataEventArgs(e.Data.ToString()));
            }
        }

        /// <summary>
        /// Unlike the popup handler, this forwards the display's own sender.
        /// </summary>
        private void DynamicDisplay_OnInitialized(object sender, EventArgs e)
        {
            if (null != DynamicDisplayOnInitialized)
            {
                DynamicDisplayOnInitialized(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns the subscriber's answer, or false when nobody subscribes.
        /// </summary>
        private bool DynamicDisplay_OnBeforeBrowse(object sender, IHtml5Request request, Html5NavigationType navigationType, bool isRedirect)
        {
            if (null != DynamicDisplayOnBeforeBrowse)
            {
                return DynamicDisplayOnBeforeBrowse(_window, request, navigationType, isRedirect);
            }
            return false;
        }

        /// <summary>
        /// Forwards the display's sender and the error arguments unchanged.
        /// </summary>
        private void DynamicDisplay_OnBrowserError(object sender, DataEventArgs<string> e)
        {
            if (null != DynamicDisplayOnBrowserError)
            {
                DynamicDisplayOnBrowserError(sender, e);
            }
        }
    }
}
