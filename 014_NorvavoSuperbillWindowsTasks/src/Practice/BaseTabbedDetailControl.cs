using System.Collections.Generic;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// A detail control whose content is a strip of tabs; subclasses add their pages with AddTab
    /// and show or hide them by title.
    /// </summary>
    public class BaseTabbedDetailControl : BaseDetailControl
    {
        protected TabStrip _tabs = new TabStrip { Dock = DockStyle.Fill };

        private readonly Dictionary<string, Panel> _panels = new Dictionary<string, Panel>();
        private readonly Dictionary<string, TabStripPage> _shown = new Dictionary<string, TabStripPage>();

        public BaseTabbedDetailControl()
        {
            AddControl(_tabs);
        }

        /// <summary>
        /// Adds the Save button alone, for a control that builds its own button set.
        /// </summary>
        protected void InitializeStandardSaveButton()
        {
            AddButton(_saveButton);
        }

        /// <summary>
        /// Adds the Cancel button alone, for a control that builds its own button set.
        /// </summary>
        protected void InitializeStandardCancelButton()
        {
            AddButton(_cancelButton);
        }

        /// <summary>
        /// Adds a page with the given content; content that is not a panel is put in one.
        /// </summary>
        protected TabStripPage AddTab(string title, Control content)
        {
            Panel panel = content as Panel;
            if (panel == null)
            {
                panel = new Panel();
                content.Dock = DockStyle.Fill;
                panel.Controls.Add(content);
            }
            _panels[title] = panel;
            TabStripPage page = _tabs.AddTab(title, panel);
            _shown[title] = page;
            return page;
        }

        /// <summary>
        /// Removes the page from the strip or puts it back; a page put back goes after the pages
        /// shown.
        /// </summary>
        protected void SetTabVisible(string title, bool visible)
        {
            if (!_panels.ContainsKey(title) || _shown.ContainsKey(title) == visible)
                return;

            if (visible)
            {
                _shown[title] = _tabs.AddTab(title, _panels[title]);
            }
            else
            {
                _tabs.RemoveTab(_shown[title]);
                _shown.Remove(title);
            }
        }
    }
}
