// Stand-in for the DevExpress.XtraLayout items: a captioned place for one control
// (LayoutControlItem), empty space, and groups of items; the layout control shows each item's
// control with its caption beside it and hides the items made invisible.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility
    {
        Always,
        Never,
        OnlyInCustomization,
        OnlyInRuntime
    }

    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom)
            : this()
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int Left { get; set; }

        public int Right { get; set; }

        public int Top { get; set; }

        public int Bottom { get; set; }
    }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType
    {
        Default,
        SupportHorzAlignment,
        Custom
    }

    public enum TextAlignMode
    {
        UseParentOptions,
        AlignInGroups,
        AlignInLayoutControl,
        AutoSize,
        CustomSize
    }

    public enum MoveFocusDirection
    {
        AcrossThenDown,
        DownThenAcross
    }

    public class OptionsItemText
    {
        public int TextToControlDistance { get; set; }

        public TextAlignMode TextAlignMode { get; set; }
    }

    public class BaseLayoutItem : ISupportInitialize
    {
        private readonly AppearanceObject _appearanceItemCaption = new AppearanceObject();
        private LayoutVisibility _visibility;
        private string _text;
        private bool _textVisible = true;
        private Size _textSize;

        public string Name { get; set; }

        public string Text
        {
            get { return _text; }
            set { _text = value; OnChanged(); }
        }

        public bool TextVisible
        {
            get { return _textVisible; }
            set { _textVisible = value; OnChanged(); }
        }

        public string CustomizationFormText { get; set; }

        /// <summary>
        /// The width and height of the caption beside the item's control.
        /// </summary>
        public Size TextSize
        {
            get { return _textSize; }
            set { _textSize = value; OnChanged(); }
        }

        /// <summary>
        /// The name of the group holding the item; "Customization" while the item is hidden.
        /// </summary>
        public string ParentName
        {
            get
            {
                if (Owner != null && Owner.HiddenItems.Contains(this))
                    return "Customization";
                return Parent == null ? string.Empty : Parent.Name;
            }
        }

        public Point Location { get; set; }

        public Size Size { get; set; }

        /// <summary>
        /// MinSize, MaxSize, Padding and Spacing are only stored in this stub and change no
        /// control's size or place, whereas DevExpress lays items out within them.
        /// </summary>
        public Size MinSize { get; set; }

        public Size MaxSize { get; set; }

        public Utils.Padding Padding { get; set; }

        public Utils.Padding Spacing { get; set; }

        public bool AllowHide { get; set; }

        public bool ShowInCustomizationForm { get; set; }

        public Locations TextLocation { get; set; }

        public AppearanceObject AppearanceItemCaption
        {
            get { return _appearanceItemCaption; }
        }

        /// <summary>
        /// Never hides the item and what it holds; Always shows it.
        /// </summary>
        public LayoutVisibility Visibility
        {
            get { return _visibility; }
            set { _visibility = value; OnChanged(); }
        }

        /// <summary>
        /// The layout control the item is shown in, once its group is.
        /// </summary>
        internal LayoutControl Owner { get; set; }

        internal LayoutControlGroup Parent { get; set; }

        internal bool IsShown
        {
            get
            {
                if (_visibility == LayoutVisibility.Never || _visibility == LayoutVisibility.OnlyInCustomization)
                    return false;
                if (Owner != null && Owner.HiddenItems.Contains(this))
                    return false;
                return Parent == null || Parent.IsShown;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected void OnChanged()
        {
            if (Owner != null)
                Owner.ShowItem(this);
        }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        private Control _control;
        private bool _contentVisible = true;
        private int _textToControlDistance;

        public LayoutControlItem()
        {
            AllowHide = true;
            ShowInCustomizationForm = true;
        }

        public Control Control
        {
            get { return _control; }
            set
            {
                if (_control != null && Owner != null)
                    Owner.ReleaseControl(this);
                _control = value;
                OnChanged();
            }
        }

        /// <summary>
        /// False hides the control while the item keeps its place and caption.
        /// </summary>
        public bool ContentVisible
        {
            get { return _contentVisible; }
            set { _contentVisible = value; OnChanged(); }
        }

        public int TextToControlDistance
        {
            get { return _textToControlDistance; }
            set { _textToControlDistance = value; OnChanged(); }
        }

        public SizeConstraintsType SizeConstraintsType { get; set; }

        public ContentAlignment ImageAlignment { get; set; }
    }

    public class EmptySpaceItem : BaseLayoutItem
    {
        public EmptySpaceItem()
        {
            TextVisible = false;
        }
    }

    public class LayoutGroupItemCollection : Collection<BaseLayoutItem>
    {
        private readonly LayoutControlGroup _group;

        internal LayoutGroupItemCollection(LayoutControlGroup group)
        {
            _group = group;
        }

        public void AddRange(BaseLayoutItem[] items)
        {
            foreach (BaseLayoutItem item in items)
                Add(item);
        }

        /// <summary>
        /// The group's items, in their order.
        /// </summary>
        public List<BaseLayoutItem> ConvertToTypedList()
        {
            return new List<BaseLayoutItem>(this);
        }

        protected override void InsertItem(int index, BaseLayoutItem item)
        {
            base.InsertItem(index, item);
            item.Parent = _group;
            if (_group.Owner != null)
                _group.Owner.Adopt(item);
        }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        private readonly LayoutGroupItemCollection _items;
        private readonly OptionsItemText _optionsItemText = new OptionsItemText();

        public LayoutControlGroup()
        {
            _items = new LayoutGroupItemCollection(this);
            AllowHide = true;
            ShowInCustomizationForm = true;
            Expanded = true;
            GroupBordersVisible = true;
        }

        public LayoutGroupItemCollection Items
        {
            get { return _items; }
        }

        public OptionsItemText OptionsItemText
        {
            get { return _optionsItemText; }
        }

        /// <summary>
        /// Only stored: this stub draws no group border or group caption, unlike DevExpress, which
        /// draws them while this is true.
        /// </summary>
        public bool GroupBordersVisible { get; set; }

        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }

        /// <summary>
        /// Only stored: setting it to false collapses nothing in this stub, whereas a collapsed
        /// DevExpress group hides its items.
        /// </summary>
        public bool Expanded { get; set; }

        public bool ExpandButtonVisible { get; set; }

        public bool ExpandOnDoubleClick { get; set; }
    }

    public class LayoutMenuEventArgs : EventArgs
    {
        public LayoutMenuEventArgs(ContextMenuStrip menu)
        {
            Menu = menu;
        }

        public ContextMenuStrip Menu { get; private set; }
    }

    public delegate void LayoutMenuEventHandler(object sender, LayoutMenuEventArgs e);
}
