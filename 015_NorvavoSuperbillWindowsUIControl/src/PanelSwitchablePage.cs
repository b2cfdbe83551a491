/*
 * TabStripPage subtype returned by PanelSwitchable.AddTab, adding no behavior of its own.
 */
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    public class PanelSwitchablePage : TabStripPage
    {
        public PanelSwitchablePage(string title, Control control) : base(title, control) {}
    }
}
