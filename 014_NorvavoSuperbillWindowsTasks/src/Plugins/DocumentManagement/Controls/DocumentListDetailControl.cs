using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
    /// <summary>
    /// A record's documents in a grid, with the buttons DocumentManagementControl handles: open
    /// (Edit), save a copy, information, and, in edit mode, add, attach an existing one, scan
    /// and remove.
    /// </summary>
    public class DocumentListDetailControl : UserControl
    {
        public readonly PagingGrid Grid = new PagingGrid();
        public readonly Button Add = NewButton("Add...");
        public readonly Button BrowseExisting = NewButton("Existing...");
        public readonly Button Scan = NewButton("Scan...");
        public readonly Button Edit = NewButton("Open");
        public readonly Button Save = NewButton("Save As...");
        public readonly Button Info = NewButton("Info");
        public readonly Button Remove = NewButton("Remove");
        private bool _editMode;

        public DocumentListDetailControl()
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.AutoSize = true;
            buttons.Controls.AddRange(new Control[] { Add, BrowseExisting, Scan, Edit, Save, Info, Remove });
            Grid.Dock = DockStyle.Fill;
            Controls.Add(Grid);
            Controls.Add(buttons);
            EditMode = false;
        }

        public object DataSource
        {
            get { return Grid.DataSource; }
            set { Grid.DataSource = value; }
        }

        /// <summary>
        /// Follows the grid's current document; null before a list is set.
        /// </summary>
        public CurrencyManager BindingManager
        {
            get { return DataSource == null ? null : (CurrencyManager)Grid.BindingContext[DataSource]; }
        }

        /// <summary>
        /// Whether documents can be added and removed here.
        /// </summary>
        public bool EditMode
        {
            get { return _editMode; }
            set
            {
                _editMode = value;
                Add.Visible = value;
                BrowseExisting.Visible = value;
                Scan.Visible = value;
                Remove.Visible = value;
            }
        }

        private static Button NewButton(string text)
        {
            Button button = new Button();
            button.Text = text;
            button.AutoSize = true;
            return button;
        }
    }
}
