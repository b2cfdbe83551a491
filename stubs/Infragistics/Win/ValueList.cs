// Stands in for Infragistics.Win's value list (the item list behind combo tools and editors).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win
{
    public partial class ValueListItem
    {
        public ValueListItem(object dataValue, string displayText)
        {
            DataValue = dataValue;
            DisplayText = displayText;
        }

        public object DataValue { get; set; }
        public string DisplayText { get; set; }

        public override string ToString()
        {
            return DisplayText ?? (DataValue == null ? string.Empty : DataValue.ToString());
        }
    }

    public partial class ValueListItemsCollection : IEnumerable
    {
        private readonly List<ValueListItem> _items = new List<ValueListItem>();

        internal event EventHandler Changed;

        public int Count { get { return _items.Count; } }

        public ValueListItem this[int index] { get { return _items[index]; } }

        public ValueListItem Insert(int index, object dataValue, string displayText)
        {
            ValueListItem item = new ValueListItem(dataValue, displayText);
            _items.Insert(index, item);
            OnChanged();
            return item;
        }

        public void Remove(int index)
        {
            RemoveAt(index);
        }

        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
            OnChanged();
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        private void OnChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }
    }

    public partial class ValueList
    {
        private readonly ValueListItemsCollection _items = new ValueListItemsCollection();

        public ValueListItemsCollection ValueListItems { get { return _items; } }

        public ValueListItem SelectedItem { get; set; }

        /// <summary>
        /// Index of the first item whose display text starts with the given text, ignoring case; -1 when none.
        /// </summary>
        public int FindString(string text)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (_items[i].ToString().StartsWith(text ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
