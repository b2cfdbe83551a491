/*
 * Menu item that pairs the title and click handler given to MenuItem with a
 * GenericSectionController held in Section.
 */
using System.Windows.Forms;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    public class SectionMenuItem : MenuItem
    {
        private GenericSectionController _section;

        public GenericSectionController Section
        {
            get { return _section; }
            set { _section = value; }
        }

        public SectionMenuItem(string title, System.EventHandler handler) : base (title, handler)
        {}
    }
}
