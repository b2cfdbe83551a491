// Stand-in for the DevExpress grid's repository editors in cells: the DataGridView column a grid
// column's repository item asks for (a drop-down list for a lookup, a check box, else a text box).
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Repository
{
    internal static class ColumnEditorFactory
    {
        public static DataGridViewColumn CreateColumn(GridColumn column)
        {
            RepositoryItemLookUpEdit lookup = column.ColumnEdit as RepositoryItemLookUpEdit;
            if (lookup != null && lookup.DataSource != null)
            {
                DataGridViewComboBoxColumn comboColumn = new DataGridViewComboBoxColumn();
                comboColumn.CellTemplate = new LookupCell();
                comboColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                comboColumn.DisplayMember = string.IsNullOrEmpty(lookup.DisplayMember) ? lookup.ValueMember : lookup.DisplayMember;
                comboColumn.ValueMember = lookup.ValueMember;
                comboColumn.DataSource = lookup.DataSource;
                if (lookup.PopupWidth > 0)
                    comboColumn.DropDownWidth = lookup.PopupWidth;
                return comboColumn;
            }
            if (column.ColumnEdit is RepositoryItemCheckEdit)
                return new DataGridViewCheckBoxColumn();
            return new DataGridViewTextBoxColumn();
        }

        /// <summary>
        /// Gives one cell the list of another lookup than its column's.
        /// </summary>
        public static void ApplyLookup(DataGridViewComboBoxCell cell, RepositoryItemLookUpEdit lookup)
        {
            cell.DisplayMember = string.IsNullOrEmpty(lookup.DisplayMember) ? lookup.ValueMember : lookup.DisplayMember;
            cell.ValueMember = lookup.ValueMember;
            cell.DataSource = lookup.DataSource;
        }
    }

    /// <summary>
    /// A lookup's cell: it shows the text of the item its value names, and the text picked or
    /// typed in its editor posts that item's value (Mono's combo box cell shows and parses the
    /// value itself). Its editor opens on the item the cell shows, and with no item it posts no
    /// value (Mono's cell left the editor on the list's first item, which leaving the cell posted).
    /// </summary>
    internal class LookupCell : DataGridViewComboBoxCell
    {
        public override Type EditType
        {
            get { return typeof(LookupEditingControl); }
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            ComboBox editor = (ComboBox)DataGridView.EditingControl;
            int index = editor.FindStringExact(Convert.ToString(initialFormattedValue));
            editor.SelectedIndex = index;
            // No item: Mono moves the list's position from the last item picked to the first, and
            // the editor with it; from there it stays.
            if (editor.SelectedIndex != index)
                editor.SelectedIndex = index;
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            object text = ItemMember(ValueMember, value, DisplayMember);
            return text != null ? Convert.ToString(text)
                : base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            if (Equals(formattedValue, cellStyle.NullValue))
                return cellStyle.DataSourceNullValue;
            return ItemMember(DisplayMember, formattedValue, ValueMember)
                ?? base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        /// <summary>
        /// The wanted member of the first item whose known member shows as the known value does,
        /// or null when no item does.
        /// </summary>
        private object ItemMember(string knownMember, object known, string wantedMember)
        {
            IList items = ListHelper.GetList(DataSource);
            if (items == null || known == null || known == DBNull.Value)
                return null;
            foreach (object item in items)
            {
                if (Convert.ToString(ListHelper.GetValue(item, knownMember)) == Convert.ToString(known))
                    return ListHelper.GetValue(item, wantedMember);
            }
            return null;
        }
    }

    /// <summary>
    /// A lookup cell's editor: the text typed picks the first item whose text starts with it, as
    /// the lookup editor's auto-complete does (Mono's combo box moves to the next item that starts
    /// with the key alone, so 99213 typed picked 99203); Backspace takes back the last key. A key
    /// that no item's text goes on with is not taken.
    /// </summary>
    internal class LookupEditingControl : DataGridViewComboBoxEditingControl
    {
        private string _typed = string.Empty;

        public override void PrepareEditingControlForEdit(bool selectAll)
        {
            base.PrepareEditingControlForEdit(selectAll);
            _typed = string.Empty;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            int selected = SelectedIndex;
            base.OnKeyPress(e);
            if (e.Handled || (char.IsControl(e.KeyChar) && e.KeyChar != '\b'))
                return;
            string typed = e.KeyChar == '\b' ? _typed.Substring(0, Math.Max(_typed.Length - 1, 0)) : _typed + e.KeyChar;
            int found = typed.Length == 0 ? selected : FindString(typed);
            if (found >= 0)
                _typed = typed;
            SelectedIndex = found >= 0 ? found : selected;
        }
    }
}
