/*
 * Hosts a set of panels in a tab control whose tab headers are always hidden, so only the selected
 * panel shows and callers switch between panels in code. AddTab docks each panel to fill its page
 * and wraps it in a PanelSwitchablePage, and TabNext and TabPrevious step through the pages with
 * wrap-around.
 */
#region

using System.Drawing;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controllers;

#endregion

namespace Norvavo.Superbill.Windows.UI.Controls
{
    public class PanelSwitchable : Crownwood.Magic.Controls.TabControl
    {
        /// <summary>
        /// Read only inside AddTab, so a change applies to panels added afterwards and leaves
        /// panels already added with the border they got.
        /// </summary>
        private BorderStyle _borderStyle = BorderStyle.FixedSingle;

        public BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; }
        }

        public PanelSwitchable()
        {
            Font = SystemFonts.DefaultFont;
            Appearance = VisualAppearance.MultiBox;
            HideTabsMode = HideTabsModes.HideAlways;
            BackColor = AppearanceManager.Colors["framework.window.background"];
            PositionTop = true;
        }

        public PanelSwitchablePage AddTab(string name, Panel panel)
        {
            panel.Dock = DockStyle.Fill;
            panel.BorderStyle = _borderStyle;
            var newPage = new Crownwood.Magic.Controls.TabPage();
            var cc = new PanelSwitchablePage(name, panel);
            cc.Page = newPage;
            cc.Update();
            TabPages.Add(cc.Page);

            return cc;
        }

        public void TabNext()
        {
            var pages = TabPages.Count;
            var current = SelectedIndex;
            // Wraps around: with three pages, index 2 goes to 0.
            SelectedIndex = current + 1 < pages ? current + 1 : 0;
        }

        public void TabPrevious()
        {
            var pages = TabPages.Count;
            var current = SelectedIndex;
            SelectedIndex = current - 1 >= 0 ? current - 1 : pages - 1;
        }

        private void InitializeComponent()
        {
            SuspendLayout();

            Controls.AddRange(new Control[] {_closeButton, _leftArrow, _rightArrow, _hostPanel});
            Name = "PanelSwitchable";

            ResumeLayout(false);
        }
    }
}
