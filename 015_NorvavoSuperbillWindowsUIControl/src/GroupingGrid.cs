using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// A GridBasic that lists its rows under groups: the groups element names the field whose value
    /// is each row's group (its first child with a field attribute), and a leading column shows the
    /// group's value on the first row of each group. The rows are expected sorted by that field.
    /// A right click raises RightMouseDown with a GroupManagerRow as sender when it hits the group
    /// column of a group's first row, an Xceed.Grid.DataRow for any other row, and the grid itself
    /// elsewhere. Enumerating the grid gives its columns as field / ColumnData entries.
    /// </summary>
    public class GroupingGrid : GridBasic, IEnumerable
    {
        private const string GroupColumnName = "\u0001group";

        private readonly Label _message = new Label();
        private XmlElement _groups;
        private string _groupField = string.Empty;

        public event MouseEventHandler RightMouseDown;

        public GroupingGrid()
        {
            _message.Dock = DockStyle.Top;
            _message.AutoSize = false;
            _message.Height = 24;
            _message.TextAlign = ContentAlignment.MiddleCenter;
            _message.Visible = false;
            Controls.Add(_message);
            InnerGrid.CellFormatting += Grid_CellFormatting;
            InnerGrid.CellMouseDown += Grid_CellMouseDown;
        }

        public XmlElement Groups
        {
            get { return _groups; }
            set
            {
                _groups = value;
                _groupField = string.Empty;
                if (value != null)
                {
                    foreach (XmlNode node in value.ChildNodes)
                    {
                        XmlElement element = node as XmlElement;
                        if (element != null && element.GetAttribute("field").Length > 0)
                        {
                            _groupField = element.GetAttribute("field");
                            break;
                        }
                    }
                }
                OnColumnsBuilt();
            }
        }

        /// <summary>
        /// Shown above the rows while it holds text, e.g. when the list is empty.
        /// </summary>
        public string GridMessage
        {
            get { return _message.Text; }
            set
            {
                _message.Text = value;
                _message.Visible = !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Points the grid at another list without touching its columns and groups.
        /// </summary>
        public object DataSourceOnly
        {
            set { DataSource = value; }
        }

        public DataGridLineStyle GrildLineStyle
        {
            get { return GridLineStyle; }
            set { GridLineStyle = value; }
        }

        public IEnumerator GetEnumerator()
        {
            OrderedDictionary columns = new OrderedDictionary();
            foreach (DataGridViewColumn column in InnerGrid.Columns)
            {
                ColumnData data = GetColumn(column.Name);
                if (data != null)
                    columns[data.Field] = data;
            }
            return columns.GetEnumerator();
        }

        protected override void OnColumnsBuilt()
        {
            base.OnColumnsBuilt();
            if (InnerGrid.Columns.Contains(GroupColumnName))
                InnerGrid.Columns.Remove(GroupColumnName);
            if (_groupField.Length == 0)
                return;
            DataGridViewTextBoxColumn groupColumn = new DataGridViewTextBoxColumn();
            groupColumn.Name = GroupColumnName;
            groupColumn.HeaderText = string.Empty;
            groupColumn.ReadOnly = true;
            groupColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            groupColumn.DefaultCellStyle.Font = new Font(InnerGrid.Font, FontStyle.Bold);
            groupColumn.Width = 120;
            InnerGrid.Columns.Insert(0, groupColumn);
        }

        /// <summary>The group value of the row, or null when there are no groups.</summary>
        private object GroupKey(int rowIndex)
        {
            DataRowView row = InnerGrid.Rows[rowIndex].DataBoundItem as DataRowView;
            if (row == null || _groupField.Length == 0 || !row.DataView.Table.Columns.Contains(_groupField))
                return null;
            return row[_groupField];
        }

        private bool StartsGroup(int rowIndex)
        {
            return rowIndex == 0 || !Equals(GroupKey(rowIndex), GroupKey(rowIndex - 1));
        }

        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || InnerGrid.Columns[e.ColumnIndex].Name != GroupColumnName)
                return;
            e.Value = StartsGroup(e.RowIndex) ? string.Format("{0}", GroupKey(e.RowIndex)) : string.Empty;
            e.FormattingApplied = true;
        }

        private void Grid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || RightMouseDown == null)
                return;
            object hit = this;
            if (e.RowIndex >= 0)
            {
                SelectedIndex = e.RowIndex;
                Xceed.Grid.Group group = new Xceed.Grid.Group(GroupKey(e.RowIndex));
                if (e.ColumnIndex >= 0 && InnerGrid.Columns[e.ColumnIndex].Name == GroupColumnName && StartsGroup(e.RowIndex))
                    hit = new GroupManagerRow(group);
                else
                    hit = new Xceed.Grid.DataRow(group);
            }
            RightMouseDown(hit, new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
        }
    }

    /// <summary>
    /// The head row of a group in a GroupingGrid; ParentGroup.Key is the group's value.
    /// </summary>
    public class GroupManagerRow
    {
        private readonly Xceed.Grid.Group _parentGroup;

        public GroupManagerRow(Xceed.Grid.Group parentGroup)
        {
            _parentGroup = parentGroup;
        }

        public Xceed.Grid.Group ParentGroup
        {
            get { return _parentGroup; }
        }
    }

    /// <summary>
    /// A GroupingGrid that counts its rows (RowCountChanged when the count changes) and can show a
    /// footer: for each child of the footer element with a field attribute, its title (the field
    /// when missing) and the sum of that field over the rows.
    /// </summary>
    public class GroupingGridWithID : GroupingGrid
    {
        private readonly Label _footer = new Label();
        private XmlElement _footerElement;
        private int _count;

        public event EventHandler RowCountChanged;

        public GroupingGridWithID()
        {
            _footer.Dock = DockStyle.Bottom;
            _footer.AutoSize = false;
            _footer.Height = 20;
            _footer.TextAlign = ContentAlignment.MiddleRight;
            _footer.Visible = false;
            Controls.Add(_footer);
            InnerGrid.DataBindingComplete += delegate { RowsChanged(); };
            InnerGrid.RowsAdded += delegate { RowsChanged(); };
            InnerGrid.RowsRemoved += delegate { RowsChanged(); };
            InnerGrid.CellValueChanged += delegate { ShowFooter(); };
        }

        public int Count
        {
            get { return InnerGrid.Rows.Count; }
        }

        public XmlElement Footer
        {
            get { return _footerElement; }
            set { _footerElement = value; ShowFooter(); }
        }

        /// <summary>
        /// Selects the row at the bound list's current position.
        /// </summary>
        public void UpdateSelect()
        {
            if (BindingManager != null)
                SelectedIndex = BindingManager.Position;
        }

        private void RowsChanged()
        {
            ShowFooter();
            if (_count == Count)
                return;
            _count = Count;
            if (RowCountChanged != null)
                RowCountChanged(this, EventArgs.Empty);
        }

        private void ShowFooter()
        {
            _footer.Visible = _footerElement != null;
            if (_footerElement == null)
                return;
            string text = string.Empty;
            foreach (XmlNode node in _footerElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null || element.GetAttribute("field").Length == 0)
                    continue;
                string field = element.GetAttribute("field");
                decimal sum = 0;
                foreach (DataGridViewRow row in InnerGrid.Rows)
                {
                    DataRowView view = row.DataBoundItem as DataRowView;
                    decimal value;
                    if (view != null && view.DataView.Table.Columns.Contains(field) && decimal.TryParse(Convert.ToString(view[field]), out value))
                        sum += value;
                }
                string title = element.HasAttribute("title") ? element.GetAttribute("title") : field;
                string format = element.GetAttribute("format");
                text += string.Format("   {0}: {1}", title, format.Length > 0 ? sum.ToString(format) : sum.ToString());
            }
            _footer.Text = text.Trim();
        }
    }
}
