// Stand-in for the DevExpress layout customization window: a tool window listing the layout's
// hidden items; double-clicking one shows it again.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraLayout.Customization.Controls;

namespace DevExpress.XtraLayout.Customization
{
    /// <summary>
    /// This stub's window holds only a list of hidden items, and double-clicking one shows it
    /// again; the DevExpress customization form also shows the layout tree and lets items be
    /// dragged back into the layout.
    /// </summary>
    public class CustomizationForm : Form
    {
        private readonly HiddenItemsList _hiddenItems = new HiddenItemsList();

        public CustomizationForm()
        {
            Text = "Customization";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            Size = new Size(220, 320);
            _hiddenItems.Dock = DockStyle.Fill;
            Controls.Add(_hiddenItems);
        }

        internal void Attach(LayoutControl layout)
        {
            _hiddenItems.LayoutControl = layout;
            _hiddenItems.Fill();
        }
    }
}

namespace DevExpress.XtraLayout.Customization.Controls
{
    using System;
    using DevExpress.XtraLayout.Utils;

    internal class HiddenItemsList : ListBox
    {
        public LayoutControl LayoutControl { get; set; }

        public void Fill()
        {
            Items.Clear();
            foreach (BaseLayoutItem item in LayoutControl.Items)
            {
                bool hidden = LayoutControl.HiddenItems.Contains(item) || item.Visibility == LayoutVisibility.Never;
                if (hidden && item.ShowInCustomizationForm)
                    Items.Add(new HiddenItem(item));
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            HiddenItem selected = SelectedItem as HiddenItem;
            if (selected == null)
                return;
            LayoutControl.HiddenItems.Remove(selected.Item);
            selected.Item.Visibility = LayoutVisibility.Always;
            Fill();
        }

        private class HiddenItem
        {
            public HiddenItem(BaseLayoutItem item)
            {
                Item = item;
            }

            public BaseLayoutItem Item { get; private set; }

            public override string ToString()
            {
                return Item.CustomizationFormText ?? Item.Text ?? Item.Name;
            }
        }
    }
}
