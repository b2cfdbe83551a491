using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

namespace Norvavo.Windows.Forms
{
    /// <summary>
    /// This control combines a listbox along with a caption.
    /// It exists because we have different
    /// nurse label captions and slightly different placement
    /// of the list beneath the caption.  This control takes
    /// care of all of that very easily.
    /// </summary>
    public partial class CaptionedListControl : UserControl
    {
        public class CaptionListItem
        {
            #region Public Properties.

            private DataRowView _valueRow;
            /// <summary>
            /// The DataRow row associated with string display in this object's ToString.
            /// </summary>
            public DataRowView ValueRow
            {
                get { return _valueRow; }
                set { _valueRow = value; }
            }

            #endregion

            #region Private Variables

            /// <summary>
            /// Value displayed for this CaptionListItem.
            /// </summary>
            private string _displayValue = string.Empty;

            #endregion

			/// <summary>
			/// A wrapper used by the CaptionedListControl's items to pair a displayed string value with an arbitrary Object form.
			/// </summary>
			/// <param name="displayValue">The string value to display as this item's string.</param>
			/// <param name="valueRow">An object to store in addition to the string form.</param>
			public CaptionListItem(string displayValue, DataRowView valueRow)
			{
				_displayValue = displayValue;
				_valueRow = valueRow;
			}

			/// <summary>
			/// Returns the dsiplay string form of this CaptionListItem
			/// </summary>
			/// <returns>The display string form of this CaptionListItem.</returns>
			public override string ToString()
			{
				// _displayValue is a column name in the row, not the text itself. The list shows
				// the value of that column, and because it is Sorted it also orders by it.
				// ValueRow must be set before the item is displayed.
				return _valueRow[_displayValue].ToString();
			}
		}

		public CaptionedListControl()
        {
            InitializeComponent();

			// Initialize built-in values.
			this.ItemsTop = 2;
			// Runs after InitializeComponent so the setters read the designer sizes. With the
			// 313px control width, the list gets a 7px indent and a 306px width.
			this.ItemsIdent = 7;
		}

        #region Public Properties.

        /// <summary>
        /// Amount of padding (pixels) to offset between the caption
        /// and the list.
        /// </summary>
        public int ItemsTop
        {
            // This is the gap from the caption's bottom edge to the list's top. With the designer
            // layout (caption at y 0, 13px high), the default of 2 puts the list at y 15.
            get { return _listBox.Location.Y - (_labelCaption.Location.Y + _labelCaption.Height); }
            set { _listBox.Location = new Point(
                _listBox.Location.X, 
                _labelCaption.Location.Y + _labelCaption.Height + value
            );
            }
        }

        /// <summary>
        /// Amount of identation to set base the list control
        /// off the left edge of this usercontrol.
        /// </summary>
        public int ItemsIdent
        {
            get { return _listBox.Left; }
            set
            {
                _listBox.Left = value;
                // Keeps the list's right edge at the control's right edge. The Right anchor keeps
                // it there on later resizes.
                _listBox.Width = this.Width - _listBox.Left;
            }
        }

        #endregion

        /// <summary>
        /// Not sure at this time why this is done but we are going
        /// to replicate the double click event with the return key
        /// when we're in the list box ourselves.
        /// </summary>
        public event System.EventHandler DoubleClickOrEnterKey;

        #region Properties.

        public string Caption
        {
            get { return _labelCaption.Text; }
            set { _labelCaption.Text = value; }
        }

        public Font CaptionFont
        {
            get { return _labelCaption.Font; }
            set { _labelCaption.Font = value; }
        }

        public Color CaptionFontColor
        {
            get { return _labelCaption.ForeColor; }
            set { _labelCaption.ForeColor = value; }
        }

        public Font ListFont
        {
            get { return _listBox.Font; }
            set { _listBox.Font = value; }
        }

        public Color ListFontColor
        {
            get { return _listBox.ForeColor; }
            set { _listBox.ForeColor = value; }
        }

        public ListBox.ObjectCollection Items
        {
            get { return _listBox.Items; }
            set
            {
                // Skipping the list's own collection matters, because Clear would empty it before
                // AddRange copies from it. A null value is ignored.
                if (value != null && value != _listBox.Items)
                {
                    _listBox.Items.Clear();
                    _listBox.Items.AddRange(value);
                }
            }
        }

        public ListBox.SelectedObjectCollection SelectedItems
        {
            get { return _listBox.SelectedItems; }
        }

        public object SelectedItem
        {
            get { return _listBox.SelectedItem; }
        }

        public int SelectedIndex
        {
            get { return _listBox.SelectedIndex; }
            set { _listBox.SelectedIndex = value; }
        }

        public object SelectedValue
        {
            get { return _listBox.SelectedValue; }
            set { _listBox.SelectedValue = value; }
        }

        public SelectionMode Multiple
        {
            get { return _listBox.SelectionMode; }
            set { _listBox.SelectionMode = value; }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Arrow keys are left to normal navigation. An empty list returns early because
        /// SelectedIndex = 0 would be out of range. Any other key selects the first item, and so
        /// does Enter when nobody subscribes.
        /// </summary>
        private void _listBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Not for us?  Return.
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right
                || _listBox.Items.Count == 0)
            {
                return;
            }

            // The event is raised with this control as sender, not the list box.
            if (e.KeyCode == Keys.Return && this.DoubleClickOrEnterKey != null)
            {
                // Fire Double Click.
                this.DoubleClickOrEnterKey(this, e);
            }
            else
            {
                // Default to selecting first item.
                this._listBox.SelectedIndex = 0;
            }
        }

        private void _listBox_DoubleClick(object sender, EventArgs e)
        {
            // Fire Double Click.
            if (this.DoubleClickOrEnterKey != null)
            {
                this.DoubleClickOrEnterKey(this, e);
            }
        }

        #endregion

        #region Dispose.

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        } // Dispose(bool disposing)

        #endregion
    } // CaptionedListControl : UserControl
}
