// Stands in for the Infragistics toolbar tools (ToolBase, ButtonTool, StateButtonTool, PopupMenuTool, ComboBoxTool), each shown as a
// Windows Forms ToolStrip item: a menu item inside menus, a button or drop-down on toolbars.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public class ToolsCollection : IEnumerable
    {
        private readonly List<ToolBase> _tools = new List<ToolBase>();
        private readonly Action<ToolBase> _added;

        internal ToolsCollection(Action<ToolBase> added) { _added = added; }

        public int Count { get { return _tools.Count; } }

        /// <summary>
        /// Null when no tool has the key.
        /// </summary>
        public ToolBase this[string key] { get { return _tools.Find(t => t.Key == key); } }

        public void Add(ToolBase tool)
        {
            _tools.Add(tool);
            _added(tool);
        }

        public IEnumerator GetEnumerator() { return _tools.GetEnumerator(); }
    }

    public abstract class ToolBase
    {
        private ToolStripItemCollection _ownerItems;
        private ToolStripSeparator _separator;
        private bool _inMenu;

        protected ToolBase(string key)
        {
            Key = key;
            SharedProps = new SharedProps(this);
            InstanceProps = new InstanceProps(this);
        }

        public string Key { get; private set; }
        public object Tag { get; set; }
        public SharedProps SharedProps { get; private set; }
        public InstanceProps InstanceProps { get; private set; }
        public UltraToolbarsManager ToolbarsManager { get; internal set; }

        public Shortcut ShortcutResolved { get { return SharedProps.Shortcut; } }

        public event ToolClickEventHandler ToolClick;
        public event BeforeToolDropdownEventHandler BeforeToolDropdown;
        public event ToolDropdownEventHandler AfterToolCloseup;
        public event ToolEventHandler AfterToolActivate;
        public event ToolEventHandler AfterToolDeactivate;

        /// <summary>
        /// The item that shows this tool, once it is placed on a toolbar or menu.
        /// </summary>
        internal ToolStripItem Item { get; private set; }

        internal void Place(ToolStripItemCollection items, bool inMenu)
        {
            _ownerItems = items;
            _inMenu = inMenu;
            Item = CreateItem(inMenu);
            items.Add(Item);
            Refresh();
        }

        protected abstract ToolStripItem CreateItem(bool inMenu);

        internal virtual void Refresh()
        {
            if (Item == null) return;
            Item.Text = SharedProps.Caption;
            Item.Available = SharedProps.Visible;

            bool large = !_inMenu && ToolbarsManager != null && ToolbarsManager.UseLargeImagesOnToolbar;
            AppearancesHolder images = large ? SharedProps.AppearancesLarge : SharedProps.AppearancesSmall;
            Item.Image = images.Appearance.ImageAsBitmap;
            if (!_inMenu && Item.Image != null) Item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

            ToolStripMenuItem menuItem = Item as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.ShortcutKeyDisplayString = SharedProps.Shortcut == Shortcut.None
                    ? null : new KeysConverter().ConvertToString((Keys)SharedProps.Shortcut);
                menuItem.ShowShortcutKeys = true;
            }

            if (InstanceProps.IsFirstInGroup && _ownerItems != null)
            {
                if (_separator == null)
                {
                    _separator = new ToolStripSeparator();
                    _ownerItems.Insert(_ownerItems.IndexOf(Item), _separator);
                }
                _separator.Available = Item.Available;
            }
            else if (_separator != null)
            {
                _ownerItems.Remove(_separator);
                _separator = null;
            }
        }

        /// <summary>
        /// Raises ToolClick on the tool and then on its toolbars manager.
        /// </summary>
        internal void OnToolClick()
        {
            ToolClickEventArgs e = new ToolClickEventArgs(this);
            if (ToolClick != null) ToolClick(this, e);
            if (ToolbarsManager != null) ToolbarsManager.OnToolClick(e);
        }

        internal void OnBeforeToolDropdown()
        {
            if (BeforeToolDropdown != null) BeforeToolDropdown(this, new BeforeToolDropdownEventArgs(this));
        }

        internal void OnAfterToolCloseup()
        {
            if (AfterToolCloseup != null) AfterToolCloseup(this, new ToolDropdownEventArgs(this));
        }

        internal void OnAfterToolActivate()
        {
            if (AfterToolActivate != null) AfterToolActivate(this, new ToolEventArgs(this));
        }

        internal void OnAfterToolDeactivate()
        {
            if (AfterToolDeactivate != null) AfterToolDeactivate(this, new ToolEventArgs(this));
        }
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key) : base(key) { }

        protected override ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripItem item = inMenu ? new ToolStripMenuItem() : new ToolStripButton();
            item.Click += delegate { OnToolClick(); };
            return item;
        }
    }

    /// <summary>
    /// A click toggles Checked; every change of Checked, by click or by code, raises ToolClick.
    /// </summary>
    public class StateButtonTool : ToolBase
    {
        private bool _checked;

        public StateButtonTool(string key) : base(key) { }

        public StateButtonMenuDisplayStyle MenuDisplayStyle { get; set; }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value) return;
                _checked = value;
                Refresh();
                OnToolClick();
            }
        }

        protected override ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripItem item = inMenu ? new ToolStripMenuItem() : new ToolStripButton();
            item.Click += delegate { Checked = !Checked; };
            return item;
        }

        internal override void Refresh()
        {
            base.Refresh();
            if (Item is ToolStripMenuItem) ((ToolStripMenuItem)Item).Checked = _checked;
            else if (Item is ToolStripButton) ((ToolStripButton)Item).Checked = _checked;
        }
    }

    public class PopupMenuTool : ToolBase
    {
        public PopupMenuTool(string key) : base(key)
        {
            Tools = new ToolsCollection(Tool_Added);
        }

        public ToolsCollection Tools { get; private set; }

        protected override ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripDropDownItem item = inMenu ? new ToolStripMenuItem() : new ToolStripDropDownButton();
            item.DropDownOpening += delegate { OnBeforeToolDropdown(); };
            item.DropDownClosed += delegate { OnAfterToolCloseup(); };
            foreach (ToolBase tool in Tools)
            {
                tool.Place(item.DropDownItems, true);
            }
            return item;
        }

        private void Tool_Added(ToolBase tool)
        {
            if (tool.ToolbarsManager == null) tool.ToolbarsManager = ToolbarsManager;
            ToolStripDropDownItem item = Item as ToolStripDropDownItem;
            if (item != null) tool.Place(item.DropDownItems, true);
        }
    }

    /// <summary>
    /// Shown as a ToolStripComboBox filled from ValueList; Text is kept here, so a text the list does not
    /// hold is still remembered. As the real tool, its edit portion takes typed text (which replaces a
    /// pick from the list) unless DropDownStyle is DropDownList, and Enter raises ToolClick.
    /// </summary>
    public class ComboBoxTool : ToolBase
    {
        private readonly ValueList _valueList = new ValueList();
        private Appearance _editAppearance;
        private string _text = string.Empty;
        private bool _syncing;

        public ComboBoxTool(string key) : base(key)
        {
            _valueList.ValueListItems.Changed += delegate { SyncItems(); };
        }

        /// <summary>
        /// AutoComplete is only stored here, and the edit portion never completes typed text from
        /// the list. In the real tool, setting it to true makes typed text complete from the list.
        /// </summary>
        public bool AutoComplete { get; set; }
        public DropDownStyle DropDownStyle { get; set; }
        public ValueList ValueList { get { return _valueList; } }

        public Appearance EditAppearance
        {
            get
            {
                if (_editAppearance == null)
                {
                    _editAppearance = new Appearance();
                    _editAppearance.Changed += delegate { Refresh(); };
                }
                return _editAppearance;
            }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? string.Empty;
                if (Combo != null && Combo.Text != _text)
                {
                    _syncing = true;
                    Combo.Text = _text;
                    _syncing = false;
                }
            }
        }

        /// <summary>
        /// The selected item's data value, else the text; null when both are empty.
        /// </summary>
        public object Value
        {
            get
            {
                if (_valueList.SelectedItem != null) return _valueList.SelectedItem.DataValue;
                return _text.Length == 0 ? null : _text;
            }
        }

        private ToolStripComboBox Combo { get { return Item as ToolStripComboBox; } }

        protected override ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripComboBox combo = new ToolStripComboBox();
            combo.DropDownStyle = DropDownStyle == DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            combo.DropDown += delegate { OnBeforeToolDropdown(); };
            combo.DropDownClosed += delegate { SyncSelection(); OnAfterToolCloseup(); };
            combo.SelectedIndexChanged += delegate { SyncSelection(); };
            combo.TextUpdate += delegate { if (!_syncing) { _text = Combo.Text; _valueList.SelectedItem = null; } };
            combo.KeyDown += (sender, e) => { if (e.KeyCode == Keys.Enter) OnToolClick(); };
            combo.Enter += delegate { OnAfterToolActivate(); };
            combo.Leave += delegate { OnAfterToolDeactivate(); };
            return combo;
        }

        internal override void Refresh()
        {
            base.Refresh();
            if (Combo == null) return;
            if (SharedProps.Width > 0) Combo.Width = SharedProps.Width;
            if (_editAppearance != null && !_editAppearance.ForeColor.IsEmpty) Combo.ForeColor = _editAppearance.ForeColor;
            if (Combo.Items.Count != _valueList.ValueListItems.Count) SyncItems();
            if (Combo.Text != _text)
            {
                _syncing = true;
                Combo.Text = _text;
                _syncing = false;
            }
        }

        private void SyncItems()
        {
            if (Combo == null) return;
            _syncing = true;
            Combo.Items.Clear();
            foreach (ValueListItem item in _valueList.ValueListItems) Combo.Items.Add(item);
            _syncing = false;
        }

        private void SyncSelection()
        {
            if (_syncing || Combo == null) return;
            ValueListItem item = Combo.SelectedItem as ValueListItem;
            if (item == null) return;
            _valueList.SelectedItem = item;
            _text = item.ToString();
        }
    }
}
