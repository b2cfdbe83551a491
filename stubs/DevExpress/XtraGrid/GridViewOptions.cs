// Stand-in for the DevExpress.XtraGrid view option groups and appearances: settings a grid view
// keeps; the ones the Windows Forms grid here can show (editable, new-row line, indicator, row
// colours) are applied to it.
using System;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum NewItemRowPosition
    {
        None,
        Top,
        Bottom
    }

    public class GridOptionsView
    {
        private NewItemRowPosition _newItemRowPosition;
        private bool _showIndicator = true;

        internal event EventHandler Changed;

        public NewItemRowPosition NewItemRowPosition
        {
            get { return _newItemRowPosition; }
            set { _newItemRowPosition = value; OnChanged(); }
        }

        public bool ShowIndicator
        {
            get { return _showIndicator; }
            set { _showIndicator = value; OnChanged(); }
        }

        public bool ShowFooter { get; set; }

        /// <summary>
        /// ShowGroupPanel starts false here, whereas DevExpress shows the group panel by default.
        /// </summary>
        public bool ShowGroupPanel { get; set; }

        public bool EnableAppearanceEvenRow { get; set; }

        public bool EnableAppearanceOddRow { get; set; }

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }

    public class GridOptionsBehavior
    {
        private bool _editable = true;

        internal event EventHandler Changed;

        public bool Editable
        {
            get { return _editable; }
            set
            {
                _editable = value;
                if (Changed != null)
                    Changed(this, EventArgs.Empty);
            }
        }
    }

    public class GridOptionsCustomization
    {
        /// <summary>
        /// AllowFilter, AllowGroup and AllowSort start false here, whereas in DevExpress all three
        /// default to true.
        /// </summary>
        public bool AllowFilter { get; set; }

        public bool AllowGroup { get; set; }

        public bool AllowSort { get; set; }
    }

    public class GridOptionsNavigation
    {
        public bool EnterMoveNextColumn { get; set; }

        public bool AutoFocusNewRow { get; set; }
    }

    public class GridOptionsMenu
    {
        /// <summary>
        /// Both menu switches start false here, whereas DevExpress enables the column and footer
        /// menus by default.
        /// </summary>
        public bool EnableColumnMenu { get; set; }

        public bool EnableFooterMenu { get; set; }
    }

    public class GridOptionsHint
    {
        public bool ShowCellHints { get; set; }
    }

    public class GridOptionsLayout
    {
        public string LayoutVersion { get; set; }

        public bool StoreVisualOptions { get; set; }
    }

    public class GridViewAppearances
    {
        public GridViewAppearances()
        {
            ColumnFilterButton = new AppearanceObject();
            ColumnFilterButtonActive = new AppearanceObject();
            Empty = new AppearanceObject();
            EvenRow = new AppearanceObject();
            FilterCloseButton = new AppearanceObject();
            FilterPanel = new AppearanceObject();
            FixedLine = new AppearanceObject();
            FocusedCell = new AppearanceObject();
            FocusedRow = new AppearanceObject();
            FooterPanel = new AppearanceObject();
            GroupButton = new AppearanceObject();
            GroupFooter = new AppearanceObject();
            GroupPanel = new AppearanceObject();
            GroupRow = new AppearanceObject();
            HeaderPanel = new AppearanceObject();
            HideSelectionRow = new AppearanceObject();
            HorzLine = new AppearanceObject();
            OddRow = new AppearanceObject();
            Preview = new AppearanceObject();
            Row = new AppearanceObject();
            RowSeparator = new AppearanceObject();
            SelectedRow = new AppearanceObject();
            VertLine = new AppearanceObject();
        }

        public AppearanceObject ColumnFilterButton { get; private set; }
        public AppearanceObject ColumnFilterButtonActive { get; private set; }
        public AppearanceObject Empty { get; private set; }
        public AppearanceObject EvenRow { get; private set; }
        public AppearanceObject FilterCloseButton { get; private set; }
        public AppearanceObject FilterPanel { get; private set; }
        public AppearanceObject FixedLine { get; private set; }
        public AppearanceObject FocusedCell { get; private set; }
        public AppearanceObject FocusedRow { get; private set; }
        public AppearanceObject FooterPanel { get; private set; }
        public AppearanceObject GroupButton { get; private set; }
        public AppearanceObject GroupFooter { get; private set; }
        public AppearanceObject GroupPanel { get; private set; }
        public AppearanceObject GroupRow { get; private set; }
        public AppearanceObject HeaderPanel { get; private set; }
        public AppearanceObject HideSelectionRow { get; private set; }
        public AppearanceObject HorzLine { get; private set; }
        public AppearanceObject OddRow { get; private set; }
        public AppearanceObject Preview { get; private set; }
        public AppearanceObject Row { get; private set; }
        public AppearanceObject RowSeparator { get; private set; }
        public AppearanceObject SelectedRow { get; private set; }
        public AppearanceObject VertLine { get; private set; }
    }
}
