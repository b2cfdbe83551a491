// Stand-in for DevExpress.XtraEditors.Controls editor buttons: the buttons a ButtonEdit shows at its
// right edge, and the event raised when one is pressed.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// Only three button kinds exist in this stub; the DevExpress enum has many more, such as Glyph
    /// and Plus.
    /// </summary>
    public enum ButtonPredefines
    {
        Ellipsis,
        Close,
        Combo
    }

    public class EditorButton
    {
        private readonly ButtonPredefines _kind;
        private bool _visible = true;
        private bool _enabled = true;

        public EditorButton()
            : this(ButtonPredefines.Combo)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            _kind = kind;
        }

        /// <summary>
        /// Kind has no setter in this stub, unlike DevExpress, where a button's kind can still be
        /// changed after it is made.
        /// </summary>
        public ButtonPredefines Kind
        {
            get { return _kind; }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; OnChanged(); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; OnChanged(); }
        }

        internal event EventHandler Changed;

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        internal event EventHandler Changed;

        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton button in buttons)
                Add(button);
        }

        protected override void InsertItem(int index, EditorButton item)
        {
            base.InsertItem(index, item);
            item.Changed += Item_Changed;
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Changed -= Item_Changed;
            base.RemoveItem(index);
            OnChanged();
        }

        protected override void ClearItems()
        {
            foreach (EditorButton button in this)
                button.Changed -= Item_Changed;
            base.ClearItems();
            OnChanged();
        }

        private void Item_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        private readonly EditorButton _button;

        public ButtonPressedEventArgs(EditorButton button)
        {
            _button = button;
        }

        public EditorButton Button
        {
            get { return _button; }
        }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
}
