/*
 * Lays out the visible child controls of a Panel side by side or stacked, with set gaps between
 * controls and to the panel's edges, and can resize the panel to fit. A layout pass runs in
 * InitLayout and in each Refresh, except one raised while Enabled is changing. RefreshControlsList
 * puts the visible children into a SortedList in the chosen order, and ResizeControls sizes
 * buttons and separators and then the panel. The two position methods then set Left and Top. The
 * comparer classes give the order for location sorting, and the enum chooses the sort mode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Collections;


namespace Norvavo.Windows.UI.Controls.Tasks
{
    public class ControlSpacing : Panel
    {
        #region Constants
        private const int HORIZONTAL_BETWEEN_CONTROLS = 10;
        private const int HORIZONTAL_BETWEEN_END_CONTROLS_AND_CONTAINER = 10;
        private const int VERTICAL_BETWEEN_CONTROLS_AND_CONTAINER = 8;

        /// <summary>
        /// Defaults for ButtonWidth and ButtonHeight; ResizeControls uses the width only as a
        /// minimum, widening any button whose text needs more room.
        /// </summary>
        private const int BUTTON_WIDTH = 75;
        private const int BUTTON_HEIGHT = 23;

        private const int SEPARATOR_WIDTH = 2;
        private const int SEPARATOR_HEIGHT = 23;

        /// <summary>
        /// Height counted for any ComboBox in MaxControlHeight instead of its own Height.
        /// </summary>
        private const int COMBOBOX_HEIGHT = 21;

        private const string CATEGORY = "Custom Layout";

        #endregion

        #region Private Variables
        /// <summary>
        /// Setting any of these fields through its property lays nothing out; the change shows at
        /// the next InitLayout or Refresh.
        /// </summary>
        private int _horizontalBetweenControls = HORIZONTAL_BETWEEN_CONTROLS;
        private int _horizontalBetweenLeftControlAndContainer = HORIZONTAL_BETWEEN_END_CONTROLS_AND_CONTAINER;
        private int _horizontalBetweenRightControlAndContainer = HORIZONTAL_BETWEEN_END_CONTROLS_AND_CONTAINER;

        /// <summary>
        /// Starts at the same 10 pixels as the horizontal gap.
        /// </summary>
        private int _verticalBetweenControls = HORIZONTAL_BETWEEN_CONTROLS;
        private int _verticalBetweenTopControlAndContainer = VERTICAL_BETWEEN_CONTROLS_AND_CONTAINER;
        private int _verticalBetweenBottomControlAndContainer = VERTICAL_BETWEEN_CONTROLS_AND_CONTAINER;

        private int _buttonWidth = BUTTON_WIDTH;
        private int _buttonHeight = BUTTON_HEIGHT;

        private int _separatorWidth = SEPARATOR_WIDTH;
        private int _separatorHeight = SEPARATOR_HEIGHT;

        private bool _includeEdgeSpace = true;
        private bool _centerVertically = true;
        private bool _centerHorizontally = true;
        private bool _resizeControl = true;
        private ControlSpacingSortOrder _sortOrder = ControlSpacingSortOrder.ControlLocation;
        private Orientation _orientation = Orientation.Horizontal;

        /// <summary>
        /// Visible children keyed for ordering, rebuilt at the start of every layout pass;
        /// ResizeControls and the two position methods iterate its Values in key order.
        /// </summary>
        private SortedList _controls;
        /// <summary>
        /// True only while OnEnabledChanged runs the base handler, so Refresh can tell a call
        /// coming from there.
        /// </summary>
        private bool _enabledChanging;
        #endregion

        #region Constructors
        public ControlSpacing() { }

        /// <summary>
        /// Only the orientation differs from the parameterless constructor; every spacing and flag
        /// keeps its default.
        /// </summary>
        public ControlSpacing(Orientation orientation)
        {
            _orientation = orientation;
        }
        #endregion

        #region Public Components
        [Description("The amount of horizontal space between each control in the panel.  Only applicable when ControlOrientation is set to Horizontal."),
        System.ComponentModel.Category(CATEGORY)]
        public int HorizontalBetweenControls
        {
            get { return _horizontalBetweenControls; }
            set { _horizontalBetweenControls = value; }
        }

        [System.ComponentModel.Category(CATEGORY),
        Description("The amount of horizontal space between each control in the panel.  Only applicable when ControlOrientation is set to Vertical.")]
        public int VerticalBetweenControls
        {
            get { return _verticalBetweenControls; }
            set { _verticalBetweenControls = value; }
        }

        [System.ComponentModel.Category(CATEGORY),
        Description("The amount of horizontal space between the first control on the left and the leftmost "
             + "edge of the panel.  Only used when IncludeEdgeSpace is true.")]
        public int HorizontalBetweenLeftControlAndContainer
        {
            get { return _horizontalBetweenLeftControlAndContainer; }
            set { _horizontalBetweenLeftControlAndContainer = value; }
        }

        [System.ComponentModel.Category(CATEGORY),
        Description("The amount of horizontal space between the last control on the right and the rightmost "
             + "edge of the panel.  Only used when IncludeEdgeSpace is true.")]
        public int HorizontalBetweenRightControlAndContainer
        {
            get { return _horizontalBetweenRightControlAndContainer; }
            set { _horizontalBetweenRightControlAndContainer = value; }
        }

        [System.ComponentModel.Category(CATEGORY),
        Description("The amount of vertical space between the top of the panel and the largest control "
        + "(in height). If CenterVertically is set to false then this will be the vertical space between "
        + "each control and the top of the panel. Only used when IncludeEdgeSpace is true.")]
        public int VerticalBetweenTopControlAndContainer
        {
            get { return _verticalBetweenTopControlAndContainer; }
            set { _verticalBetweenTopControlAndContainer = value; }
        }

        [System.ComponentModel.Category(CATEGORY),
        Description("The amount of vertical space between the bottom of the panel and the largest control "
        + "(in height). Only used when IncludeEdgeSpace is true.")]
        public int VerticalBetweenBottomControlAndContainer
        {
            get { return _verticalBetweenBottomControlAndContainer; }
            set { _verticalBetweenBottomControlAndContainer = value; }
        }

        [System.ComponentModel.Category(CATEGORY)]
        public int ButtonWidth
        {
            get { return _buttonWidth; }
            set { _buttonWidth = value; }
        }

        [System.ComponentModel.Category(CATEGORY)]
        public int ButtonHeight
        {
            get { return _buttonHeight; }
            set { _buttonHeight = value; }
        }

        [System.ComponentModel.Category(CATEGORY)]
        public int SeparatorWidth
        {
            get { return _separatorWidth; }
            set { _separatorWidth = value; }
        }

        [System.ComponentModel.Category(CATEGORY)]
        public int SeparatorHeight
        {
            get { return _separatorHeight; }
            set { _separatorHeight = value; }
        }

        [System.ComponentModel.Category(CATEGORY)]
        public bool IncludeEdgeSpace
        {
            get { return _includeEdgeSpace; }
            set { _includeEdgeSpace = value; }
        }

        [System.ComponentModel.Category(CATEGORY),
        Description("If true this will center all controls vertically.  Only applicable if ControlOrientation "
        + "is set to Horizontal.")]
        public bool CenterVertically
        {
            get { return _centerVertically; }
            set { _centerVertically = value; }
        }

        [System.ComponentModel.Category(CATEGORY),
        Description("If true this will center all controls horziontally.  Only applicable if ControlOrientation "
        + "is set to Vertical.")]
        public bool CenterHorizontally
        {
            get { return _centerHorizontally; }
            set { _centerHorizontally = value; }
        }

        [System.ComponentModel.Category(CATEGORY)]
        public bool ResizeControl
        {
            // When true, ResizeControls ends by setting this panel's Width and Height to
            // ContainerWidth and ContainerHeight.
            get { return _resizeControl; }
            set { _resizeControl = value; }
        }

        [System.ComponentModel.Category(CATEGORY)]
        public ControlSpacingSortOrder ControlSortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }

        [System.ComponentModel.Category(CATEGORY),
        Description("Determines the layout of the controls in the Control Spacing object.  If set to horizontal "
            + "all controls will be side by side.  If set to vertical all controls with be on top of one another.")]
        public Orientation ControlOrientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }
        #endregion

        #region Private Components
        /// <summary>
        /// Width that fits the children: the edge gaps if enabled, plus either all child widths and
        /// the gaps between them (Horizontal) or the widest child (Vertical). With defaults and
        /// three children 75, 2 and 75 wide in a row, it is 10 + 10 + 2 × 10 + 152 = 192.
        /// </summary>
        private int ContainerWidth
        {
            get
            {
                int width = 0;

                if (_includeEdgeSpace)
                {
                    width += (_horizontalBetweenLeftControlAndContainer + _horizontalBetweenRightControlAndContainer);
                }

                if (_orientation == Orientation.Horizontal)
                {
                    width += (_horizontalBetweenControls * (this.Controls.Count - 1));

                    foreach (Control control in this.Controls)
                    {
                        width += control.Width;
                    }
                }
                else
                {
                    width += MaxControlWidth;
                }

                return width;
            }
        }

        /// <summary>
        /// Computed like ContainerWidth on the other axis: with defaults, a row whose tallest child
        /// is a 23-pixel button gives 8 + 8 + 23 = 39, while a column sums child heights and the
        /// gaps between them.
        /// </summary>
        private int ContainerHeight
        {
            get
            {
                int height = 0;

                if (_includeEdgeSpace)
                {
                    height += (_verticalBetweenTopControlAndContainer + _verticalBetweenBottomControlAndContainer);
                }

                if (_orientation == Orientation.Horizontal)
                {
                    height += MaxControlHeight;
                }
                else
                {
                    height += (_verticalBetweenControls * (this.Controls.Count - 1));

                    foreach (Control control in this.Controls)
                    {
                        height += control.Height;
                    }
                }

                return height;
            }
        }

        /// <summary>
        /// Tallest child, with each ComboBox counted at COMBOBOX_HEIGHT; 0 when the panel has no
        /// children.
        /// </summary>
        private int MaxControlHeight
        {
            get
            {
                int height = 0;
                int mHeight;
                foreach (Control control in this.Controls)
                {
                    if (control is ComboBox)
                    {
                        mHeight = COMBOBOX_HEIGHT;

                    }
                    else
                    {
                        mHeight = control.Height;
                    }

                    if (mHeight > height)
                    {
                        height = mHeight;
                    }
                }

                return height;
            }
        }

        /// <summary>
        /// Widest child by its current Width; 0 when the panel has no children.
        /// </summary>
        private int MaxControlWidth
        {
            get
            {
                int width = 0;
                foreach (Control control in this.Controls)
                {
                    if (control.Width > width)
                    {
                        width = control.Width;
                    }
                }

                return width;
            }
        }

        #endregion

        #region Initial Layout Calls
        /// <summary>
        /// Lays out once when the panel is added to a container, so designer positions are
        /// rearranged without an explicit Refresh.
        /// </summary>
        protected override void InitLayout()
        {
            base.InitLayout();

            this.RefreshLayout();
        }

        /// <summary>
        /// The base Refresh repaints; the layout pass follows unless the call comes from inside
        /// OnEnabledChanged.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();

            if (!_enabledChanging)
                this.RefreshLayout();
        }

        /// <summary>
        /// Mono's OnEnabledChanged calls Refresh (at every dialog, which disables the window and
        /// enables it again): it only repaints, as under .NET, and leaves controls placed by hand
        /// where they are (Find Task's filters and buttons).
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // The finally resets the flag even if a handler throws; otherwise every later Refresh
            // would skip the layout pass.
            _enabledChanging = true;
            try
            {
                base.OnEnabledChanged(e);
            }
            finally
            {
                _enabledChanging = false;
            }
        }
        #endregion

        #region Control Layout Refresh
        /// <summary>
        /// The order matters: the list must exist before anything iterates it, and sizes must be
        /// final before positions, since each Left in a row adds the previous control's new Width.
        /// </summary>
        private void RefreshLayout()
        {
            RefreshControlsList();
            ResizeControls();
            RefreshHorizontalLayout();
            RefreshVerticalLayout();
        }

        private void RefreshControlsList()
        {

            // Location sorting uses a comparer on the controls themselves that matches the
            // orientation, so the order follows the current Left in a row or Top in a column; the
            // other modes use keys compared by the default comparer.
            if (_sortOrder == ControlSpacingSortOrder.ControlLocation)
            {
                if (_orientation == Orientation.Horizontal)
                {
                    _controls = new SortedList(new ControlComparerHorizontal());
                }
                else
                {
                    _controls = new SortedList(new ControlComparerVertical());
                }
            }
            else
            {
                _controls = new SortedList();
            }

            // Counter that gives each visible control a distinct key in the None, ControlName and
            // ParametersThenButtons modes, since SortedList.Add throws on a duplicate key.
            int secondaryOrder = 0;

            foreach (Control c in this.Controls)
            {

                // Hidden children get no key, so they are neither resized nor moved.
                if (c.Visible)
                {
                    switch (_sortOrder)
                    {
                        case ControlSpacingSortOrder.ControlLocation:
                            // Sorting by location keys on the control itself. Two controls at the
                            // same Left or Top with the same Name are ordered by child index.
                            _controls.Add(c, c);
                            break;
                        case ControlSpacingSortOrder.ControlName:
                            // Controls with the same Name keep the order of the Controls
                            // collection, as the running counter makes every key unique.
                            _controls.Add(Tuple.Create(c.Name, secondaryOrder++), c);
                            break;
                        case ControlSpacingSortOrder.None:
                            // Keys 0, 1, 2 and so on keep the order of the Controls collection.
                            _controls.Add(secondaryOrder++, c);
                            break;
                        case ControlSpacingSortOrder.ParametersThenButtons:
                            // As None, with the buttons' keys past every other control's.
                            _controls.Add((c is ButtonBase ? int.MaxValue / 2 : 0) + secondaryOrder++, c);
                            break;
                    }
                }
            }

        }

        /// <summary>
        /// Sets Left only. In a row, each control starts where the previous one ended plus the gap;
        /// in a column, each is centred within the widest child's width or aligned to the left edge
        /// gap. With maxWidth 100, a 75-wide control and left 10, centring gives (100 - 75) / 2 +
        /// 10 = 22 by integer division.
        /// </summary>
        private void RefreshHorizontalLayout()
        {
            int left = _includeEdgeSpace ? _horizontalBetweenLeftControlAndContainer : 0;

            int maxWidth;
            foreach (Control control in _controls.Values)
            {
                if (_orientation == Orientation.Horizontal)
                {
                    control.Left = left;
                    left += control.Width + _horizontalBetweenControls;
                }
                else
                {
                    maxWidth = this.MaxControlWidth;

                    if (_centerHorizontally)
                    {
                        control.Left = (maxWidth - control.Width) / 2 + left;
                    }
                    else
                    {
                        control.Left = left;
                    }
                }
            }


        }

        /// <summary>
        /// Sets Top only, mirroring RefreshHorizontalLayout: in a row, each control is centred on
        /// the tallest child or aligned at the top gap, and in a column, controls stack with the
        /// vertical gap. A 21-high ComboBox beside a 23-high button with top 8 gets (23 - 21) / 2 +
        /// 8 = 9.
        /// </summary>
        private void RefreshVerticalLayout()
        {
            int top = _includeEdgeSpace ? _verticalBetweenTopControlAndContainer : 0;

            int maxHeight;
            foreach (Control control in _controls.Values)
            {
                if (_orientation == Orientation.Horizontal)
                {
                    maxHeight = MaxControlHeight;

                    if (_centerVertically)
                    {
                        control.Top = (maxHeight - control.Height) / 2 + top;
                    }
                    else
                    {
                        control.Top = top;
                    }
                }
                else
                {
                    control.Top = top;
                    top += control.Height + _verticalBetweenControls;
                }
            }
        }

        /// <summary>
        /// Only Button and Separator children are resized; other controls keep their size.
        /// </summary>
        private void ResizeControls()
        {
            int width;

            foreach (Control control in _controls.Values)
            {
                if (control is Button)
                {
                    width = _buttonWidth;
                    using (var graphics = control.CreateGraphics())
                    {
                        var sizeHolder = graphics.MeasureString(control.Text, control.Font);
                        // Width is the measured text width rounded up plus 12 pixels, never less
                        // than ButtonWidth: text measuring 90.3 gives 91 + 12 = 103, while text
                        // measuring 40 gives 52, raised to 75 by default.
                        width = (int)Math.Ceiling(sizeHolder.Width) + 12;
                        if (width < _buttonWidth) width = _buttonWidth;
                    }

                    control.Width = width;
                    control.Height = _buttonHeight;
                }
                else if (control is Separator)
                {
                    control.Width = _separatorWidth;
                    control.Height = _separatorHeight;
                }
            }

            // The panel is sized after its children, so ContainerWidth and ContainerHeight see the
            // new button and separator sizes.
            if (_resizeControl)
            {
                this.Width = this.ContainerWidth;
                this.Height = this.ContainerHeight;
            }
        }
        #endregion
    }

    #region Custom Enums
    /// <summary>
    /// Chooses the key RefreshControlsList uses to order visible children.
    /// </summary>
    public enum ControlSpacingSortOrder
    {
        ControlLocation,
        ControlName,
        None,
        /// <summary>The other controls in the order they were added, then the buttons.</summary>
        ParametersThenButtons,
        /// <summary>
        /// Alias with the same value as ControlName, so it takes the ControlName branch.
        /// </summary>
        Alphabetize = ControlName
    }
    #endregion

    #region Custom Comparer Classes
    /// <summary>
    /// Orders controls by Left, then by Name, then by child index when both share a parent, so two
    /// distinct children of one panel never compare equal as SortedList keys.
    /// </summary>
    public class ControlComparerHorizontal : IComparer
    {
        int IComparer.Compare(object x, object y)
        {
            Control c1 = (Control)x;
            Control c2 = (Control)y;

            if (c1.Left < c2.Left)
            {
                return -1;
            }
            else if (c1.Left > c2.Left)
            {
                return 1;
            }
            else
            {
                int result = string.Compare(c1.Name, c2.Name);
                if (result == 0 && c1.Parent != null && c1.Parent == c2.Parent)
                    result = c1.Parent.Controls.GetChildIndex(c1).CompareTo(c2.Parent.Controls.GetChildIndex(c2));
                return result;
            }
        }
    }

    /// <summary>
    /// Same ordering as ControlComparerHorizontal with Top in place of Left, used for column
    /// layouts.
    /// </summary>
    public class ControlComparerVertical : IComparer
    {
        int IComparer.Compare(Object x, Object y)
        {
            Control c1 = (Control)x;
            Control c2 = (Control)y;

            if (c1.Top < c2.Top)
            {
                return -1;
            }
            else if (c1.Top > c2.Top)
            {
                return 1;
            }
            else
            {
                int result = string.Compare(c1.Name, c2.Name);
                if (result == 0 && c1.Parent != null && c1.Parent == c2.Parent)
                    result = c1.Parent.Controls.GetChildIndex(c1).CompareTo(c2.Parent.Controls.GetChildIndex(c2));
                return result;
            }
        }
    }
    #endregion

}
