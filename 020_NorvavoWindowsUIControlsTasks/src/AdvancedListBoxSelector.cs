/*
 * Shows a scrollable list of clickable label rows in which a clicked row stays selected until
 * another row is clicked or SelectItem picks a different one. Each row keeps its selection in
 * _pressed, which its OnClick sets before the list's Item_Click clears every other row and raises
 * ItemSelected with the row's data object. A selected row keeps its highlight when the mouse
 * leaves and paints a reversed gradient with a 1-pixel shift. AddItem lays out all rows at once
 * through UpdateDisplay, which stacks them 20 pixels apart and copies the list's colors into them.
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
    ///     Version of Advanced List control that provides the ability for items to stay selected.
    /// </summary>
    public class AdvancedListBoxSelector : ContainerControl
    {
        #region Member Properties

        /// <summary>
        /// Rows in insertion order; their index gives each row's Top, and SelectItem and Item_Click
        /// walk this list rather than Controls.
        /// </summary>
        private readonly ArrayList _items = new ArrayList();

        /// <summary>
        /// Empty turns highlighting off, one color is swapped into BackColor, and two colors are
        /// painted as a gradient.
        /// </summary>
        private Color _highlightColor = Color.Empty;
        private Color _highlightColor2 = Color.Empty;
        private Color _borderColor = Color.Black;

        private ToolTip _tt;

        public event DataEventHandler ItemSelected;

        [DefaultValue(typeof (Color), "Color.Black"), Category("Appearance")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                // Pushes the color into every existing row at once.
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

        #endregion

        public AdvancedListBoxSelector()
        {
            BackColor = Color.DodgerBlue;
            // Scrollbars appear when rows pass the client height; UpdateDisplay offsets rows by
            // AutoScrollPosition.Y.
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
            var l = new AdvancedListSelectorItem();
            // data must not be null because ToString is called on it; no styled font is applied
            // and no bold markup is read.
            l.Text = data.ToString();
            // The original object, passed back through ItemSelected and compared by reference in
            // SelectItem.
            l.Tag = data;
            l.Left = 0;
            l.Width = ClientRectangle.Width;
            l.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;

            if (icon != null)
            {
                l.Icon = icon;
                l.Image = icon.ToBitmap();
                l.ImageAlign = ContentAlignment.MiddleLeft;
            }

            _items.Add(l);
            Controls.Add(l);

            _tt.SetToolTip(l, data.ToString());

            // Clicks reach Item_Click only after the row's own OnClick has marked it selected.
            l.Click += Item_Click;

            // Laying out every row here gives the new row its Top (row count before adding × 20)
            // and the current colors right away.
            UpdateDisplay();
        }

        public void ClearItems()
        {
            // Snapshot taken before Controls.Clear so the removed rows can still be disposed
            // afterwards.
            var items = new ArrayList(Controls);
            Controls.Clear();
            _items.Clear();

            foreach (Control c in items)
            {
                c.Dispose();
            }
        }

        /// <summary>
        /// Selects the row whose Tag is the same reference as tag and deselects all others; with no
        /// match every row ends up deselected, and ItemSelected is not raised.
        /// </summary>
        public void SelectItem(object tag)
        {
            foreach (AdvancedListSelectorItem item in _items)
            {
                if (item.Tag == tag)
                {
                    item.Selected = true;
                }
                else
                {
                    item.Selected = false;
                }
            }
        }

        private void UpdateDisplay()
        {
            var i = 0;
            foreach (AdvancedListSelectorItem item in _items)
            {
                // Example: with 5 rows and no scrolling, the last row (i = 4) sits at Top 80.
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
            var item = sender as AdvancedListSelectorItem;

            object data = item.Tag;

            // Only other rows are cleared; the clicked row was already selected by its own
            // OnClick, so it is left as the only selected row.
            foreach (AdvancedListSelectorItem aitem in _items)
            {
                if (aitem != item && aitem.Selected)
                {
                    aitem.Selected = false;
                }
            }

            // Raised after the selection is settled, so handlers see only the clicked row
            // selected.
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
        /// Label row whose _pressed flag is its lasting selection, set by a click and cleared only
        /// through Selected.
        /// </summary>
        public class AdvancedListSelectorItem : Label
        {
            private Color _originalBackColor;
            private Color _highlightColor;
            private Color _highlightColor2;
            private bool _pressed;
            private bool _customBackground;
            private Icon _icon;

            public bool Selected
            {
                get { return _pressed; }
                set
                {
                    _pressed = value;

                    if (!_pressed)
                    {
                        // Deselecting drops the gradient and restores the color saved before the
                        // first highlight.
                        _customBackground = false;
                        BackColor = _originalBackColor;
                    }
                    else
                    {
                        // Selecting applies the hover highlight even when the mouse is not over
                        // the row; with no HighlightColor only the 1-pixel shift shows.
                        SetBackgroundColors();
                    }
                    Invalidate();
                }
            }

            public override string Text
            {
                get { return base.Text; }
                set
                {
                    // Removes single ampersands before any other character, so "Save &As" becomes
                    // "Save As".
                    base.Text = Regex.Replace(value, "&(?<ltr>[^&])", "${ltr}");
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

            private Color _borderColor = Color.Empty;

            public AdvancedListSelectorItem()
            {
                Cursor = Cursors.Hand;
                TextAlign = ContentAlignment.MiddleLeft;
            }

            protected override void OnMouseEnter(EventArgs e)
            {
                SetBackgroundColors();
                base.OnMouseEnter(e);
            }

            private void SetBackgroundColors()
            {
                if (Color.Empty != HighlightColor)
                {
                    if (Color.Empty != HighlightColor2)
                    {
                        _customBackground = true;
                        Invalidate();
                    }
                    else
                    {
                        // BackColor is saved only when it is not already the highlight, so
                        // hovering a selected row cannot overwrite the saved color with the
                        // highlight itself.
                        if (BackColor != HighlightColor)
                        {
                            _originalBackColor = BackColor;
                        }
                        BackColor = HighlightColor;
                    }
                }
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                // A selected row keeps its highlight when the mouse leaves.
                if (!_pressed)
                {
                    _customBackground = false;
                    BackColor = _originalBackColor;
                }
                Invalidate();
                base.OnMouseLeave(e);
            }

            protected override void OnClick(EventArgs e)
            {
                // Set before base.OnClick raises Click, so the row already counts as selected when
                // the list's Item_Click clears the others.
                _pressed = true;
                Invalidate();
                base.OnClick(e);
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
                        // Selected rows draw the gradient reversed.
                        top = _highlightColor2;
                        bottom = _highlightColor;
                    }

                    using (var lgb = new LinearGradientBrush(DisplayRectangle, top, bottom, 45))
                    {
                        pevent.Graphics.FillRectangle(lgb, DisplayRectangle);
                    }

                    if (Color.Empty != _borderColor)
                    {
                        using (var p = new Pen(_borderColor, 1))
                        {
                            // Width - 1 and Height - 1 keep the 1-pixel outline inside the row.
                            pevent.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
                        }
                    }
                }
                else
                {
                    base.OnPaintBackground(pevent);
                }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                var left = 0;
                var top = 0;
                var offset = 0;

                if (_pressed)
                {
                    // While selected, icon and text shift 1 pixel right and down.
                    top = offset = 1;
                }

                if (Icon != null)
                {
                    var iconTop = (int) ((Height - Icon.Height)/2.0);
                    e.Graphics.DrawIcon(Icon, 3 + offset, iconTop + top);
                    left += Icon.Width + 6;
                }

                var text = Text;
                var extra = "";

                // Trims one character per pass and appends "..." until text, icon space and offset
                // fit in Width; a row too narrow for any character draws just "...".
                while ((e.Graphics.MeasureString(text + extra, Font).Width + left + offset) > Width && text.Length > 0)
                {
                    text = text.Substring(0, text.Length - 1);
                    extra = "...";
                }

                SizeF size = e.Graphics.MeasureString(text + extra, Font);
                // Vertical centering: a 14-pixel-high string in a 20-pixel row starts at 3.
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
