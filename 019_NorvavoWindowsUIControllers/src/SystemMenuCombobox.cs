/*
 * Adapts an Infragistics toolbar combo box tool into a menu item with a most-recently-used list
 * and placeholder-style text. The constructor hooks four tool events. Activation clears the edit
 * text, and deactivation restores the remembered text in gray. A dropdown selection that differs
 * from the text before opening calls PerformClick.
 */
using Infragistics.Win.UltraWinToolbars;
using System.Drawing;

namespace Norvavo.Windows.UI.Controllers
{
    public class SystemMenuCombobox : SystemMenuItem
    {
        public ComboBoxTool Item
        {
            get { return this._item as ComboBoxTool; }
        }

        public int MruSize
        {
            get { return this._mruSize; }
            set { this._mruSize = value; }
        }

        private int _mruSize = 10;

        /// <summary>
        /// Moves the text to the top of the list without duplicating it. A new text drops the last
        /// entry only when the count exceeds MruSize. With MruSize 10, the list therefore settles
        /// at 11 entries.
        /// </summary>
        public void AddMRUText(string text)
        {
            if (this.Item.ValueList.FindString(text) < 0)
            {
                if (this.Item.ValueList.ValueListItems.Count > this._mruSize)
                {
                    this.Item.ValueList.ValueListItems.Remove(this.Item.ValueList.ValueListItems.Count - 1);
                }
            }
            else
            {
                // The existing entry is removed here and re-inserted at index 0 below, so repeated
                // texts move up rather than accumulate.
                int index = this.Item.ValueList.FindString(text);

                this.Item.ValueList.ValueListItems.RemoveAt(index);
                this.Item.Text = text;
            }

            this.Item.ValueList.ValueListItems.Insert(0, text, text);
        }

        public SystemMenuCombobox(ComboBoxTool button)
        {
            this._item = button;
            this._item.AfterToolCloseup += new ToolDropdownEventHandler(Item_AfterToolCloseup);
            this._item.BeforeToolDropdown += new BeforeToolDropdownEventHandler(Item_BeforeToolDropdown);
            this._item.AfterToolActivate += new ToolEventHandler(Item_AfterToolActivate);
            this._item.AfterToolDeactivate += new ToolEventHandler(Item_AfterToolDeactivate);
        }
        private string _persistentText = string.Empty;
        private string _preDropdownText = string.Empty;
        /// <summary>
        /// The setter also stores the value as the text that deactivation restores into an empty
        /// edit field.
        /// </summary>
        public string Text
        {
            get { return this.Item.SharedProps.Caption; }
            set
            {
                if (this.Item.SharedProps.Caption == value)
                    return;
                this.Item.SharedProps.Caption = value;
                this.Item.Text = value;
                this._persistentText = value;
            }
        }


        private bool _beginGroup;
        public bool BeginGroup
        {
            get { return this._beginGroup; }
            set
            {
                if (this._beginGroup == value)
                    return;
                this._beginGroup = value;
                this.Item.InstanceProps.IsFirstInGroup = value;
            }
        }
        /// <summary>
        /// Only stored here; nothing in this class applies it to the tool.
        /// </summary>
        private System.Windows.Forms.Shortcut _shortcut;
        public System.Windows.Forms.Shortcut Shortcut
        {
            get { return this._shortcut; }
            set { this._shortcut = value; }
        }
        private void Item_AfterToolActivate(object sender, ToolEventArgs e)
        {
            // Clears the edit field so the user types from blank, and uses normal text colour
            // while the tool is active.
            if (this.Item.Text != "")
                this.Item.Text = "";
            this.Item.EditAppearance.ForeColor = SystemColors.WindowText;
        }

        private void Item_AfterToolDeactivate(object sender, ToolEventArgs e)
        {
            // Puts the remembered text back only if the user left the field empty, and shows it
            // grayed as a hint.
            if (this.Item.Text == "")
                this.Item.Text = this._persistentText;
            this.Item.EditAppearance.ForeColor = SystemColors.GrayText;
        }

        private void Item_AfterToolCloseup(object sender, ToolDropdownEventArgs e)
        {
            if (this.Item.ValueList.SelectedItem == null)
                return;
            // Compared with the text captured before the dropdown opened, so reselecting the same
            // entry fires nothing.
            if (this.Item.ValueList.SelectedItem.ToString() != this._preDropdownText)
            {
                this._preDropdownText = this.Item.ValueList.SelectedItem.ToString();
                PerformClick();
            }
        }

        private void Item_BeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
        {
            this._preDropdownText = this.Item.Text;
        }
    }
}
