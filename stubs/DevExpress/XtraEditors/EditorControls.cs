// Stand-in for DevExpress.XtraEditors.Controls: lookup columns, combo items, checked-list items and
// the events editors raise (popup closed, item checking, editor value validation).
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    public enum StyleIndeterminate
    {
        Unchecked,
        Gray
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, string caption)
            : this(fieldName, 0, caption)
        {
        }

        public LookUpColumnInfo(string fieldName, int width, string caption)
        {
            FieldName = fieldName;
            Width = width;
            Caption = caption;
        }

        public LookUpColumnInfo(string fieldName, string caption, int width)
            : this(fieldName, width, caption)
        {
        }

        /// <summary>
        /// This constructor and the next drop the format type, format string, visibility, alignment
        /// and sort order in this stub, while the DevExpress column keeps each of them as a
        /// property.
        /// </summary>
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString,
            bool visible, HorzAlignment alignment)
            : this(fieldName, width, caption)
        {
        }

        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString,
            bool visible, HorzAlignment alignment, ColumnSortOrder sortOrder)
            : this(fieldName, caption, width, formatType, formatString, visible, alignment)
        {
        }

        public string FieldName { get; set; }

        public string Caption { get; set; }

        public int Width { get; set; }
    }

    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
        public void AddRange(LookUpColumnInfo[] columns)
        {
            foreach (LookUpColumnInfo column in columns)
                Add(column);
        }
    }

    public class ComboBoxItemCollection : Collection<object>
    {
        public void AddRange(object[] items)
        {
            foreach (object item in items)
                Add(item);
        }
    }

    public enum PopupCloseMode
    {
        Normal,
        Cancel
    }

    public class ClosedEventArgs : EventArgs
    {
        public ClosedEventArgs(PopupCloseMode closeMode)
        {
            CloseMode = closeMode;
        }

        public PopupCloseMode CloseMode { get; private set; }
    }

    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);

    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value)
        {
            Value = value;
            Valid = true;
        }

        public object Value { get; set; }

        public bool Valid { get; set; }

        public string ErrorText { get; set; }
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    /// <summary>
    /// An item of a CheckedListBoxControl; its check state is the list's state for it.
    /// </summary>
    public class CheckedListBoxItem
    {
        private CheckState _checkState;

        public CheckedListBoxItem(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        internal CheckedListBox Owner { get; set; }

        public CheckState CheckState
        {
            get
            {
                int index = Owner == null ? -1 : Owner.Items.IndexOf(this);
                return index < 0 ? _checkState : Owner.GetItemCheckState(index);
            }
            set
            {
                _checkState = value;
                int index = Owner == null ? -1 : Owner.Items.IndexOf(this);
                if (index >= 0)
                    Owner.SetItemCheckState(index, value);
            }
        }

        public override string ToString()
        {
            return Value == null ? string.Empty : Value.ToString();
        }
    }

    public class ItemCheckingEventArgs : EventArgs
    {
        public ItemCheckingEventArgs(int index, CheckState newValue)
        {
            Index = index;
            NewValue = newValue;
        }

        public int Index { get; private set; }

        public CheckState NewValue { get; private set; }

        public bool Cancel { get; set; }
    }

    public delegate void ItemCheckingEventHandler(object sender, ItemCheckingEventArgs e);
}
