#region

using System.Windows.Forms;

#endregion

namespace Norvavo.Superbill.Windows.UI.Controls
{
    public class ControlSizer
    {
        /// <summary>
        /// Gets the width of the control.
        /// </summary>
        /// <param name="c">The control.</param>
        public static int GetWidth(Control c)
        {
            return c.PreferredSize.Width;
        }
    }
}
