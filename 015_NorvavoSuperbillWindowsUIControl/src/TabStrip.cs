/*
 * A styled tab control whose pages each wrap a panel in a TabStripPage, with wrap-around
 * navigation and an event that reports the title of the newly selected tab. Font and colors come
 * from Controller.Instance when it is constructed. Setting DisableClick blocks mouse-down from
 * reaching the base control, while TabNext, TabPrevious and MakePageVisible still change the
 * selection in code.
 */
using System;
using System.Windows.Forms;
using Crownwood.Magic.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.Styling;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    public class TabStrip : Crownwood.Magic.Controls.TabControl, ITabSwitched
    {
        public bool DisableClick = false;
        private EventHandler<EventArgs<string>> _selectedItemSwitched;

        /// <summary>
        /// When DisableClick is set, the mouse-down never reaches the base tab control.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!DisableClick)
                base.OnMouseDown(e);
        }

        public TabStrip()
        {
            this.Font = Controller.Instance.GetTasksFont();
            this.Appearance = VisualAppearance.MultiBox;
            this.BackColor = Controller.Instance.GetNamedColor(Colors.HeaderSecondaryBackColor);
            this.PositionTop = true;
            this.TextInactiveColor =  Controller.Instance.GetNamedColor(Colors.TabInactiveFontColor);
        }

        /// <summary>
        /// The panel is placed in the page by TabStripPage.Update, which also sets the page title,
        /// before the page is added to TabPages.
        /// </summary>
        public TabStripPage AddTab(string name, Panel panel)
        {
            panel.Dock = DockStyle.Fill;
            panel.BorderStyle = BorderStyle.FixedSingle;
            var newPage = new Crownwood.Magic.Controls.TabPage();
            var cc = new TabStripPage(name, panel);
            cc.Page = newPage;
            cc.Update();
            TabPages.Add(cc.Page);

            return cc;
        }

        public void RemoveTab(TabStripPage tabToRemove)
        {
            TabPages.Remove(tabToRemove.Page);
        }
        public void RemoveTab(Crownwood.Magic.Controls.TabPage tabToRemove)
        {
            TabPages.Remove(tabToRemove);
        }

        /// <summary>
        /// Selects the page at the index, which brings it into view.
        /// </summary>
        public void MakePageVisible(int index)
        {
            // Out-of-range indexes are ignored rather than passed to SelectedIndex.
            if (index >= 0 && index < TabPages.Count)
                SelectedIndex = index;
        }

        public void TabNext()
        {
            var pages = TabPages.Count;
            var current = SelectedIndex;
            // Wraps around: with three pages, index 2 goes to 0, and TabPrevious below takes 0 to
            // 2.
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
            // 
            // TabStrip
            // 
            Controls.AddRange(new Control[] { _closeButton, _leftArrow, _rightArrow, _hostPanel });
            Name = "TabStrip";
            ResumeLayout(false);

        }

        /// <summary>
        /// Subscribers are told before base handling runs; the title passed is the page title,
        /// which includes any count suffix such as "Notes (3)" set by TabStripPage.
        /// </summary>
        public override void OnSelectionChanged(EventArgs e)
        {
            if(_selectedItemSwitched != null)
                _selectedItemSwitched(this, new EventArgs<string>(SelectedTab.Title));
            base.OnSelectionChanged(e);
        }

        #region Events

        /// <summary>
        /// Fires when a new shortcut tab is selected
        /// </summary>
        public event EventHandler<EventArgs<string>> SelectedItemSwitched
        {
            add { _selectedItemSwitched += value; }
            remove { _selectedItemSwitched -= value; }
        }
        #endregion

    }
}
