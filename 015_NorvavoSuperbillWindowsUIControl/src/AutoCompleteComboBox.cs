using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// Combo box that, as text is typed, selects the first item starting with it and highlights the
    /// rest of that item's text, so typing "Med" in a list holding "Medicare" shows "Medicare".
    /// </summary>
    public class AutoCompleteComboBox : ComboBox
    {
        private bool _keepingSelection;

        /// <summary>
        /// A screen is built before it is sized, so a box can get its text while it has no width;
        /// Mono's text box then scrolls to the end of the text and keeps that scroll once the box
        /// widens, showing none of it. A box the user is not typing in shows its text from the start.
        /// </summary>
        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            if (DropDownStyle != ComboBoxStyle.DropDownList && !Focused)
                Select(0, 0);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // A drop-down list already jumps to items itself; control keys such as Back keep their meaning.
            if (e.Handled || DropDownStyle == ComboBoxStyle.DropDownList || char.IsControl(e.KeyChar))
                return;

            string typed = Text.Substring(0, SelectionStart) + e.KeyChar;
            int index = FindString(typed);
            if (index < 0)
                return;

            e.Handled = true;
            SelectedIndex = index;
            SelectionStart = typed.Length;
            SelectionLength = Text.Length - typed.Length;
        }

        /// <summary>
        /// When the rows of its list change (a new filter, say), Mono reloads the items and drops
        /// the selection while the text stays shown; the box selects the list's position again, as
        /// Windows Forms keeps it there, so it holds the item it shows.
        /// </summary>
        protected override void SetItemsCore(System.Collections.IList value)
        {
            bool selected = SelectedIndex >= 0;
            base.SetItemsCore(value);
            if (!selected || SelectedIndex >= 0 || DataManager == null)
                return;
            _keepingSelection = true;
            try
            {
                SelectedIndex = DataManager.Position;
            }
            finally
            {
                _keepingSelection = false;
            }
        }

        /// <summary>
        /// Keeping the selection through a reload is no change of selection.
        /// </summary>
        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            if (!_keepingSelection)
                base.OnSelectedIndexChanged(e);
        }
    }
}
