/*
 * A DevExpress checked list box that caps how many items can be checked and turns a click on an
 * item's text into choosing that item alone. OnMouseClick runs before the base class toggles the
 * clicked item and sets the flags below. The ItemChecking handler reads those flags to cancel or
 * allow the toggle, and the ItemCheck handler reports an allowed toggle. Listeners learn of
 * changes through SelectedItemsChanged, and through MaxSelectedReached when a check is refused at
 * the cap.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    public class ListBoxSelector : CheckedListBoxControl
    {
        /// <summary>
        /// Armed by each click so that the ItemCheck raised by the base toggle fires
        /// SelectedItemsChanged, then cleared in that handler.
        /// </summary>
        private bool _checkedChangedEvent = false;
        /// <summary>
        /// Makes the next ItemChecking act on any item, whatever its index. It is set by a double
        /// click or by a check-box click at the cap.
        /// </summary>
        private bool _keepChecked = false;
        private bool _maxSelectedReached = false;
        /// <summary>
        /// Index of a checked item whose next toggle must be cancelled; -1 when there is none.
        /// </summary>
        private int _keepCheckedIndex = -1;
        /// <summary>
        /// Compared only for equality with CheckedItems.Count, and only on check-box clicks.
        /// </summary>
        private int _maxSelectedItems = 6;
        private ToolTip _tooltip = new ToolTip();
        private string _currentTooltipCaption = "";

        public event EventHandler SelectedItemsChanged;
        public event EventHandler MaxSelectedReached;

        public ListBoxSelector()
            : base()
        {
            // CheckOnClick lets the base click toggle the item, and that toggle is what the flags
            // intercept.
            CheckOnClick = true;
            HotTrackItems = true;
            ItemChecking += new ItemCheckingEventHandler(ListBoxSelector_ItemChecking);
            ItemCheck += new ItemCheckEventHandler(ListBoxSelector_ItemCheck);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _tooltip.Dispose();
            }
            base.Dispose(disposing);
        }


        public int MaxSelectedItems
        {
            get { return _maxSelectedItems; }
            set { _maxSelectedItems = value; }
        }

        void ListBoxSelector_ItemChecking(object sender, ItemCheckingEventArgs e)
        {
            if (e.Index == _keepCheckedIndex || _keepChecked)
            {
                if (_maxSelectedReached)
                {
                    _maxSelectedReached = false;
                    _keepChecked = false;
                    // At the cap, a new check is refused and reported. An uncheck clears both
                    // flags and goes through.
                    if (e.NewValue == CheckState.Checked)
                    {
                        OnMaxSelectedReached();
                        e.Cancel = true;
                    }
                }
                else
                {
                    // The kept item is not unchecked. The click still counts as a selection, so
                    // listeners are told and the toggle is dropped.
                    _keepCheckedIndex = -1;
                    OnSelectedItemsChanged();
                    _keepChecked = false;
                    e.Cancel = true;
                }
            }
        }

        void ListBoxSelector_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_checkedChangedEvent)
            {
                _checkedChangedEvent = false;
                OnSelectedItemsChanged();
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            CheckedListBoxItem item;
            int i;
            CheckedListBoxItem item2;
            int i2;
            // The base click toggles the clicked item after this loop. If the item was unchecked,
            // every other item is cleared first and it becomes the only one checked. If it was
            // checked, its index is kept so the toggle is cancelled and it stays checked alone.
            if (e.Location.X > 22) // "soft"-clicked item's text
            {
                for (i = 0; i < Items.Count; i++)
                {
                    item = Items[i];
                    if (item != SelectedItem && item.CheckState != CheckState.Unchecked)
                    {
                        item.CheckState = CheckState.Unchecked;
                    }
                    else if (item == SelectedItem && item.CheckState == CheckState.Checked)
                    {
                        item.CheckState = CheckState.Checked;
                        _keepCheckedIndex = i;
                    }
                }
            }
            else if (CheckedItems.Count == MaxSelectedItems)
            {
                _keepChecked = true;
                _maxSelectedReached = true;
            }
            else if (CheckedItems.Count == 1)
            {
                // If the current item is the last checked, we need to prevent unchecking it
                for (i2 = 0; i2 < Items.Count; i2++)
                {
                    item2 = Items[i2];
                    if (item2 == SelectedItem && item2.CheckState == CheckState.Checked)
                    {
                        _keepCheckedIndex = i2;
                        break;
                    }
                }
            }

            // Set just before the base toggle so that its ItemCheck reports the change.
            _checkedChangedEvent = true;
            base.OnMouseClick(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // The next toggle is then cancelled in ItemChecking and reported as a selection
            // change.
            _keepChecked = true;
            base.OnMouseDoubleClick(e);
        }

        protected virtual void OnSelectedItemsChanged()
        {
            if (SelectedItemsChanged != null)
            {
                SelectedItemsChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void OnMaxSelectedReached()
        {
            if (MaxSelectedReached != null)
            {
                MaxSelectedReached(this, EventArgs.Empty);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            SetTooltip();
            base.OnMouseMove(e);
        }

        protected override void OnMouseHover(EventArgs e)
        {
            SetTooltip();
            base.OnMouseHover(e);
        }

        private void SetTooltip()
        {
            if (this.ShowToolTips)
            {
                Point p = PointToClient(MousePosition);
                int index = IndexFromPoint(p);
                // The caption is reset only when the item under the cursor changes, because this
                // runs on every mouse move. An index of -1 means no item is under the cursor.
                if (index > -1 && _currentTooltipCaption != Items[index].ToString())
                {
                    _currentTooltipCaption = Items[index].ToString();
                    _tooltip.SetToolTip(this, _currentTooltipCaption);
                }
            }
        }
    }
}
