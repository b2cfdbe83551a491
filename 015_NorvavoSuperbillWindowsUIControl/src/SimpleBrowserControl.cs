using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// Browser control with a simple find control above the grid.
    /// </summary>
    public class SimpleBrowserControl : NonSearchableBrowserControl
    {
        public FindControl FindControl;

        /// <summary>
        /// Only a data pager mode constructor exists, so this class has no parameterless
        /// constructor of its own.
        /// </summary>
        public SimpleBrowserControl(bool dataPagerMode) : base(dataPagerMode)
        {
            FindControl = new FindControl();
            FindControl.TabIndex = 0;
            FindControl.SimpleMode = true;
            // The find control goes into the top panel, so its height pushes the grid down.
            TopControl = FindControl;
        }

    }
}
