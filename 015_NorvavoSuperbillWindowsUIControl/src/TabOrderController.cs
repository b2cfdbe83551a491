using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// Sets the keyboard (Tab) order of controls: each control added comes after the one added
    /// before it.
    /// </summary>
    public class TabOrderController
    {
        private int _next;

        public void Add(Control control)
        {
            control.TabIndex = _next++;
        }
    }
}
