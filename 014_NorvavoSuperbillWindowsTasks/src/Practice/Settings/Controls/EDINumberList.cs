/*
 * Keeps one type combo and one number box per entry, in lists indexed in parallel with the
 * entries. All of them are rebuilt whenever either the lookup or the entry list is replaced. A
 * line's number box is enabled only while a real type is picked, meaning index above 0. It is
 * cleared when the user switches that line back to None. The DataSource getter copies every line
 * into the same entry objects it returns, so reading it changes the list that was set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    /// <summary>
    /// Edits a fixed list of additional EDI numbers, one number type and number per line. The
    /// types come from LookupDataSource (TypeName shown, TypeID stored); "None" stands for
    /// DBNull. Reading DataSource writes the editors back into the entries.
    /// </summary>
    public class EDINumberList : UserControl
    {
        /// <summary>
        /// Two columns, so each pair of Controls.Add calls fills one row: type first, then number.
        /// </summary>
        private readonly TableLayoutPanel _lines = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Top };
        private readonly List<ComboBox> _types = new List<ComboBox>();
        private readonly List<TextBox> _numbers = new List<TextBox>();
        /// <summary>
        /// Never null, because the setter replaces null with an empty list.
        /// </summary>
        private List<EDINumberEntry> _entries = new List<EDINumberEntry>();
        /// <summary>
        /// Optional. While it is null, every line offers only None.
        /// </summary>
        private DataView _lookup;

        public EDINumberList(string caption)
        {
            AutoSize = true;
            Controls.Add(_lines);
            Controls.Add(new Label { Text = caption, AutoSize = true, Dock = DockStyle.Top });
        }

        public DataView LookupDataSource
        {
            set
            {
                _lookup = value;
                // Rebuild reads types and numbers from the entries, not from the current editors.
                // Edits not yet read back through DataSource are lost, so set the lookup before
                // the entries.
                Rebuild();
            }
        }

        public List<EDINumberEntry> DataSource
        {
            get
            {
                // Needs one editor pair per entry. An entry added to the returned list without
                // setting DataSource again has no editors, and _types[i] throws.
                for (int i = 0; i < _entries.Count; i++)
                {
                    // A combo with no selection gives null, which is stored as DBNull. Picking
                    // None already yields DBNull.Value as its key.
                    _entries[i].NumberType = _types[i].SelectedValue ?? DBNull.Value;
                    _entries[i].Number = _numbers[i].Text;
                }
                return _entries;
            }
            set
            {
                _entries = value ?? new List<EDINumberEntry>();
                Rebuild();
            }
        }

        private void Rebuild()
        {
            _lines.SuspendLayout();
            _lines.Controls.Clear();
            _types.Clear();
            _numbers.Clear();
            foreach (EDINumberEntry entry in _entries)
            {
                // Each line gets its own list, so the lines do not share one current position.
                var items = new List<KeyValuePair<object, string>> { new KeyValuePair<object, string>(DBNull.Value, "None") };
                if (_lookup != null)
                {
                    foreach (DataRowView row in _lookup)
                    {
                        // Convert.ToString turns a DBNull type name into an empty string, so such
                        // a row still appears, with blank text.
                        items.Add(new KeyValuePair<object, string>(row["TypeID"], Convert.ToString(row["TypeName"])));
                    }
                }
                var type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
                type.DataSource = items;
                type.DisplayMember = "Value";
                type.ValueMember = "Key";
                var number = new TextBox { Width = 150, Text = entry.Number };
                _types.Add(type);
                _numbers.Add(number);
                _lines.Controls.Add(type);
                _lines.Controls.Add(number);
                if (entry.NumberType != null && entry.NumberType != DBNull.Value)
                {
                    // The combo is created before SelectedValue is set, so the assignment is
                    // applied to the bound list.
                    type.CreateControl();
                    type.SelectedValue = entry.NumberType;
                }
                // Index 0 is None. A line whose type sits at index 2 starts enabled, while None
                // (0) or no match (-1) starts disabled. A disabled line still shows the entry's
                // stored number until the type changes.
                number.Enabled = type.SelectedIndex > 0;
                // Attached only after the initial selection, so building a line never runs this
                // handler and never clears a loaded number.
                type.SelectedIndexChanged += (s, e) =>
                {
                    number.Enabled = type.SelectedIndex > 0;
                    if (!number.Enabled)
                        number.Text = string.Empty;
                };
            }
            _lines.ResumeLayout();
        }
    }
}
