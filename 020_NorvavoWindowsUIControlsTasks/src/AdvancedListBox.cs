/*
 * Shows a vertical, scrollable list of clickable label rows, each wrapping a caller's data object,
 * and raises ItemSelected with that object when a row is clicked. AddItem builds an
 * AdvancedListItem, keeps it in _items in insertion order and adds it as a child control.
 * UpdateDisplay then stacks the rows 20 pixels apart and copies the list's highlight and border
 * colors into each one. Each row paints its own hover and press states and draws its icon and
 * ellipsis-trimmed text in OnPaint.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using System.Windows.Forms;

#pragma warning disable 1591

namespace Norvavo.Windows.UI.Controls.Tasks
{
    /// <summary>
    ///     Replacement for the standard listbox control supporting gradient highlight backgrounds and icons.
    /// </summary>
    public class AdvancedListBox : ContainerControl
    {
        #region Member Properties

        /// <summary>
        /// Rows in display order; UpdateDisplay uses each row's index here to compute its Top.
        /// </summary>
        private readonly ArrayList _items = new ArrayList();

        /// <summary>
        /// Color.Empty here turns hover highlighting off; with only this color set, hover swaps
        /// BackColor; with both highlight colors set, rows paint a gradient.
        /// </summary>
        private Color _highlightColor = Color.Empty;
        private Color _highlightColor2 = Color.Empty;
        private Color _borderColor = Color.Black;

        /// <summary>
        /// Shared by all rows; each row gets its data object's text as tooltip, and ClearItems
        /// empties it.
        /// </summary>
        private ToolTip _tt;
        public event DataEventHandler ItemSelected;

        [DefaultValue(typeof (Color), "Color.Black"), Category("Appearance")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                // Pushes the new color into every existing row; rows added later get it only on
                // the next UpdateDisplay call.
                UpdateDisplay();
            }
        }

        [DefaultValue(typeof (Color), "Color.Empty"), Category("Appearance")]
        public Color HighlightColor
        {
            get { return _highlightColor; }
            set
            {
                _highlightColor = value;
                UpdateDisplay();
            }
        }

        [DefaultValue(typeof (Color), "Color.Empty"), Category("Appearance")]
        public Color HighlightColor2
        {
            get { return _highlightColor2; }
            set
            {
                _highlightColor2 = value;
                UpdateDisplay();
            }
        }

        public int ItemCount
        {
            get { return _items.Count; }
        }

        #endregion

        public AdvancedListBox()
        {
            BackColor = Color.DodgerBlue;
            // Scrollbars appear once rows extend past the client area; UpdateDisplay adds
            // AutoScrollPosition.Y so rows follow the scroll offset.
            AutoScroll = true;
            _tt = new ToolTip();
            _tt.AutomaticDelay = 1000;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _tt.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnResize(EventArgs e)
        {
            // Rows are laid out again before repainting; their widths follow the resize through
            // the Left and Right anchors set in AddItem.
            UpdateDisplay();
            Invalidate();
            base.OnResize(e);
        }

        public void AddItem(object data)
        {
            AddItem(data, null);
        }

        public void AddItem(object data, Icon icon)
        {
            var l = new AdvancedListItem();
            // The font must be set before Text, because the Text setter builds its bold or regular
            // font from the current Font; in the other order this font would replace the bold one.
            l.Font = Styling.Controller.Instance.GetTasksFont();
            // data must not be null, since ToString is called on it here.
            l.Text = data.ToString();
            // Tag keeps the original object; Item_Click hands it back and UpdateItem matches rows
            // by this reference.
            l.Tag = data;
            l.Left = 0;
            l.Width = ClientRectangle.Width;
            l.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            l.Click += Item_Click;

            if (icon != null)
            {
                l.Icon = icon;
                // Image is set too, but OnPaint draws only Icon because it does all of the
                // painting itself.
                l.Image = icon.ToBitmap();
                l.ImageAlign = ContentAlignment.MiddleLeft;
            }

            // Top and Height are not set here; the row is placed when UpdateDisplay runs, either
            // called by the owner or from OnResize.
            _items.Add(l);

            _tt.SetToolTip(l, data.ToString());

            Controls.Add(l);
        }

        public void UpdateItem(object data)
        {
            // Matches by reference, not Equals, and stops at the first match; an object never
            // added changes nothing.
            foreach (AdvancedListItem item in Controls)
            {
                if (item.Tag == data)
                {
                    item.Text = data.ToString();
                    _tt.SetToolTip(item, data.ToString());
                    break;
                }
            }
        }

        public void ClearItems()
        {
            // Iterates a copy because disposing a child removes it from Controls, which would
            // break enumeration of the live collection.
            foreach (Control c in new ArrayList(Controls))
            {
                c.Click -= Item_Click;
                c.Dispose();
            }
            _tt.RemoveAll();
            Controls.Clear();
            _items.Clear();
        }

        public void UpdateDisplay()
        {
            var i = 0;
            foreach (AdvancedListItem item in _items)
            {
                // Example: the fourth row (i = 3) with the list scrolled down 25 pixels gets Top =
                // 60 + (-25) = 35.
                item.Top = (i * 20) + AutoScrollPosition.Y;
                item.Height = 20;
                item.HighlightColor = _highlightColor;
                item.HighlightColor2 = _highlightColor2;
                item.BorderColor = _borderColor;
                i++;
            }
        }

        private void Item_Click(object sender, EventArgs e)
        {
            var control = sender as AdvancedListItem;

            // Listeners receive the object given to AddItem, not the label.
            object data = control.Tag;
            OnItemSelected(data);
        }

        private void OnItemSelected(object data)
        {
            if (ItemSelected != null)
            {
                ItemSelected(this, new DataEventArgs(data));
            }
        }

        /// <summary>
        /// Label row that paints its own hover and press states from the colors its owning list
        /// pushes into it.
        /// </summary>
        public class AdvancedListItem : Label
        {
            private Color _originalBackColor;
            private Color _highlightColor;
            private Color _highlightColor2;
            private bool _pressed;
            private bool _customBackground;
            private Icon _icon;

            private Color _borderColor = Color.Empty;

            public override string Text
            {
                get { return base.Text; }
                set
                {
                    //Either show or hide the bold text, depending on if there is a special tag in the text
                    Font = value.StartsWith("<b>") ? new Font(Font, FontStyle.Bold) : new Font(Font, FontStyle.Regular);
                    // Drops a single ampersand before any other character, so "Save &As" becomes
                    // "Save As"; in "&&x" only the second one is removed, leaving "&x".
                    string replaced = Regex.Replace(value, "&(?<ltr>[^&])", "${ltr}");
                    // Strips every <b> and </b>, but only a leading <b> makes the font bold, so
                    // "<b>Due</b> today" shows a bold "Due today".
                    replaced = Regex.Replace(replaced, "</?b>", "");
                    base.Text = replaced;
                }
            }

            public Icon Icon
            {
                get { return _icon; }
                set { _icon = value; }
            }

            public Color HighlightColor
            {
                get { return _highlightColor; }
                set { _highlightColor = value; }
            }

            public Color HighlightColor2
            {
                get { return _highlightColor2; }
                set { _highlightColor2 = value; }
            }

            public Color BorderColor
            {
                get { return _borderColor; }
                set { _borderColor = value; }
            }

            public AdvancedListItem()
            {
                Cursor = Cursors.Hand;
                TextAlign = ContentAlignment.MiddleLeft;
            }

            protected override void OnMouseEnter(EventArgs e)
            {
                if (Color.Empty != HighlightColor)
                {
                    if (Color.Empty != HighlightColor2)
                    {
                        // With two colors BackColor is left alone; OnPaintBackground draws the
                        // gradient instead.
                        _customBackground = true;
                        Invalidate();
                    }
                    else
                    {
                        // Saved so OnMouseLeave can put it back.
                        _originalBackColor = BackColor;
                        BackColor = HighlightColor;
                    }
                }
                base.OnMouseEnter(e);
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                _customBackground = false;
                // After a gradient-only hover _originalBackColor is still Color.Empty, which makes
                // the label use its parent's BackColor.
                BackColor = _originalBackColor;
                Invalidate();
                base.OnMouseLeave(e);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                // _pressed lasts from mouse down to mouse up and drives the reversed gradient and
                // the 1-pixel shift in OnPaint.
                _pressed = true;
                Invalidate();
                base.OnMouseDown(e);
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                _pressed = false;
                Invalidate();
                base.OnMouseUp(e);
            }

            protected override void OnPaintBackground(PaintEventArgs pevent)
            {
                if (_customBackground)
                {
                    Color top;
                    Color bottom;

                    if (!_pressed)
                    {
                        top = _highlightColor;
                        bottom = _highlightColor2;
                    }
                    else
                    {
                        top = _highlightColor2;
                        bottom = _highlightColor;
                    }

                    // The angle is 45 degrees, so the colors blend along the diagonal.
                    using (var lgb = new LinearGradientBrush(DisplayRectangle, top, bottom, 45))
                    {
                        pevent.Graphics.FillRectangle(lgb, DisplayRectangle);
                    }

                    if (Color.Empty != _borderColor)
                    {
                        using (var p = new Pen(_borderColor, 1))
                        {
                            // Width - 1 and Height - 1 keep the 1-pixel outline inside the label,
                            // since DrawRectangle covers one pixel past its size.
                            pevent.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
                        }
                    }
                }
                else
                {
                    base.OnPaintBackground(pevent);
                }
            }

            /// <summary>
            /// base.OnPaint is not called, so the Label's Image and TextAlign have no effect on
            /// what is drawn.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                var left = 0;
                var top = 0;
                var offset = 0;

                if (_pressed)
                {
                    // While pressed, icon and text move 1 pixel right and 1 pixel down.
                    top = offset = 1;
                }

                if (Icon != null)
                {
                    // Centers the icon vertically: a 16-pixel icon in a 20-pixel row gets iconTop
                    // = 2.
                    var iconTop = (int) ((Height - Icon.Height)/2.0);
                    e.Graphics.DrawIcon(Icon, 3 + offset, iconTop + top);
                    // Text starts 6 pixels past the icon, at 22 for a 16-pixel icon.
                    left += Icon.Width + 6;
                }

                var text = Text;
                var extra = "";

                // Removes one character per pass and appends "..." until the string fits in Width;
                // if nothing fits, text ends empty and only "..." is drawn.
                while ((e.Graphics.MeasureString(text + extra, Font).Width + left + offset) > Width && text.Length > 0)
                {
                    text = text.Substring(0, text.Length - 1);
                    extra = "...";
                }

                SizeF size = e.Graphics.MeasureString(text + extra, Font);
                var textTop = (int) ((Height - size.Height)/2.0f);

                using (var brush = new SolidBrush(ForeColor))
                {
                    e.Graphics.DrawString(text + extra, Font, brush, left + offset,
                        textTop + top);
                }
            }
        }
    }
}
