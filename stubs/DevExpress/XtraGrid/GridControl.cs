// Stand-in for DevExpress.XtraGrid.GridControl: a control holding its data source and main view,
// showing the view in a Windows Forms DataGridView bound to that source.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Handler;

namespace DevExpress.XtraGrid
{
    public class ViewCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views)
        {
            foreach (BaseView view in views)
                Add(view);
        }
    }

    public class NavigatorButton
    {
        public bool Visible { get; set; }
    }

    public class NavigatorButtons
    {
        private readonly NavigatorButton _first = new NavigatorButton();

        public NavigatorButton First
        {
            get { return _first; }
        }
    }

    /// <summary>
    /// A plain object here, so it is never shown, whereas the DevExpress embedded navigator is a
    /// control at the grid's bottom edge.
    /// </summary>
    public class ControlNavigator
    {
        private readonly NavigatorButtons _buttons = new NavigatorButtons();

        public NavigatorButtons Buttons
        {
            get { return _buttons; }
        }

        public string Name { get; set; }
    }

    public class GridControl : Control, ISupportInitialize
    {
        /// <summary>
        /// The handle of the row being added at the grid's new-item line.
        /// </summary>
        public const int NewItemRowHandle = -2;

        internal const int InvalidRowHandle = int.MinValue;

        private readonly GridDataGrid _grid;
        private readonly ViewCollection _viewCollection = new ViewCollection();
        private readonly RepositoryItemCollection _repositoryItems = new RepositoryItemCollection();
        private readonly ControlNavigator _embeddedNavigator = new ControlNavigator();
        private readonly UserLookAndFeel _lookAndFeel = new UserLookAndFeel();
        private BaseView _mainView;
        private object _dataSource;

        public GridControl()
        {
            _grid = new GridDataGrid(this);
            _grid.Dock = DockStyle.Fill;
            Controls.Add(_grid);
        }

        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                _grid.Bind();
            }
        }

        public BaseView MainView
        {
            get { return _mainView; }
            set
            {
                _mainView = value;
                if (value != null)
                {
                    if (!_viewCollection.Contains(value))
                        _viewCollection.Add(value);
                    value.GridControl = this;
                }
                _grid.BuildColumns();
            }
        }

        public ViewCollection ViewCollection
        {
            get { return _viewCollection; }
        }

        public RepositoryItemCollection RepositoryItems
        {
            get { return _repositoryItems; }
        }

        public PersistentRepository ExternalRepository { get; set; }

        public ToolTipController ToolTipController { get; set; }

        public ControlNavigator EmbeddedNavigator
        {
            get { return _embeddedNavigator; }
        }

        public UserLookAndFeel LookAndFeel
        {
            get { return _lookAndFeel; }
        }

        /// <summary>
        /// Raised for a key pressed in an open cell editor.
        /// </summary>
        public event KeyEventHandler EditorKeyDown;

        /// <summary>
        /// Raised for a key the grid is about to handle; a handler that sets Handled keeps it from the grid.
        /// </summary>
        public event KeyEventHandler ProcessGridKey;

        internal GridDataGrid Grid
        {
            get { return _grid; }
        }

        internal GridView View
        {
            get { return _mainView as GridView; }
        }

        /// <summary>
        /// Does nothing here, so DataSource and MainView rebuild the columns as soon as they are
        /// set, while DevExpress holds that work back until EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
            _grid.BuildColumns();
        }

        internal void OnEditorKeyDown(KeyEventArgs e)
        {
            if (EditorKeyDown != null)
                EditorKeyDown(this, e);
        }

        internal void OnProcessGridKey(KeyEventArgs e)
        {
            if (ProcessGridKey != null)
                ProcessGridKey(this, e);
        }
    }
}
