// Stand-in for the DevExpress.XtraEditors calculator, date, memo and check editors and the checked
// list: a numeric TextBox, a TextBox that drops a month calendar, a multiline TextBox, a CheckBox
// and a CheckedListBox, each keeping its settings in Properties.
using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// EditValue is the typed number (a decimal), 0 when the text is empty or not a number.
    /// </summary>
    public class CalcEdit : ButtonEdit
    {
        public override string EditorTypeName
        {
            get { return "CalcEdit"; }
        }

        public new RepositoryItemCalcEdit Properties
        {
            get { return (RepositoryItemCalcEdit)base.Properties; }
        }

        public override object EditValue
        {
            get
            {
                decimal value;
                if (decimal.TryParse(Text, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, CultureInfo.CurrentCulture, out value))
                    return value;
                return 0m;
            }
            set { base.EditValue = value; }
        }
    }

    /// <summary>
    /// EditValue is the typed date, or null when the text is empty or not a date; the combo button
    /// drops a month calendar.
    /// </summary>
    public class DateEdit : ButtonEdit
    {
        public override string EditorTypeName
        {
            get { return "DateEdit"; }
        }

        public new RepositoryItemDateEdit Properties
        {
            get { return (RepositoryItemDateEdit)base.Properties; }
        }

        public override object EditValue
        {
            get
            {
                DateTime value;
                if (DateTime.TryParse(Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out value))
                    return value;
                return null;
            }
            set
            {
                if (value is DateTime)
                    Text = DisplayText((DateTime)value);
                else
                    base.EditValue = value;
            }
        }

        /// <summary>
        /// A date given as text with no time of day (a date's ToString) shows as the editor shows
        /// its value, without the time.
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                DateTime date;
                base.Text = value != null && DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out date) && date.TimeOfDay == TimeSpan.Zero
                    ? DisplayText(date) : value;
            }
        }

        public DateTime DateTime
        {
            get { return EditValue == null ? DateTime.MinValue : (DateTime)EditValue; }
            set { EditValue = value; }
        }

        private string DisplayText(DateTime value)
        {
            return Properties.DisplayFormat.FormatType == Utils.FormatType.None
                ? value.ToString("d", CultureInfo.CurrentCulture)
                : Properties.DisplayFormat.Format(value);
        }

        protected override void OnButtonClick(ButtonPressedEventArgs e)
        {
            base.OnButtonClick(e);
            MonthCalendar calendar = new MonthCalendar();
            calendar.MaxSelectionCount = 1;
            if (EditValue != null)
                calendar.SetDate((DateTime)EditValue);
            ToolStripDropDown dropDown = new ToolStripDropDown();
            dropDown.Items.Add(new ToolStripControlHost(calendar));
            calendar.DateSelected += delegate
            {
                EditValue = calendar.SelectionStart;
                dropDown.Close();
            };
            dropDown.Closed += delegate { dropDown.Dispose(); };
            dropDown.Show(this, 0, Height);
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            AcceptsReturn = true;
            ScrollBars = Properties.ScrollBars;
        }

        public override string EditorTypeName
        {
            get { return "MemoEdit"; }
        }

        public new RepositoryItemMemoEdit Properties
        {
            get { return (RepositoryItemMemoEdit)base.Properties; }
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            ScrollBars = Properties.ScrollBars;
        }
    }

    /// <summary>
    /// A check box; Properties.Caption is the text beside the box.
    /// </summary>
    public class CheckEdit : CheckBox
    {
        private readonly RepositoryItemCheckEdit _properties = new RepositoryItemCheckEdit();

        public CheckEdit()
        {
            _properties.PropertiesChanged += delegate
            {
                if (_properties.Caption != null)
                    Text = _properties.Caption;
                AutoCheck = !_properties.ReadOnly;
            };
        }

        public RepositoryItemCheckEdit Properties
        {
            get { return _properties; }
        }

        public object StyleController { get; set; }
    }

    /// <summary>
    /// A CheckedListBox whose items are CheckedListBoxItems; ItemChecking runs before ItemCheck and
    /// can cancel the change.
    /// </summary>
    public class CheckedListBoxControl : CheckedListBox
    {
        private readonly CheckedListBoxItemCollection _items;

        public CheckedListBoxControl()
        {
            _items = new CheckedListBoxItemCollection(this);
        }

        public new CheckedListBoxItemCollection Items
        {
            get { return _items; }
        }

        /// <summary>
        /// The checked items' values, in list order.
        /// </summary>
        public new CheckedValueCollection CheckedItems
        {
            get { return new CheckedValueCollection(this); }
        }

        /// <summary>
        /// The selected item's value; a value given selects the item holding it (none when no item does).
        /// </summary>
        public new object SelectedValue
        {
            get
            {
                CheckedListBoxItem item = SelectedItem as CheckedListBoxItem;
                return item != null ? item.Value : SelectedItem;
            }
            set
            {
                int found = -1;
                for (int i = 0; i < base.Items.Count && found < 0; i++)
                {
                    CheckedListBoxItem item = base.Items[i] as CheckedListBoxItem;
                    if (item != null && Equals(item.Value, value))
                        found = i;
                }
                SelectedIndex = found;
            }
        }

        public bool HotTrackItems { get; set; }

        public bool ShowToolTips { get; set; }

        public event ItemCheckingEventHandler ItemChecking;

        public void UnCheckAll()
        {
            for (int i = 0; i < base.Items.Count; i++)
                SetItemCheckState(i, CheckState.Unchecked);
        }

        private bool _changingCheck;

        /// <summary>
        /// ItemChecking before the change (it may cancel it), ItemCheck once the item holds its
        /// new state, as CheckedItems then reads it.
        /// </summary>
        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            if (_changingCheck)
                return;
            if (ItemChecking != null)
            {
                ItemCheckingEventArgs e = new ItemCheckingEventArgs(ice.Index, ice.NewValue);
                ItemChecking(this, e);
                if (e.Cancel)
                    ice.NewValue = ice.CurrentValue;
            }
            if (ice.NewValue == ice.CurrentValue)
                return;
            _changingCheck = true;
            SetItemCheckState(ice.Index, ice.NewValue);
            _changingCheck = false;
            base.OnItemCheck(ice);
        }
    }

    /// <summary>
    /// The values of a CheckedListBoxControl's checked items.
    /// </summary>
    public class CheckedValueCollection
    {
        private readonly CheckedListBox _owner;

        internal CheckedValueCollection(CheckedListBox owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _owner.CheckedIndices.Count; }
        }

        public object this[int index]
        {
            get
            {
                object item = _owner.Items[_owner.CheckedIndices[index]];
                CheckedListBoxItem checkedItem = item as CheckedListBoxItem;
                return checkedItem != null ? checkedItem.Value : item;
            }
        }
    }

    public class CheckedListBoxItemCollection
    {
        private readonly CheckedListBox _owner;

        internal CheckedListBoxItemCollection(CheckedListBox owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _owner.Items.Count; }
        }

        public CheckedListBoxItem this[int index]
        {
            get { return (CheckedListBoxItem)_owner.Items[index]; }
        }

        public int Add(CheckedListBoxItem item)
        {
            item.Owner = _owner;
            CheckState state = item.CheckState;
            int index = _owner.Items.Add(item);
            _owner.SetItemCheckState(index, state);
            return index;
        }

        public void Clear()
        {
            _owner.Items.Clear();
        }
    }
}
