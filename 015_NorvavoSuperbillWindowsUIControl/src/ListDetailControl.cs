using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// How a ListDetailControl shows its items: LIST shows them as the rows of its grid.
    /// </summary>
    public enum ListMode
    {
        LIST
    }

    /// <summary>
    /// A list of items (a PagingGrid) with Add, Edit and Remove buttons on its right. The owner
    /// handles the buttons' clicks; UpdateUI enables Edit and Remove while a row is current and
    /// Add and Remove only when the list is not ReadOnly, then raises ButtonsUpdated.
    /// </summary>
    public class ListDetailControl : UserControl
    {
        protected const int ButtonWidth = 100;
        protected const int ButtonSpacing = 6;

        private readonly PagingGrid _grid = new PagingGrid();
        private readonly Button _add = new Button();
        private readonly Button _edit = new Button();
        private readonly Button _remove = new Button();
        private readonly Button _syncWithEHR = new Button();
        private CurrencyManager _manager;
        private bool _readOnly;
        private int _nextButtonTop;

        public event EventHandler ButtonsUpdated;

        public ListDetailControl(string itemName)
            : this(itemName, ListMode.LIST)
        {
        }

        public ListDetailControl(string itemName, ListMode mode)
        {
            Text = itemName;
            // Wide enough for the parts its users place: EligibilityCheckViewer's 530-wide grid with
            // its buttons at Left 545, where AddButton puts them.
            Size = new Size(651, 160);
            _grid.Location = new Point(0, 0);
            _grid.Size = new Size(Width - ButtonWidth - 2 * ButtonSpacing, Height);
            _grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Its lists are not paged, so the grid shows no pager (whose count only a browser sets).
            _grid.PagerVisible = false;
            Controls.Add(_grid);

            AddButton(_add, "&Add...");
            AddButton(_edit, "&Edit...");
            AddButton(_remove, "&Remove");
            AddButton(_syncWithEHR, "&Sync with EHR");
            _syncWithEHR.Visible = false;
            UpdateUI();
        }

        public PagingGrid Grid
        {
            get { return _grid; }
        }

        public Button Add
        {
            get { return _add; }
        }

        public Button Edit
        {
            get { return _edit; }
        }

        public Button Remove
        {
            get { return _remove; }
        }

        public Button SyncWithEHR
        {
            get { return _syncWithEHR; }
        }

        public bool ShowSyncWithEHR
        {
            get { return _syncWithEHR.Visible; }
            set { _syncWithEHR.Visible = value; }
        }

        public object DataSource
        {
            get { return _grid.DataSource; }
            set
            {
                _grid.DataSource = value;
                WatchPosition();
            }
        }

        /// <summary>
        /// The currency manager of the list bound to the grid; null while no list is bound.
        /// </summary>
        public CurrencyManager BindingManager
        {
            get { return _grid.DataSource == null ? null : BindingContext[_grid.DataSource] as CurrencyManager; }
        }

        public virtual bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; UpdateUI(); }
        }

        /// <summary>
        /// Enables the buttons for the current row and the ReadOnly state, then raises ButtonsUpdated.
        /// </summary>
        public virtual void UpdateUI()
        {
            bool hasRow = BindingManager != null && BindingManager.Position >= 0 && BindingManager.Count > 0;
            _add.Enabled = !_readOnly;
            _edit.Enabled = hasRow;
            _remove.Enabled = hasRow && !_readOnly;
            _syncWithEHR.Enabled = !_readOnly;
            if (ButtonsUpdated != null)
                ButtonsUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Puts the button below the ones already in the right-hand column.
        /// </summary>
        protected void AddButton(Button button, string text)
        {
            button.Text = text;
            button.Size = new Size(ButtonWidth, 23);
            button.Location = new Point(Width - ButtonWidth - ButtonSpacing, _nextButtonTop);
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _nextButtonTop += button.Height + ButtonSpacing;
            Controls.Add(button);
        }

        /// <summary>
        /// A new binding context has a current row to follow only once a list is bound.
        /// </summary>
        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);
            if (DataSource != null)
                WatchPosition();
        }

        /// <summary>
        /// Follows the current row of the list in this control's binding context.
        /// </summary>
        private void WatchPosition()
        {
            if (_manager != null)
                _manager.PositionChanged -= Manager_PositionChanged;
            _manager = BindingManager as CurrencyManager;
            if (_manager != null)
                _manager.PositionChanged += Manager_PositionChanged;
            UpdateUI();
        }

        private void Manager_PositionChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }
    }

    /// <summary>
    /// A ListDetailControl whose items keep an order: MoveUp and MoveDown (handled by the owner)
    /// are enabled when the current row can move that way.
    /// </summary>
    public class OrderableListDetailControl : ListDetailControl
    {
        private Button _moveUp;
        private Button _moveDown;

        public OrderableListDetailControl(string itemName)
            : base(itemName)
        {
            _moveUp = new Button();
            _moveDown = new Button();
            AddButton(_moveUp, "Move &Up");
            AddButton(_moveDown, "Move &Down");
            UpdateUI();
        }

        public Button MoveUp
        {
            get { return _moveUp; }
        }

        public Button MoveDown
        {
            get { return _moveDown; }
        }

        public override void UpdateUI()
        {
            // The base constructor runs this before the move buttons exist.
            if (_moveUp != null)
            {
                BindingManagerBase manager = BindingManager;
                int position = manager == null ? -1 : manager.Position;
                _moveUp.Enabled = !ReadOnly && position > 0;
                _moveDown.Enabled = !ReadOnly && position >= 0 && position < manager.Count - 1;
            }
            base.UpdateUI();
        }
    }
}
