// Stand-in for Crownwood.Magic.Controls.TabControl and TabPage: a Windows Forms TabControl whose tab
// headers can be hidden, whose unselected titles take their own colour, whose pages are found by title,
// and which reports a change of page through a public OnSelectionChanged hook and the SelectionChanged event.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.Magic.Controls
{
    public class TabControl : System.Windows.Forms.TabControl
    {
        // Nested, so derived tab controls name them without a using.
        public enum VisualAppearance
        {
            MultiDocument,
            MultiBox
        }

        public enum HideTabsModes
        {
            ShowAlways,
            HideAlways
        }

        // The library's own header parts; the Windows Forms tab control draws its own, so these stay unset.
        protected Button _closeButton;
        protected Button _leftArrow;
        protected Button _rightArrow;
        protected Panel _hostPanel;

        private VisualAppearance _appearance = VisualAppearance.MultiDocument;
        private HideTabsModes _hideTabsMode = HideTabsModes.ShowAlways;
        private Color _textInactiveColor = Color.Empty;
        private Crownwood.Magic.Collections.TabPageCollection _pages;

        public TabControl()
        {
            DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        public event EventHandler SelectionChanged;

        public new VisualAppearance Appearance
        {
            get { return _appearance; }
            set { _appearance = value; }
        }

        public HideTabsModes HideTabsMode
        {
            get { return _hideTabsMode; }
            set
            {
                _hideTabsMode = value;
                if (value == HideTabsModes.HideAlways)
                {
                    // A one-pixel fixed header is the nearest a Windows Forms tab control comes to none.
                    base.Appearance = TabAppearance.FlatButtons;
                    SizeMode = TabSizeMode.Fixed;
                    ItemSize = new Size(0, 1);
                }
                else
                {
                    base.Appearance = TabAppearance.Normal;
                    SizeMode = TabSizeMode.Normal;
                }
            }
        }

        public bool PositionTop
        {
            get { return Alignment == TabAlignment.Top; }
            set { Alignment = value ? TabAlignment.Top : TabAlignment.Bottom; }
        }

        public Color TextInactiveColor
        {
            get { return _textInactiveColor; }
            set { _textInactiveColor = value; Invalidate(); }
        }

        public new Crownwood.Magic.Collections.TabPageCollection TabPages
        {
            get { return _pages ?? (_pages = new Crownwood.Magic.Collections.TabPageCollection(this)); }
        }

        public new TabPage SelectedTab
        {
            get { return base.SelectedTab as TabPage; }
            set { base.SelectedTab = value; }
        }

        public virtual void OnSelectionChanged(EventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            OnSelectionChanged(e);
        }

        /// <summary>
        /// The library lays its pages over the area below the tabs as soon as it is sized; Mono's
        /// tab control sizes them only once it has a window. A screen built into a page before
        /// then is laid out in the page's default 200 x 100, and a Mono panel keeps each anchored
        /// field's distance to its right edge as it stands when the panel's window is made.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            foreach (System.Windows.Forms.TabPage page in base.TabPages)
                page.Bounds = DisplayRectangle;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            if (_hideTabsMode == HideTabsModes.HideAlways || e.Index < 0 || e.Index >= TabPages.Count)
                return;
            bool selected = e.Index == SelectedIndex;
            Color color = selected || _textInactiveColor.IsEmpty ? ForeColor : _textInactiveColor;
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, e.Bounds, color,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }
    }

    public class TabPage : System.Windows.Forms.TabPage
    {
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// Whether the page is its tab control's selected page; setting it selects the page.
        /// </summary>
        public bool Selected
        {
            get
            {
                System.Windows.Forms.TabControl owner = Parent as System.Windows.Forms.TabControl;
                return owner != null && owner.SelectedTab == this;
            }
            set
            {
                System.Windows.Forms.TabControl owner = Parent as System.Windows.Forms.TabControl;
                if (value && owner != null)
                    owner.SelectedTab = this;
            }
        }
    }
}

namespace Crownwood.Magic.Collections
{
    using Crownwood.Magic.Controls;

    /// <summary>
    /// The tab control's pages; a page is found by its title.
    /// </summary>
    public class TabPageCollection : System.Windows.Forms.TabControl.TabPageCollection
    {
        public TabPageCollection(System.Windows.Forms.TabControl owner)
            : base(owner)
        {
        }

        /// <summary>
        /// The page at the index (a Crownwood page: the callers add no other kind).
        /// </summary>
        public new TabPage this[int index]
        {
            get { return base[index] as TabPage; }
        }

        /// <summary>
        /// The page with this title, or null.
        /// </summary>
        public new TabPage this[string title]
        {
            get
            {
                foreach (System.Windows.Forms.TabPage page in this)
                {
                    if (page.Text == title)
                        return page as TabPage;
                }
                return null;
            }
        }
    }
}
