// Stand-in for DevExpress.XtraLayout.LayoutControl: a scrolling panel holding the controls of its
// items where the designer placed them, a caption label beside each item's control, items shown
// or hidden by their Visibility, and a customization window listing the hidden items.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraLayout.Customization;
using DevExpress.XtraLayout.Helpers;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout
{
    public class OptionsFocus
    {
        /// <summary>
        /// Only stored in this stub: FocusHelper moves focus in the controls' own tab order,
        /// whereas in DevExpress this setting decides whether focus runs across rows or down
        /// columns.
        /// </summary>
        public MoveFocusDirection MoveFocusDirection { get; set; }

        public bool AllowFocusReadonlyEditors { get; set; }

        public bool AllowFocusControlOnActivatedTabPage { get; set; }
    }

    public class HiddenItemCollection : List<BaseLayoutItem>
    {
        internal event EventHandler Changed;

        public new void AddRange(IEnumerable<BaseLayoutItem> items)
        {
            base.AddRange(items);
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }

    public class LayoutItemCollection : List<BaseLayoutItem>
    {
        public BaseLayoutItem FindByName(string name)
        {
            return Find(delegate(BaseLayoutItem item) { return item.Name == name; });
        }
    }

    public class LayoutControl : Panel, ISupportInitialize
    {
        private readonly HiddenItemCollection _hiddenItems = new HiddenItemCollection();
        private readonly Dictionary<LayoutControlItem, Label> _captions = new Dictionary<LayoutControlItem, Label>();
        private readonly OptionsFocus _optionsFocus = new OptionsFocus();
        private readonly OptionsItemText _optionsItemText = new OptionsItemText();
        private readonly UserLookAndFeel _lookAndFeel = new UserLookAndFeel();
        private readonly FocusHelper _focusHelper;
        private LayoutControlGroup _root;
        private Type _customizationFormType = typeof(CustomizationForm);
        private CustomizationForm _customizationForm;
        private byte[] _defaultLayout;
        private int _updateCount;

        public LayoutControl()
        {
            AutoScroll = true;
            AllowCustomizationMenu = true;
            _focusHelper = new FocusHelper(this);
            _hiddenItems.Changed += delegate { ShowAll(); };
        }

        public LayoutControlGroup Root
        {
            get { return _root; }
            set
            {
                _root = value;
                if (value != null)
                    Adopt(value);
            }
        }

        /// <summary>
        /// Every item of the layout: the root group, its items at any depth, and the hidden items.
        /// </summary>
        public LayoutItemCollection Items
        {
            get
            {
                LayoutItemCollection items = new LayoutItemCollection();
                Collect(_root, items);
                foreach (BaseLayoutItem item in _hiddenItems)
                    Collect(item, items);
                return items;
            }
        }

        public HiddenItemCollection HiddenItems
        {
            get { return _hiddenItems; }
        }

        public bool AllowCustomizationMenu { get; set; }

        public string LayoutVersion { get; set; }

        public OptionsFocus OptionsFocus
        {
            get { return _optionsFocus; }
        }

        public OptionsItemText OptionsItemText
        {
            get { return _optionsItemText; }
        }

        public UserLookAndFeel LookAndFeel
        {
            // Only stored in this stub: no skin or style from it is applied, unlike DevExpress,
            // where it sets how the layout is painted.
            get { return _lookAndFeel; }
        }

        public FocusHelper FocusHelper
        {
            get { return _focusHelper; }
        }

        /// <summary>
        /// The open customization window, or null.
        /// </summary>
        public CustomizationForm CustomizationForm
        {
            get { return _customizationForm; }
        }

        public event EventHandler ShowCustomization;
        public event EventHandler HideCustomization;
        public event LayoutMenuEventHandler ShowContextMenu;
        public event LayoutUpgadeEventHandler LayoutUpgrade;

        public void BeginInit()
        {
            _updateCount++;
        }

        public void EndInit()
        {
            EndUpdate();
        }

        public void BeginUpdate()
        {
            _updateCount++;
        }

        public void EndUpdate()
        {
            if (_updateCount > 0)
                _updateCount--;
            if (_updateCount == 0)
                ShowAll();
        }

        /// <summary>
        /// Has ShowCustomizationForm open a window of the given type (a CustomizationForm).
        /// </summary>
        public void RegisterUserCustomizatonForm(Type formType)
        {
            _customizationFormType = formType;
        }

        public void ShowCustomizationForm()
        {
            if (_customizationForm == null)
            {
                _customizationForm = (CustomizationForm)Activator.CreateInstance(_customizationFormType);
                _customizationForm.Attach(this);
                _customizationForm.FormClosed += delegate { HideCustomizationForm(); };
            }
            _customizationForm.Show(FindForm());
            if (ShowCustomization != null)
                ShowCustomization(this, EventArgs.Empty);
        }

        public void HideCustomizationForm()
        {
            CustomizationForm form = _customizationForm;
            if (form == null)
                return;
            if (HideCustomization != null)
                HideCustomization(this, EventArgs.Empty);
            _customizationForm = null;
            if (!form.IsDisposed)
                form.Close();
        }

        /// <summary>
        /// Keeps the current layout as the one RestoreDefaultLayout goes back to.
        /// </summary>
        public void SetDefaultLayout()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                SaveLayoutToStream(stream);
                _defaultLayout = stream.ToArray();
            }
        }

        public void RestoreDefaultLayout()
        {
            if (_defaultLayout == null)
                return;
            using (MemoryStream stream = new MemoryStream(_defaultLayout))
                RestoreLayoutFromStream(stream);
        }

        /// <summary>
        /// Writes the layout version and, per named item, whether it is hidden.
        /// </summary>
        public void SaveLayoutToStream(Stream stream)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CloseOutput = false;
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                // Only the version and each named item's visibility and hidden state are written
                // here, whereas a DevExpress saved layout also keeps where each item sits and how
                // large it is.
                writer.WriteStartElement("LayoutControl");
                writer.WriteAttributeString("Version", LayoutVersion ?? string.Empty);
                foreach (BaseLayoutItem item in Items)
                {
                    if (string.IsNullOrEmpty(item.Name))
                        continue;
                    writer.WriteStartElement("Item");
                    writer.WriteAttributeString("Name", item.Name);
                    writer.WriteAttributeString("Visibility", item.Visibility.ToString());
                    writer.WriteAttributeString("Hidden", _hiddenItems.Contains(item) ? "true" : "false");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            stream.Position = 0;
        }

        /// <summary>
        /// Reads a layout SaveLayoutToStream wrote; when its version is not LayoutVersion, raises
        /// LayoutUpgrade with the saved version after applying it.
        /// </summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            XmlDocument document = new XmlDocument();
            document.Load(stream);
            XmlElement root = document.DocumentElement;
            if (root == null || root.Name != "LayoutControl")
                throw new InvalidDataException("The stream holds no layout.");
            LayoutItemCollection items = Items;
            BeginUpdate();
            try
            {
                foreach (XmlElement element in root.SelectNodes("Item"))
                {
                    BaseLayoutItem item = items.FindByName(element.GetAttribute("Name"));
                    if (item == null)
                        continue;
                    LayoutVisibility visibility;
                    if (Enum.TryParse(element.GetAttribute("Visibility"), out visibility))
                        item.Visibility = visibility;
                    bool hidden = element.GetAttribute("Hidden") == "true";
                    if (hidden && !_hiddenItems.Contains(item))
                        _hiddenItems.Add(item);
                    else if (!hidden)
                        _hiddenItems.Remove(item);
                }
            }
            finally
            {
                EndUpdate();
            }
            string version = root.GetAttribute("Version");
            if (version != (LayoutVersion ?? string.Empty) && LayoutUpgrade != null)
                LayoutUpgrade(this, new LayoutUpgadeEventArgs(version));
        }

        internal void Adopt(BaseLayoutItem item)
        {
            item.Owner = this;
            LayoutControlGroup group = item as LayoutControlGroup;
            if (group != null)
            {
                foreach (BaseLayoutItem child in group.Items)
                {
                    child.Parent = group;
                    Adopt(child);
                }
            }
            ShowItem(item);
        }

        /// <summary>
        /// Shows or hides an item's control and caption, and those of a group's items.
        /// </summary>
        internal void ShowItem(BaseLayoutItem item)
        {
            if (_updateCount > 0)
                return;
            LayoutControlGroup group = item as LayoutControlGroup;
            if (group != null)
            {
                foreach (BaseLayoutItem child in group.Items)
                    ShowItem(child);
                return;
            }
            LayoutControlItem controlItem = item as LayoutControlItem;
            if (controlItem == null || controlItem.Control == null)
                return;
            Control control = controlItem.Control;
            if (control.Parent == null)
                Controls.Add(control);
            // The library places the control itself; left unanchored on this panel, Windows Forms
            // would centre it again each time the scrolled area grows (over the items below it).
            if (control.Anchor == AnchorStyles.None)
                control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            bool shown = item.IsShown;
            control.Visible = shown && controlItem.ContentVisible;
            Label caption;
            _captions.TryGetValue(controlItem, out caption);
            bool showCaption = shown && item.TextVisible && !string.IsNullOrEmpty(item.Text);
            if (!showCaption)
            {
                if (caption != null)
                    caption.Visible = false;
                return;
            }
            if (caption == null)
            {
                // The caption is a plain Label in the panel's font, so the item's
                // AppearanceItemCaption is not applied, unlike DevExpress, which paints item
                // captions with it.
                caption = new Label();
                caption.AutoSize = false;
                caption.TextAlign = ContentAlignment.MiddleLeft;
                _captions[controlItem] = caption;
                Controls.Add(caption);
            }
            // Each caption's width comes from its own TextSize or its measured text, and the
            // layout's OptionsItemText is never read, whereas DevExpress can give all captions one
            // common width according to TextAlignMode.
            int width = controlItem.TextSize.Width > 0 ? controlItem.TextSize.Width : TextRenderer.MeasureText(item.Text, Font).Width;
            int distance = controlItem.TextToControlDistance > 0 ? controlItem.TextToControlDistance : 5;
            caption.Text = item.Text;
            // The caption always goes left of the control, level with its top, whatever the item's
            // TextLocation says, whereas DevExpress places the caption on the side TextLocation
            // names.
            caption.Bounds = new Rectangle(control.Left - distance - width, control.Top, width, Math.Min(control.Height, 20));
            caption.Visible = true;
        }

        internal void ReleaseControl(LayoutControlItem item)
        {
            Label caption;
            if (_captions.TryGetValue(item, out caption))
                caption.Visible = false;
        }

        private void ShowAll()
        {
            if (_root != null)
                ShowItem(_root);
            foreach (BaseLayoutItem item in _hiddenItems)
            {
                item.Owner = this;
                ShowItem(item);
            }
        }

        private static void Collect(BaseLayoutItem item, LayoutItemCollection items)
        {
            if (item == null || items.Contains(item))
                return;
            items.Add(item);
            LayoutControlGroup group = item as LayoutControlGroup;
            if (group != null)
            {
                foreach (BaseLayoutItem child in group.Items)
                    Collect(child, items);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right || !AllowCustomizationMenu)
                return;
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add("Customize Layout", null, delegate { ShowCustomizationForm(); });
            if (ShowContextMenu != null)
                ShowContextMenu(this, new LayoutMenuEventArgs(menu));
            menu.Closed += delegate { menu.Dispose(); };
            menu.Show(this, e.Location);
        }
    }
}

namespace DevExpress.XtraLayout.Helpers
{
    /// <summary>
    /// Lists a layout item and every item under it.
    /// </summary>
    public class FlatItemsList
    {
        public List<BaseLayoutItem> GetItemsList(BaseLayoutItem item)
        {
            List<BaseLayoutItem> items = new List<BaseLayoutItem>();
            Add(item, items);
            return items;
        }

        private static void Add(BaseLayoutItem item, List<BaseLayoutItem> items)
        {
            if (item == null)
                return;
            items.Add(item);
            LayoutControlGroup group = item as LayoutControlGroup;
            if (group != null)
            {
                foreach (BaseLayoutItem child in group.Items)
                    Add(child, items);
            }
        }
    }

    /// <summary>
    /// Moves the focus among the controls of a layout control in tab order.
    /// </summary>
    public class FocusHelper
    {
        private readonly LayoutControl _layout;

        internal FocusHelper(LayoutControl layout)
        {
            _layout = layout;
        }

        public void FocusFirst()
        {
            _layout.SelectNextControl(null, true, true, true, true);
        }

        /// <summary>
        /// Tab moves to the next control, Shift+Tab to the previous; other keys are not handled.
        /// </summary>
        public bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData & Keys.KeyCode) != Keys.Tab)
                return false;
            Form form = _layout.FindForm();
            Control active = form == null ? null : form.ActiveControl;
            while (active is ContainerControl && ((ContainerControl)active).ActiveControl != null)
                active = ((ContainerControl)active).ActiveControl;
            return _layout.SelectNextControl(active, (keyData & Keys.Shift) != Keys.Shift, true, true, true);
        }
    }
}
